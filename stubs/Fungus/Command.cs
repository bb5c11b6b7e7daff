// Stand-in for Fungus's Command: a step of a Block that runs from OnEnter until it calls Continue.
using System;
using UnityEngine;

namespace Fungus
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CommandInfoAttribute : Attribute
    {
        public CommandInfoAttribute(string category, string commandName, string helpText, int priority = 0)
        {
            Category = category;
            CommandName = commandName;
            HelpText = helpText;
            Priority = priority;
        }

        public string Category { get; }
        public string CommandName { get; }
        public string HelpText { get; }
        public int Priority { get; }
    }

    public abstract class Command : MonoBehaviour
    {
        [HideInInspector] [SerializeField] protected int itemId = -1;

        public virtual int ItemId { get => itemId; set => itemId = value; }
        public virtual Block ParentBlock { get; set; }
        public virtual int CommandIndex { get; set; }
        public virtual bool IsExecuting { get; set; }

        public virtual Flowchart GetFlowchart()
        {
            return GetComponent<Flowchart>();
        }

        public virtual void Execute()
        {
            OnEnter();
        }

        /// <summary>Ends this command and lets the block go on with the next one; nothing once the block was stopped.</summary>
        public virtual void Continue()
        {
            if (IsExecuting)
            {
                Continue(CommandIndex + 1);
            }
        }

        public virtual void Continue(int nextCommandIndex)
        {
            OnExit();
            if (ParentBlock != null)
            {
                ParentBlock.JumpToCommandIndex = nextCommandIndex;
            }
        }

        public virtual void StopParentBlock()
        {
            OnExit();
            if (ParentBlock != null)
            {
                ParentBlock.Stop();
            }
        }

        public virtual void OnEnter()
        {
        }

        public virtual void OnExit()
        {
        }

        public virtual string GetSummary()
        {
            return "";
        }

        public virtual Color GetButtonColor()
        {
            return Color.white;
        }

        /// <summary>The flowchart's localization id, or its name when it has none.</summary>
        public virtual string GetFlowchartLocalizationId()
        {
            var id = GetFlowchart().LocalizationId;
            return string.IsNullOrEmpty(id) ? GetFlowchart().GetName() : id;
        }
    }
}
