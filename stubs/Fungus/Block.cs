// Stand-in for Fungus's Block: runs its commands in order, each until its Continue.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Fungus
{
    public enum ExecutionState
    {
        Idle,
        Executing,
    }

    public class Block : MonoBehaviour
    {
        [SerializeField] protected string blockName = "New Block";
        [SerializeField] protected List<Command> commandList = new List<Command>();

        protected ExecutionState executionState;
        protected Command activeCommand;
        protected int jumpToCommandIndex = -1;
        int runs;

        public virtual string BlockName { get => blockName; set => blockName = value; }
        public virtual List<Command> CommandList => commandList;
        public virtual Command ActiveCommand => activeCommand;
        public virtual ExecutionState State => executionState;
        public virtual int JumpToCommandIndex { set => jumpToCommandIndex = value; }

        public virtual bool IsExecuting()
        {
            return executionState == ExecutionState.Executing;
        }

        public virtual Flowchart GetFlowchart()
        {
            return GetComponent<Flowchart>();
        }

        /// <summary>Runs the commands from the given index; each command goes on when it sets the next index through Continue.</summary>
        public virtual IEnumerator Execute(int commandIndex = 0, Action onComplete = null)
        {
            if (executionState != ExecutionState.Idle)
            {
                Debug.LogWarning(BlockName + " cannot be called again as it is already executing.");
                yield break;
            }

            var run = ++runs;
            for (int c = 0; c < commandList.Count; c++)
            {
                commandList[c].ParentBlock = this;
                commandList[c].CommandIndex = c;
            }

            executionState = ExecutionState.Executing;
            jumpToCommandIndex = commandIndex;
            while (true)
            {
                var i = jumpToCommandIndex;
                jumpToCommandIndex = -1;
                while (i < commandList.Count && !commandList[i].enabled)
                {
                    i++;
                }

                if (i >= commandList.Count)
                {
                    break;
                }

                var command = commandList[i];
                activeCommand = command;
                command.IsExecuting = true;
                command.Execute();
                while (jumpToCommandIndex == -1 && run == runs)
                {
                    yield return null;
                }

                // A Stop, or a newer Execute, raises runs, so this coroutine ends here without
                // calling onComplete; Fungus's Stop instead sets a jump index past the last
                // command, so its loop breaks and onComplete still runs.
                if (run != runs)
                {
                    yield break;
                }

                command.IsExecuting = false;
            }

            executionState = ExecutionState.Idle;
            activeCommand = null;
            onComplete?.Invoke();
        }

        /// <summary>Stops the block at once: its running command no longer continues it.</summary>
        public virtual void Stop()
        {
            if (executionState == ExecutionState.Idle)
            {
                return;
            }

            runs++;
            if (activeCommand != null)
            {
                activeCommand.IsExecuting = false;
            }

            activeCommand = null;
            jumpToCommandIndex = -1;
            executionState = ExecutionState.Idle;
        }
    }
}
