/*
 * Defines the keyboard input set on top of InControl's PlayerActionSet, plus a factory that adds
 * default key bindings and the same listening rules as the joystick set. The constructor only
 * registers named actions and adds no bindings. Some actions reuse the joystick set's action
 * names, and every action here is a plain button, with no two-axis actions.
 */
using InControl;
using UnityEngine;

public class KeyboardPlayerActions : PlayerActionSet {
	public PlayerAction Confirm;
	public PlayerAction Submit;
	public PlayerAction Back;
	public PlayerAction SmartPhoneToggle;

	public PlayerAction RBButton;
	public PlayerAction LBButton;
	public PlayerAction Escape;
	public PlayerAction Skip;

	public PlayerAction Left;
	public PlayerAction Right;

	public PlayerAction Up;
	public PlayerAction Down;
	
	public KeyboardPlayerActions () {
		Confirm = CreatePlayerAction("ConfirmButton");
		Submit = CreatePlayerAction("AButton");
		Back = CreatePlayerAction("BButton");
		SmartPhoneToggle = CreatePlayerAction("XButton");

		RBButton = CreatePlayerAction("RButton");
		LBButton = CreatePlayerAction("LBButton");
		Escape = CreatePlayerAction("Escape");
		Skip = CreatePlayerAction("Skip");

		Left  = CreatePlayerAction( "Move Left" );
		Right = CreatePlayerAction( "Move Right" );
		Up    = CreatePlayerAction( "Move Up" );
		Down  = CreatePlayerAction( "Move Down" );
	}

	public static KeyboardPlayerActions CreateWithDefaultBindings() {
		var p = new KeyboardPlayerActions();
		
		p.Confirm.AddDefaultBinding(Key.Return);
		p.Submit.AddDefaultBinding(Key.Space);
		// Return is bound to both Confirm and Submit, so one press fires both actions.
		p.Submit.AddDefaultBinding(Key.Return);
		p.SmartPhoneToggle.AddDefaultBinding(Key.Tab);
		
		p.Up.AddDefaultBinding(Key.UpArrow);
		p.Down.AddDefaultBinding(Key.DownArrow);
		p.Left.AddDefaultBinding(Key.LeftArrow);
		p.Right.AddDefaultBinding(Key.RightArrow);
		
		// WASD is added next to the arrow keys, so each direction has two keys.
		p.Up.AddDefaultBinding(Key.W);
		p.Down.AddDefaultBinding(Key.S);
		p.Left.AddDefaultBinding(Key.A);
		p.Right.AddDefaultBinding(Key.D);
		
		p.RBButton.AddDefaultBinding(Key.E);
		p.LBButton.AddDefaultBinding(Key.Q);

		// Escape has a default binding here. The OnBindingFound handler below still rejects Escape
		// when it is captured during listening, so this action cannot be rebound to it that way.
		p.Escape.AddDefaultBinding(Key.Escape);
		p.Skip.AddDefaultBinding(Key.Control);
		
		p.ListenOptions.IncludeUnknownControllers = true;
		// Sets a cap of four bindings per action while listening, one fewer than the joystick set
		// allows.
		p.ListenOptions.MaxAllowedBindings = 4;
		p.ListenOptions.UnsetDuplicateBindingsOnSet = true;
		// The Escape key cancels listening and is rejected, and any other key or control is
		// accepted.
		p.ListenOptions.OnBindingFound = delegate( PlayerAction action, BindingSource binding ) {
			if (binding != new KeyBindingSource(Key.Escape))
			{
				return true;
			}
			action.StopListeningForBinding();

			return false;
		};
		p.ListenOptions.OnBindingAdded += delegate (PlayerAction action, BindingSource binding) {
			Debug.Log( "Binding added... " + binding.DeviceName + ": " + binding.Name );
		};
		p.ListenOptions.OnBindingRejected += delegate( PlayerAction action, BindingSource binding, BindingSourceRejectionType reason) {
			Debug.Log( "Binding rejected... " + reason );
		};

		return p;
	}
}
