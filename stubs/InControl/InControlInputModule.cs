// Stand-in for InControl's InControlInputModule: submit, cancel and moves from the keyboard and the gamepad, sent to the EventSystem's selection.
using UnityEngine;
using UnityEngine.EventSystems;

namespace InControl
{
    public class InControlInputModule : BaseInputModule
    {
        class ModuleActions : PlayerActionSet
        {
            public readonly PlayerAction Submit, Cancel, Left, Right, Up, Down;
            public readonly PlayerTwoAxisAction Move;

            public ModuleActions()
            {
                Submit = CreatePlayerAction("Submit");
                Cancel = CreatePlayerAction("Cancel");
                Left = CreatePlayerAction("Move Left");
                Right = CreatePlayerAction("Move Right");
                Up = CreatePlayerAction("Move Up");
                Down = CreatePlayerAction("Move Down");
                Move = CreateTwoAxisPlayerAction(Left, Right, Down, Up);
                Move.StateThreshold = 0.5f;
                Submit.AddDefaultBinding(InputControlType.Action1);
                Submit.AddDefaultBinding(Key.Return);
                Submit.AddDefaultBinding(Key.Space);
                Cancel.AddDefaultBinding(InputControlType.Action2);
                Cancel.AddDefaultBinding(Key.Escape);
                Bind(Left, InputControlType.DPadLeft, InputControlType.LeftStickLeft, Key.LeftArrow);
                Bind(Right, InputControlType.DPadRight, InputControlType.LeftStickRight, Key.RightArrow);
                Bind(Up, InputControlType.DPadUp, InputControlType.LeftStickUp, Key.UpArrow);
                Bind(Down, InputControlType.DPadDown, InputControlType.LeftStickDown, Key.DownArrow);
            }

            static void Bind(PlayerAction action, InputControlType dPad, InputControlType stick, Key key)
            {
                action.AddDefaultBinding(dPad);
                action.AddDefaultBinding(stick);
                action.AddDefaultBinding(key);
            }
        }

        ModuleActions actions;

        ModuleActions Actions => actions ?? (actions = new ModuleActions());

        public PlayerAction SubmitAction => Actions.Submit;

        public override void Process()
        {
            GameObject selected = eventSystem.currentSelectedGameObject;
            if (selected == null) return;
            // A move is sent only on the frame it is first pressed, whereas InControl's module
            // also repeats it while the direction is held, after a first delay.
            if (Actions.Move.WasPressed)
            {
                Vector2 move = Actions.Move.Value;
                MoveDirection moveDir = Mathf.Abs(move.x) > Mathf.Abs(move.y)
                    ? (move.x > 0f ? MoveDirection.Right : MoveDirection.Left)
                    : (move.y > 0f ? MoveDirection.Up : MoveDirection.Down);
                ExecuteEvents.Execute(selected, new AxisEventData(eventSystem) { moveVector = move, moveDir = moveDir }, ExecuteEvents.moveHandler);
            }
            if (Actions.Submit.WasPressed)
            {
                ExecuteEvents.Execute(selected, new BaseEventData(eventSystem), ExecuteEvents.submitHandler);
            }
            else if (Actions.Cancel.WasPressed)
            {
                ExecuteEvents.Execute(selected, new BaseEventData(eventSystem), ExecuteEvents.cancelHandler);
            }
        }

        protected override void OnDestroy()
        {
            actions?.Destroy();
            base.OnDestroy();
        }
    }
}
