// Stand-in for Fungus's SayDialog: it puts a Say's text in its story text and completes after the next-line input, or at once when it does not wait.
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Fungus
{
    [RequireComponent(typeof(Writer), typeof(DialogInput))]
    public class SayDialog : MonoBehaviour
    {
        [SerializeField] protected Text nameText;
        [SerializeField] protected Text storyText;

        public static SayDialog ActiveSayDialog { get; set; }

        public virtual Text NameText => nameText != null ? nameText : nameText = NewText("NameText");
        public virtual Text StoryText => storyText != null ? storyText : storyText = NewText("StoryText");

        protected virtual void Awake()
        {
            GetWriter();
            if (GetComponent<DialogInput>() == null)
            {
                gameObject.AddComponent<DialogInput>();
            }
        }

        /// <summary>The active say dialog; else the scene's first one; else a new, inactive one.</summary>
        public static SayDialog GetSayDialog()
        {
            if (ActiveSayDialog == null)
            {
                var sayDialog = FindObjectOfType<SayDialog>();
                if (sayDialog == null)
                {
                    // With no say dialog in the scene, this makes a bare object with no UI, where
                    // Fungus instantiates its prototype SayDialog prefab from Resources.
                    var go = new GameObject("SayDialog", typeof(RectTransform));
                    go.SetActive(false);
                    sayDialog = go.AddComponent<SayDialog>();
                }

                ActiveSayDialog = sayDialog;
            }

            return ActiveSayDialog;
        }

        public virtual Writer GetWriter()
        {
            var writer = GetComponent<Writer>();
            return writer != null ? writer : gameObject.AddComponent<Writer>();
        }

        public virtual void SetActive(bool state)
        {
            gameObject.SetActive(state);
        }

        public virtual void SetCharacter(Character character)
        {
            SetCharacterName(character != null ? character.NameText : "", character != null ? character.NameColor : Color.white);
        }

        public virtual void SetCharacterName(string name, Color color)
        {
            NameText.text = name;
            NameText.color = color;
        }

        /// <summary>
        /// fadeWhenDone, stopVoiceover, waitForVO and voiceOverClip are ignored here, while
        /// Fungus's SayDialog fades out when done and plays the voice-over clip.
        /// </summary>
        public virtual void Say(string text, bool clearPrevious, bool waitForInput, bool fadeWhenDone, bool stopVoiceover, bool waitForVO, AudioClip voiceOverClip, Action onComplete)
        {
            StartCoroutine(DoSay(text, clearPrevious, waitForInput, onComplete));
        }

        protected virtual IEnumerator DoSay(string text, bool clearPrevious, bool waitForInput, Action onComplete)
        {
            var writer = GetWriter();
            if (writer.IsWaitingForInput)
            {
                writer.Stop();
                while (writer.IsWaitingForInput)
                {
                    yield return null;
                }
            }

            StoryText.text = clearPrevious ? text : StoryText.text + text;
            yield return StartCoroutine(writer.Write(waitForInput, onComplete));
        }

        Text NewText(string childName)
        {
            var go = new GameObject(childName, typeof(Text));
            go.transform.SetParent(transform, false);
            return go.GetComponent<Text>();
        }
    }
}
