using System.Collections;
using UnityEngine;

namespace Fungus
{
    // The game's Fungus Say: it writes its line in the say dialog and, in a day, adds the line to the chat log
    // (by its string id, which the chat log looks up among the localizable commands to show the text again)
    // and follows the dialogue settings: auto dialogue, fast forward and the lines read.
    [CommandInfo("Narrative", "Say", "Writes text in a dialog box.")]
    public class Say : Command, ILocalizable
    {
        [TextArea(5, 10)] [SerializeField] protected string storyText = "";
        [SerializeField] protected string description = "";
        [SerializeField] protected Character character;
        [SerializeField] protected bool extendPrevious;
        [SerializeField] protected bool fadeWhenDone = true;
        [SerializeField] protected bool waitForClick = true;
        [SerializeField] protected SayDialog setSayDialog;

        protected int executionCount;

        const float AutoDialoguePause = 2f;

        public string _StoryText => storyText;

        public override void OnEnter()
        {
            if (setSayDialog != null)
            {
                // A dialog set on this command becomes the active one before the lookup below.
                SayDialog.ActiveSayDialog = setSayDialog;
            }

            var sayDialog = SayDialog.GetSayDialog();
            sayDialog.SetActive(true);
            sayDialog.SetCharacter(character);
            // The chat log entry is added before executionCount goes up, so the first run logs 0.
            AddChatLog();
            executionCount++;
            sayDialog.Say(GetFlowchart().SubstituteVariables(storyText), !extendPrevious, waitForClick, fadeWhenDone, true, false, null, Continue);
            var gameManager = TG_GenericSingelton<TG_GameManager>.Instance;
            if (gameManager != null)
            {
                // Without a game manager, the dialogue settings are not followed and the line
                // waits in the plain way.
                StartCoroutine(FollowDialogueSettings(gameManager.dialogueManager, sayDialog.GetWriter()));
            }
        }

        // The line is the current one (by its flowchart and item id, the same in every play and language); while it waits, auto
        // dialogue takes it on after a pause, and fast forward held in the dialogue (its button, RB or the Skip key) at once where
        // the line may be skipped; once it has gone on, it counts as read.
        IEnumerator FollowDialogueSettings(TG_DialogueManager dialogueManager, Writer writer)
        {
            // Unlike GetStringId, this id leaves out the character name. For example, flowchart id
            // F and item 12 give SAY.F.12.
            var dialogueId = dialogueManager.currentDialogueID = "SAY." + GetFlowchartLocalizationId() + "." + itemId;
            dialogueManager.CheckCanSkipDialogue();
            var input = TG_GenericSingelton<TG_ControllerInputManager>.Instance;
            // shown counts seconds after the writer has finished, and only while auto dialogue is
            // on. It drops back to 0 while the writer is writing or auto dialogue is off. The loop
            // ends when the command stops executing.
            for (var shown = 0f; IsExecuting; shown = dialogueManager.autoDialog && !writer.IsWriting ? shown + Time.deltaTime : 0f)
            {
                // The && parts bind before ||. Auto dialogue moves on after 2 s in any game state,
                // while fast forward needs IN_DIALOGUE and a line that may be skipped.
                if (shown >= AutoDialoguePause || TG_GameStateManager.Instance.currentState == TG_GameStateManager.State.IN_DIALOGUE && (dialogueManager.GetFastFowardPress() || input.playerActions.RBButton.IsPressed || input.keyboardHotkeyManager.keyboardPlayerActions.Skip.IsPressed) && dialogueManager.CheckCanSkipDialogue())
                {
                    writer.OnNextLineEvent();
                }

                yield return null;
            }

            // The line is marked read once, after it has moved on. The Contains check keeps
            // repeats out of the list.
            if (!TG_Static.profileData.DialoguesList.Contains(dialogueId))
            {
                TG_Static.profileData.DialoguesList.Add(dialogueId);
            }
        }

        void AddChatLog()
        {
            var gameManager = TG_GenericSingelton<TG_GameManager>.Instance;
            // Lines with no character, or where there is no chat log manager, are not logged.
            if (gameManager == null || gameManager.chatLogManager == null || character == null)
            {
                return;
            }

            var characterSpine = character as CharacterSpine;
            var chatLog = new TG_ChatLogManager.ChatLog();
            // Spine characters log their dialogue name id, and others log their plain name in its
            // place.
            chatLog.Set(GetStringId(), character.NameText, character.NameColor, characterSpine != null ? characterSpine.DialogueNameId : character.NameText, executionCount);
            gameManager.chatLogManager.AddChatLog(chatLog, characterSpine != null ? characterSpine.characterData : null);
        }

        public override string GetSummary()
        {
            return (character != null ? character.NameText + ": " : "") + "\"" + storyText + "\"";
        }

        public virtual string GetStandardText()
        {
            return storyText;
        }

        public virtual void SetStandardText(string standardText)
        {
            storyText = standardText;
        }

        public virtual string GetDescription()
        {
            return description;
        }

        /// <summary>SAY.&lt;flowchart localization id&gt;.&lt;command item id&gt;.&lt;character name&gt;</summary>
        public virtual string GetStringId()
        {
            return "SAY." + GetFlowchartLocalizationId() + "." + itemId + "." + (character != null ? character.NameText : "");
        }
    }
}
