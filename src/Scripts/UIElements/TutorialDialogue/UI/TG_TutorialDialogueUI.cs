/*
 * Shows tutorial text through a Fungus SayDialog, one line at a time. The public ShowDialogue
 * chains lines by passing a local callback into the private overload until the array runs out. It
 * then hides the image and invokes onComplete. Start must have cached the dialogue manager, whose
 * autoDialog setting decides whether lines wait for input.
 */
using Fungus;
using UnityEngine;

public class TG_TutorialDialogueUI : MonoBehaviour {
    [SerializeField]
    private GameObject imageGameObject;
    [SerializeField]
    private SayDialog sayDialog;
    [SerializeField]
    private Color _colorTextTitle = new Color32(152, 117, 81, 255);
    readonly Color zeroAlpha = new Color(1f, 1f, 1f, 0f);
    readonly Color oneAlpha = new Color(1f, 1f, 1f, 1f);
    private TG_ControllerInputManager controllerInputManager;
    private TG_DialogueManager _dialogueManager;
    void Start() {
        if (controllerInputManager == null) {
            controllerInputManager = TG_GenericSingelton<TG_ControllerInputManager>.Instance;
        }
        if (_dialogueManager == null) {
            _dialogueManager = TG_GenericSingelton<TG_GameManager>.Instance.dialogueManager;
        }
        imageGameObject?.SetActive(false);
        sayDialog.NameText.color = _colorTextTitle;
    }
    public void ShowDialogue(Flowchart flowchart, string characterName, string[] showTextDialogueDescription, bool waitForInput, System.Action onComplete) {
        // Null or empty input completes at once without ever showing the image.
        if (showTextDialogueDescription == null || showTextDialogueDescription.Length == 0) {
            onComplete?.Invoke();
            return;
        }
        imageGameObject?.SetActive(true);
        int length = showTextDialogueDescription.Length;
        int index = 0;
        // index is captured by the local callback: with three lines it shows 0, then 1 and 2, and
        // the fourth call hides the image and completes.
        ShowDialogue(flowchart, characterName, showTextDialogueDescription[index], waitForInput, ShowNextDialogue);
        void ShowNextDialogue() {
            if (++index < length) {
                ShowDialogue(flowchart, characterName, showTextDialogueDescription[index], waitForInput, ShowNextDialogue);
                return;
            }
            imageGameObject?.SetActive(false);
            onComplete?.Invoke();
        }
    }
    private void ShowDialogue(Flowchart flowchart, string characterName, string showTextDialogueDescription, bool waitForInput, System.Action onComplete) {
        // Auto dialogue overrides the request, so lines never wait for input when autoDialog is
        // on.
        bool waitForOnscreen = waitForInput && !_dialogueManager.autoDialog;
        string description = NormalizeText(flowchart, showTextDialogueDescription);
        sayDialog.SetActive(true);
        sayDialog.SetCharacterName(characterName, _colorTextTitle);
        // Text is normalized through the custom tag step before display, and onComplete fires from
        // Say's completion callback.
        sayDialog.Say(description, true, waitForOnscreen, true, true, false, null, () => onComplete?.Invoke());
    }
    private string NormalizeText(Flowchart flowchart, string displayText) {
        return FungusCustomTagDialogueNormalize.NormalizeText(flowchart, displayText);
    }
}
