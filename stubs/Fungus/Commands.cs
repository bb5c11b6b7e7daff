// Stand-in for the stock Fungus commands a flowchart file uses: Call, Wait, If, Else, End and Invoke Method.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Fungus
{
    public enum CallMode
    {
        Stop,
        Continue,
        WaitUntilFinished,
        StopThenResume,
    }

    [CommandInfo("Flow", "Call", "Execute another block in the same Flowchart as the command, or in a different Flowchart.")]
    public class Call : Command
    {
        [SerializeField] protected Flowchart targetFlowchart;
        [SerializeField] protected Block targetBlock;
        [SerializeField] protected int startIndex;
        [SerializeField] protected CallMode callMode;

        public override void OnEnter()
        {
            if (targetBlock != null)
            {
                if (targetBlock == ParentBlock)
                {
                    Continue(0);
                    return;
                }

                if (targetBlock.IsExecuting())
                {
                    Debug.LogWarning(targetBlock.BlockName + " cannot be called/executed, it is already running.");
                    Continue();
                    return;
                }

                Action onComplete = null;
                if (callMode == CallMode.WaitUntilFinished)
                {
                    onComplete = Continue;
                }

                var flowchart = targetFlowchart != null ? targetFlowchart : GetFlowchart();
                if (callMode == CallMode.StopThenResume)
                {
                    GetFlowchart().StopAllBlocks();
                }

                flowchart.ExecuteBlock(targetBlock, startIndex, onComplete);
            }

            if (callMode == CallMode.Stop)
            {
                StopParentBlock();
            }
            else if (callMode == CallMode.Continue)
            {
                Continue();
            }
        }

        public override string GetSummary()
        {
            return targetBlock != null ? targetBlock.BlockName : "<None>";
        }
    }

    [CommandInfo("Flow", "Wait", "Waits for period of time before executing the next command in the block.")]
    public class Wait : Command
    {
        [SerializeField] protected float duration = 1;

        public override void OnEnter()
        {
            Invoke(nameof(OnWaitComplete), duration);
        }

        protected virtual void OnWaitComplete()
        {
            Continue();
        }

        public override string GetSummary()
        {
            return duration + " seconds";
        }
    }

    /// <summary>Runs the commands after it when the flowchart's integer variable is at least the value; else goes on after the next Else,
    /// or the next End. Ifs do not nest.</summary>
    [CommandInfo("Flow", "If", "If the test expression is true, execute the following command block.")]
    public class If : Command
    {
        [SerializeField] protected string variable;
        [SerializeField] protected int integerValue;

        public override void OnEnter()
        {
            // Unlike Fungus's If, which compares its variable by an operator set on the command
            // and matches Else and End by indent level so that Ifs can nest, this one only tests
            // an integer variable with >=.
            var holds = GetFlowchart().GetIntegerVariable(variable) >= integerValue;
            Continue(holds ? CommandIndex + 1 : After(this, c => c is Else || c is End));
        }

        /// <summary>The index after the first command past this one that matches.</summary>
        internal static int After(Command command, Func<Command, bool> match)
        {
            var list = command.ParentBlock.CommandList;
            var i = list.FindIndex(command.CommandIndex + 1, c => match(c));
            return i < 0 ? list.Count : i + 1;
        }
    }

    /// <summary>Reached at the end of an If's commands: goes on after the next End.</summary>
    [CommandInfo("Flow", "Else", "Marks the start of a command block to be executed when the preceding If statement is false.")]
    public class Else : Command
    {
        public override void OnEnter()
        {
            Continue(If.After(this, c => c is End));
        }
    }

    [CommandInfo("Flow", "End", "Marks the end of a conditional block.")]
    public class End : Command
    {
        public override void OnEnter()
        {
            Continue();
        }
    }

    /// <summary>Calls a method of a scene component: the component named by its type on the target object, or the scene's first one of that type.
    /// The parameters are given as text: objects by name (a flowchart, scene object or data asset), other values as written.</summary>
    [CommandInfo("Scripting", "Invoke Method", "Invokes a method of a component via reflection.")]
    public class InvokeMethod : Command
    {
        [SerializeField] protected GameObject targetObject;
        [SerializeField] protected string targetComponentText;
        [SerializeField] protected string targetMethod;
        [SerializeField] protected string[] methodParameters = new string[0];

        public override void OnEnter()
        {
            var parameters = methodParameters ?? new string[0];
            var component = targetObject != null ? targetObject.GetComponent(targetComponentText)
                : Engine.FindObjects(typeof(Component), false).Cast<Component>().FirstOrDefault(c => c.GetType().Name == targetComponentText);
            var method = component == null ? null : component.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public)
                .FirstOrDefault(m => m.Name == targetMethod && m.GetParameters().Length == parameters.Length);
            if (method == null)
            {
                Debug.LogError($"Invoke Method: no method {targetComponentText}.{targetMethod} with {parameters.Length} parameters");
            }
            else
            {
                try
                {
                    var types = method.GetParameters();
                    method.Invoke(component, parameters.Select((p, i) => Value(types[i].ParameterType, p)).ToArray());
                }
                catch (Exception e)
                {
                    Debug.LogException(e is TargetInvocationException ? e.InnerException : e);
                }
            }

            Continue();
        }

        object Value(Type type, string text)
        {
            if (typeof(UnityEngine.Object).IsAssignableFrom(type))
            {
                return FlowchartData.Resolve(type, text, GetFlowchart());
            }

            return type.IsEnum ? Enum.Parse(type, text) : Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
        }

        public override string GetSummary()
        {
            return targetComponentText + "." + targetMethod;
        }
    }
}
