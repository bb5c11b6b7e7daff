/*
 * Drives the on-screen name entry screen for creating a player profile, from typed, on-screen-key
 * or Steam gamepad keyboard input. Initialize or InitializeAndSaveName resets the field to the
 * default name, wires the submit and back buttons once, and fades the black cover out. Initialize
 * also registers the confirmation pop-up so that "yes" saves and "no" returns to editing.
 * ConfirmName acts only while the game state is INPUT_NAME, which is set when the fade ends.
 * SaveName and BackToMainMenu set the state to TWEENING, so further confirms are ignored. Every
 * text change passes through OnValueChanged, which strips symbols and a leading space.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;

using DG.Tweening;
using UnityEngine.EventSystems;
using System.Collections;
using Steamworks;
using System.Text.RegularExpressions;

public class TG_NameKeys : TG_GenericSingelton<TG_NameKeys> {

    [SerializeField] TG_CustomInputField playerNameInput;
    [SerializeField] Text cursorText;
    [SerializeField] Image noTextAimationImage;
    public UnityEngine.UI.Button submitNameButton;
    public UnityEngine.UI.Button backMainMenuButton;

    public Image blackCoverPanel;

    private string enteredCharacter;
    private string currentCharacter;
    private const int MAX_CHARACTER_LENGTH = 12;
    private const int MIN_CHARACTER_LENGTH = 1;
    private const int EMPTY_CHARACTER_LENGTH = 0;

    private bool initComplete = false;
    private bool deleteFocusedName = false;

    /// <summary>
    /// Matches any character that is neither a word character nor whitespace, so "Al!ce?" becomes
    /// "Alce" when replaced with nothing.
    /// </summary>
    Regex regex = new Regex(@"[^\w\s]");
    /// <summary>
    /// Matches one space at the very start of the text only, so " Bob" becomes "Bob" but "  Bob"
    /// becomes " Bob" in a single pass.
    /// </summary>
    Regex firstSpaceRegex = new Regex(@"^ ");

    /// <summary>
    /// True while the Steam gamepad keyboard reports it is open, and cleared again by its dismissal
    /// callback.
    /// </summary>
    bool isVirtualKeyboadShow = false;

    private void Start() {
        initComplete = false;

        //register button
        playerNameInput.onValueChanged.RemoveAllListeners();
        // Clearing first keeps OnValueChanged from being registered twice on this field.
        playerNameInput.onValueChanged.AddListener(OnValueChanged);
        playerNameInput.onEndEdit.AddListener(OnEndEditPlayerInputField);

        // The cover starts visible and stays up until Initialize fades it out.
        if (blackCoverPanel != null) blackCoverPanel.gameObject.SetActive(true);
    }

    private void OnEnable() {
        // OnDisable removes exactly these handlers, so the pair keeps one subscription per enable
        // cycle.
        playerNameInput.OnSelectEvents += OnSelectPlayerInputField;
        playerNameInput.OnDeselectEvents += OnDeselectPlayerInputField;
    }

    private void OnDisable() {
        playerNameInput.OnSelectEvents -= OnSelectPlayerInputField;
        playerNameInput.OnDeselectEvents -= OnDeselectPlayerInputField;
    }

    public void Initialize(int indexProfile = -1) {
        playerNameInput.text = TG_Static.PLAYERDEFAULT_NAME;
        // if open not in front-end
        if (TG_GenericSingelton<TG_ExpoBuildManager>.Instance == null) {
            backMainMenuButton.gameObject.SetActive(false);
        }

        StartCoroutine(RefreshContentSizeFitter());

        // Guards the listener registration so repeated Initialize calls do not stack duplicate
        // ConfirmName and BackToMainMenu handlers.
        if (!initComplete) {
            submitNameButton.onClick.AddListener(ConfirmName);
            backMainMenuButton.onClick.AddListener(BackToMainMenu);
            initComplete = true;

            // Set only on the first call and after the default text is assigned, so the first
            // on-screen key press wipes the default name instead of appending to it.
            deleteFocusedName = true;
        }

        // cancel open pop up 
        InitPopUp(indexProfile);

        // The 0.5 second linear fade must finish before the state becomes INPUT_NAME, so
        // ConfirmName ignores presses until the cover is gone.
        blackCoverPanel.DOFade(0f, 0.5f).SetEase(Ease.Linear).OnComplete(() => {
            blackCoverPanel.gameObject.SetActive(false);
            Debug.Log("black cover oncomplete");

            TG_GenericSingelton<TG_GameStateManager>.Instance.currentState = TG_GameStateManager.State.INPUT_NAME;
        });
    }

    public void InitializeAndSaveName(int indexProfile = -1) {
        playerNameInput.text = TG_Static.PLAYERDEFAULT_NAME;
        // if open not in front-end
        if (TG_GenericSingelton<TG_ExpoBuildManager>.Instance == null) {
            backMainMenuButton.gameObject.SetActive(false);
        }

        StartCoroutine(RefreshContentSizeFitter());

        if (!initComplete) {
            submitNameButton.onClick.AddListener(ConfirmName);
            backMainMenuButton.onClick.AddListener(BackToMainMenu);
            initComplete = true;

            deleteFocusedName = true;
        }

        // Saves as soon as the fade finishes, with no confirmation pop-up and no INPUT_NAME state.
        blackCoverPanel.DOFade(0f, 0.5f).SetEase(Ease.Linear).OnComplete(() => {
            blackCoverPanel.gameObject.SetActive(false);


            SaveName(indexProfile);
        });
    }

    /// <summary>
    /// Switches the submit button off and on now and again after the frame has been drawn, so Unity
    /// runs its disable and enable handlers twice on the button.
    /// </summary>
    private IEnumerator RefreshContentSizeFitter() {
        submitNameButton.gameObject.SetActive(false);
        submitNameButton.gameObject.SetActive(true);
        yield return new WaitForEndOfFrame();
        submitNameButton.gameObject.SetActive(false);
        submitNameButton.gameObject.SetActive(true);
    }

    private void InitPopUp(int indexProfile) {
        int idx = indexProfile;
        // The first callback runs for "yes" and saves under the captured profile index. The second
        // runs for "no" and returns to editing.
        TG_GenericSingelton<TG_PopUpManager>.Instance.SetPopUpConfirmation(() => {
            SaveName(idx);
        }, () => {
            NoButton();
        }, "", false);
    }

    public void BackToMainMenu() {
        EventSystem.current.SetSelectedGameObject(null);
        TG_GenericSingelton<TG_GameStateManager>.Instance.currentState = TG_GameStateManager.State.TWEENING;
        TG_GenericSingelton<TG_MainMenuManager>.Instance.BackToMainMenu();

        blackCoverPanel.gameObject.SetActive(true);
        // Making the cover transparent before showing it lets the 0.5 second fade bring it in from
        // clear to opaque.
        blackCoverPanel.color = Color.clear;
        blackCoverPanel.DOFade(1f, 0.5f).SetEase(Ease.Linear).OnComplete(() => {
        });
    }

    #region Sprite Sheet Method //====================================================================================================================================================================

    /// <summary>
    /// Change entered character by set property name to name file
    /// </summary>
    public void EnterCharacter() {
        //Entering the current character selected name
        if (deleteFocusedName) {
            playerNameInput.text = "";
            deleteFocusedName = false;
        }

        // Appends nothing once the text reaches 12 characters. With 11 characters, one more key
        // press is still accepted.
        if (playerNameInput.text.Length < MAX_CHARACTER_LENGTH) {
            // The name of the currently selected key object is used as the text to append.
            enteredCharacter = EventSystem.current.currentSelectedGameObject.name;
            playerNameInput.text += enteredCharacter;
        }
    }

    public void Backspace() {
        // Does nothing on empty text. Otherwise it drops only the last character, so "Ana" becomes
        // "An".
        if (playerNameInput.text.Length > EMPTY_CHARACTER_LENGTH) {
            playerNameInput.text = playerNameInput.text.Remove(playerNameInput.text.Length - 1, 1);
        }
    }

    public void SaveName(int index = -1) {
        // Does nothing while a screen transition is already running.
        if (!TG_GenericSingelton<TG_ChangeScreen>.Instance.onLoadingTransition) {
            // Leaving INPUT_NAME here makes ConfirmName ignore further presses while the save and
            // screen change run.
            TG_GenericSingelton<TG_GameStateManager>.Instance.currentState = TG_GameStateManager.State.TWEENING;

            // if open not in front end
            if (TG_GenericSingelton<TG_ExpoBuildManager>.Instance != null) {
                TG_GenericSingelton<TG_ChangeScreen>.Instance.ChangeScreen(TG_Static.SCENE_OPENING_SCENE,
                                                                           false,
                                                                           false, false, false,
                                                                           0.6f, 0.3f, 0.5f);
                TG_SaveLoadManager.CreateNewProfileData(playerNameInput.text, index);
            }
            else {
                // When the save/load feature is on, the profile is created with the extra flag and
                // the player returns to the main menu instead of loading the opening scene.
                if (TG_Static.activeSaveLoadFeature) {
                    TG_SaveLoadManager.CreateNewProfileData(playerNameInput.text, index, true);
                    TG_GenericSingelton<TG_ProfileUIManager>.Instance.UpdateProfileNameUI();
                    BackToMainMenu();
                }
                else {
                    TG_SaveLoadManager.CreateNewProfileData(playerNameInput.text, index);
                    TG_GenericSingelton<TG_ChangeScreen>.Instance.ChangeScreen(TG_Static.SCENE_OPENING_SCENE,
                                                                           false,
                                                                           false, false, false,
                                                                           0.6f, 0.3f, 0.5f);
                }
            }
        }
    }

    public void ConfirmName() {
        EventSystem.current.SetSelectedGameObject(null);

        if (TG_GenericSingelton<TG_GameStateManager>.Instance.currentState == TG_GameStateManager.State.INPUT_NAME) {
            // check if entered name is empty
            if (playerNameInput.text == "") {
                // Resets the warning image's alpha to 0 so each flash starts from invisible.
                noTextAimationImage.color = new Color(noTextAimationImage.color.r, noTextAimationImage.color.g, noTextAimationImage.color.b, 0f);
                noTextAimationImage.gameObject.SetActive(true);
                // Passing true completes any running flash before it is killed, so the new one
                // starts clean.
                noTextAimationImage.DOKill(true);
                // Two 0.3 second restart loops give two flashes, about 0.6 seconds in all, then
                // the image hides and focus returns to the field.
                noTextAimationImage.DOFade(1f, 0.3f).SetLoops(2, LoopType.Restart).SetEase(Ease.InOutBounce).OnComplete(() => {
                    noTextAimationImage.gameObject.SetActive(false);
                    playerNameInput.Select();
                });
            }
            else {
                // The localized question gets the entered name in place of [VALUE]. For "Ana", the
                // pop-up asks about "Ana".
                string loc = TG_Static.localizer.DirectLocalization("inputNameUI/isValueCorrect");
                loc = loc.Replace("[VALUE]", playerNameInput.text);
                TG_GenericSingelton<TG_PopUpManager>.Instance.OpenPopUpConfirmationUI(loc);
            }
        }
    }

    public void NoButton() {
        playerNameInput.Select();
        // The state goes back to INPUT_NAME only after the current frame ends, so ConfirmName
        // reacts again from the next frame.
        StartCoroutine(DelayClosePopUp());
    }

    /// <summary>
    /// Coroutine for clear select button and delay for change state
    /// </summary>
    /// <returns></returns>
    private IEnumerator DelayClosePopUp() {
        yield return new WaitForEndOfFrame();
        TG_GenericSingelton<TG_GameStateManager>.Instance.currentState = TG_GameStateManager.State.INPUT_NAME;
    }

    public void OnValueChanged(string nameValue) {
        // DO FOCUS DELETE FALSE
        deleteFocusedName = false;

        // Symbols are stripped first, then a single leading space, so "  x!" ends as " x".
        playerNameInput.text = regex.Replace(playerNameInput.text, "");
        playerNameInput.text = firstSpaceRegex.Replace(playerNameInput.text, "");
    }

    //===============================================================================================
    // keyboard method
    //===============================================================================================
    public void ControllerBackToMainMenu() {
        // The back button is hidden when no TG_ExpoBuildManager instance exists, so this does
        // nothing in that case.
        if (backMainMenuButton.gameObject.activeSelf) {
            BackToMainMenu();
        }
    }

    //===============================================================================================
    // input field method
    //===============================================================================================
    public void InvokeOnSelectPlayerInputField() {
        // Skips re-selecting the field while the Steam keyboard is up, so the keyboard is not
        // requested again.
        if (isVirtualKeyboadShow) {
            return;
        }
        Debug.Log("invoke on select player input vield");
        playerNameInput.Select();
    }

    private void OnSelectPlayerInputField(BaseEventData baseEventData) {
        ShowVirtualKeyboard();
    }

    private void OnDeselectPlayerInputField(BaseEventData baseEventData) {
    }

    private void OnEndEditPlayerInputField(string text) {
    }

    private void ShowVirtualKeyboard() {
        // Requests a single-line keyboard limited to 12 characters, prefilled with the current
        // text. The flag is set only if the call returns true.
        if (TG_SteamManager.ShowVirtualKeyboard(OnGamepadTextInputDismissedAction,
            EGamepadTextInputMode.k_EGamepadTextInputModeNormal,
            EGamepadTextInputLineMode.k_EGamepadTextInputLineModeSingleLine,
            "",
            (uint)MAX_CHARACTER_LENGTH,
            playerNameInput.text)) {
            isVirtualKeyboadShow = true;
        }
    }

    private void OnGamepadTextInputDismissedAction(string resultText, bool submitted) {
        // A cancelled keyboard leaves the text as it was. A submitted one replaces it entirely.
        if (submitted) {
            playerNameInput.text = resultText;
        }

        isVirtualKeyboadShow = false;
        // Clearing the selection takes focus off the field once the keyboard is gone.
        EventSystem.current.SetSelectedGameObject(null);
    }

    #endregion //==================================================================================================================================================================
}
