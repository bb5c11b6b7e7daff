// Stand-in for Fungus's Writer and DialogInput: the text is shown at once; a Say that waits ends on the next-line input (Submit or a click on the dialog).
using System;
using System.Collections;
using UnityEngine;

namespace Fungus
{
    /// <summary>
    /// Writing speed is stored but never used, because the text always appears at once; in Fungus,
    /// writingSpeed is the number of characters written per second.
    /// </summary>
    public class Writer : MonoBehaviour
    {
        [SerializeField] protected float writingSpeed = 60;

        protected bool isWaitingForInput;
        protected bool inputFlag;
        protected bool exitFlag;
        int writtenFrame = -1;

        public virtual bool IsWaitingForInput => isWaitingForInput;

        /// <summary>The text is shown at once, so it is never being written.</summary>
        public virtual bool IsWriting => false;

        public virtual void SetWritterSpeed(float speed)
        {
            writingSpeed = speed;
        }

        /// <summary>Ends the text being written or waited on; its onComplete still runs.</summary>
        public virtual void Stop()
        {
            if (isWaitingForInput)
            {
                exitFlag = true;
            }
        }

        protected virtual void OnDisable()
        {
            isWaitingForInput = false;
        }

        /// <summary>The next-line input; in the frame the text is written it only completes the writing, as in Fungus.</summary>
        public virtual void OnNextLineEvent()
        {
            inputFlag = Time.frameCount != writtenFrame;
        }

        /// <summary>Completes at once, or, when it waits for input, on the next-line input after it started.</summary>
        public virtual IEnumerator Write(bool waitForInput, Action onComplete)
        {
            inputFlag = false;
            exitFlag = false;
            isWaitingForInput = waitForInput;
            writtenFrame = Time.frameCount;
            while (isWaitingForInput && !inputFlag && !exitFlag)
            {
                yield return null;
            }

            isWaitingForInput = false;
            inputFlag = false;
            exitFlag = false;
            onComplete?.Invoke();
        }
    }

    public class DialogInput : MonoBehaviour
    {
        protected bool dialogClickedFlag;

        /// <summary>A click on the dialog: the writer goes to the next line in this frame's update.</summary>
        public virtual void SetDialogClickedFlag()
        {
            dialogClickedFlag = true;
        }

        protected virtual void Update()
        {
            if (Input.GetButtonDown("Submit") || dialogClickedFlag)
            {
                var writer = GetComponent<Writer>();
                if (writer != null)
                {
                    writer.OnNextLineEvent();
                }
            }

            dialogClickedFlag = false;
        }
    }
}
