/*
 * Runs the in-game pause menu and its options submenu. At start it copies the saved auto-dialogue,
 * skip-text and text-speed settings into the dialogue manager. It then picks one of three pause
 * panels (normal, expo or demo) from the scene and build mode, takes that panel's buttons and
 * wires their click handlers. The settings controls change the dialogue manager and
 * TG_Static.userSettingsData together and notify subscribers. Menu moves are DOTween tweens with
 * SetUpdate(true), so they ignore Time.timeScale; while they run, the state is TWEENING and
 * controller input is ignored. Game-state changes go to the endless-mode manager in the endless
 * scene and to the game manager elsewhere.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Sirenix.OdinInspector;
using Sirenix.Serialization;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using Fungus;

public class TG_OptionsUIManager : TG_OptionMainMenuManager
{
    #region Properties

    /// <summary>
    /// Replaced in Start by the game manager's dialogue manager when one exists. The toggle and
    /// speed methods read and write it directly.
    /// </summary>
    [SerializeField] private TG_DialogueManager dialogueManager;
    /// <summary>
    /// These two panel references are overwritten by whichever build method picks the pause panel.
    /// Assigned values are kept only until Start runs.
    /// </summary>
    public GameObject gamePausedCanvasPanel;
    public GameObject gamePausedPanel;
    public GameObject optionsCanvasPanel;
    public GameObject startGameBox;
    public GameObject pauseOverlayPanel;
    public GameObject saveDataUICanvasPanel;
    public GameObject overlayPanel;
    public TG_GameStateManager.State lastActiveState;

    [Header("Save Load UI")]
    public CanvasGroup saveLoadUICanvasGroup;

    [Header("Options UI")]
    public CanvasGroup optionsUICanvasGroup;

    [Header("IN GAME Pause Panel")]
    public TG_InGamePausePanel inGamePausePanelNormal;
    public TG_InGamePausePanel inGamePausePanelExpo;
    public TG_InGamePausePanel inGamePausePanelDemo;

    /// <summary>
    /// Replaced by the chosen pause panel's buttonList and indexed by cursorIdx. The controller
    /// cursor wraps over its Count.
    /// </summary>
    public List<TG_OptionButtonContent> pauseButtonList = new List<TG_OptionButtonContent>();
    /// <summary>
    /// Replaced in InitListOptions by optionButtonPanel's list. Both names then refer to the same
    /// List object.
    /// </summary>
    public List<TG_OptionButtonContent> optionButtonList = new List<TG_OptionButtonContent>();
    /// <summary>
    /// These writers get the same speed as the dialogue manager, but only when ChangeTextSpeed
    /// runs.
    /// </summary>
    [SerializeField] private List<Writer> additionalSayDialogWriters;
    [SerializeField] private Sprite spriteNoCharacterIconSave;

    public Button pauseGameButton;
    /// <summary>
    /// Filled from the chosen pause panel. Any of them may stay null, and SetButtonListeners skips
    /// null buttons.
    /// </summary>
    private Button resumeGameButton;
    private Button saveGameButton;
    private Button loadGameButton;
    private Button optionsMenuButton;
    private Button quitGameButton;
    public Button closeOptionsMenuButton;

    public Text closeSaveLoadButton;

    public RectTransform optionsPanelRect;
    public RectTransform saveDataUIPanelRect;

    /// <summary>
    /// Set only in InGameNormalBuild. ActivateNormalBuildPause does nothing until the normal layout
    /// has been chosen once.
    /// </summary>
    private bool normalBuildActivable;

    private const float OPEN_SAVEUI_POSITION = 0;
    /// <summary>
    /// The closing Y position of the save/load panel depends on the mode: -678 after saving and
    /// -744 after loading. CloseSaveLoadMenu picks one with its isSave flag.
    /// </summary>
    private const float CLOSE_SAVEUI_POSITION = -678;
    private const float OPEN_LOADUI_POSITION = 0;
    private const float CLOSE_LOADUI_POSITION = -744;
    /// <summary>
    /// The options panel slides up to 420, or 220 in the endless scene, and back down to 0.
    /// </summary>
    private const float OPEN_OPTION_POSITION = 420;
    private const float CLOSE_OPTION_POSITION = 0;
    private const float OPEN_OPTIONENDLESS_POSITION = 220;
    /// <summary>
    /// On closing, the 0.3 s fade finishes before the 0.9 s slide starts, so closing takes about
    /// 1.2 s of unscaled time.
    /// </summary>
    private const float TWEEN_DURATION_OPTION = 0.9f;
    private const float TWEEN_DURATION_SAVE_LOAD = 0.9f;
    private const float FADE_DURATION = 0.3f;

    /// <summary>
    /// cursorIdx indexes pauseButtonList and cursorMenuIdx indexes optionButtonList. Both are reset
    /// to 0 in several places.
    /// </summary>
    public int cursorIdx;
    public int cursorMenuIdx;

    public TG_OptionsButtonPanel optionButtonPanel;

    /// <summary>
    /// Invoked after each toggle. The Add methods below create them on demand, so callers can
    /// subscribe even when none was serialized.
    /// </summary>
    public UnityEvent onAutoDialogueChange;
    public UnityEvent onSkipDialogueChange;

    #endregion

    #region MonoBehaviour

    /// <summary>
    /// Calls base.Start() first. When a game manager exists, it then applies the saved settings and
    /// refreshes the labels. Next it binds the plus and minus buttons and picks the pause panel. It
    /// ends with the overlays hidden and the cursor arrows cleared.
    /// </summary>
    void Start()
    {
        base.Start();
        // With no game manager, the case PauseGame treats as endless mode, the serialized dialogue
        // manager is kept and no saved settings are applied.
        if (TG_GenericSingelton<TG_GameManager>.Instance != null)
        {
            dialogueManager = TG_GenericSingelton<TG_GameManager>.Instance.dialogueManager;
            dialogueManager.autoDialog = TG_Static.userSettingsData.AutoDialogue;
            dialogueManager.skipAllText = TG_Static.userSettingsData.SkipAllText;
            dialogueManager.dialogueSpeed = TG_Static.userSettingsData.DialogueSpeed;

            // The speed value is cast to int before it reaches the writer.
            dialogueManager.SetTextSpeedWritter((int)dialogueManager.dialogueSpeed);
            SetAutoDialogueValueTerm(dialogueManager.autoDialog);
            SetSkipDialogueValueTerm(dialogueManager.skipAllText);
            SetTextSpeedValueTerm(dialogueManager.dialogueSpeed);
        }

        if (autoDialogueContent)
        {
            // Auto dialogue has only two values, so plus and minus both just flip it.
            autoDialogueContent.InitMinusButton(() => { ChangeAutoDialogue(); });
            autoDialogueContent.InitPlusButton(() => { ChangeAutoDialogue(); });
        }

        if (skipTextDialogueContent)
        {
            skipTextDialogueContent.InitPlusButton(() => { ChangeSkipTextDialogue(); });
            skipTextDialogueContent.InitMinusButton(() => { ChangeSkipTextDialogue(); });
        }

        if (textSpeedContent)
        {
            // Plus steps forward through the speed list and minus steps back, both wrapping
            // around.
            textSpeedContent.InitPlusButton(() => { ChangeTextSpeed(true); });
            textSpeedContent.InitMinusButton(() => { ChangeTextSpeed(false); });
        }

        // Must run before ClearArrows. That way both button lists already belong to the chosen
        // panel when their arrows are hidden.
        SetInGamePauseMenu();

        if (pauseOverlayPanel != null)
            pauseOverlayPanel.SetActive(false);
        if (overlayPanel != null)
            overlayPanel.SetActive(false);

        ClearArrows();
    }

    /// <summary>
    /// Restores MENU_IN_GAME only after the frame ends. Anything that checks the state later in
    /// this frame still sees the earlier value.
    /// </summary>
    IEnumerator DelayClosePopUp()
    {
        yield return new WaitForEndOfFrame();

        TG_GenericSingelton<TG_GameStateManager>.Instance.currentState = TG_GameStateManager.State.MENU_IN_GAME;
    }
    #endregion

    #region Public

    /// <summary>
    /// Flips the flag, stores it in the in-memory user settings, updates the label and notifies
    /// listeners. Writing to disk happens in CloseOptions.
    /// </summary>
    public override void ChangeAutoDialogue()
    {
        if (dialogueManager.autoDialog)
        {
            dialogueManager.autoDialog = false;
        }
        else
        {
            dialogueManager.autoDialog = true;
        }

        TG_Static.userSettingsData.AutoDialogue = dialogueManager.autoDialog;
        SetAutoDialogueValueTerm(dialogueManager.autoDialog);

        if (onAutoDialogueChange != null)
        {
            onAutoDialogueChange.Invoke();
        }
    }

    /// <summary>
    /// Forces auto dialogue off. It still updates the label and fires the event even if the setting
    /// was already off.
    /// </summary>
    public void StopAutoDialogue()
    {
        dialogueManager.autoDialog = false;
        TG_Static.userSettingsData.AutoDialogue = dialogueManager.autoDialog;
        SetAutoDialogueValueTerm(dialogueManager.autoDialog);

        if (onAutoDialogueChange != null)
        {
            onAutoDialogueChange.Invoke();
        }
    }

    /// <summary>
    /// The current index is looked up again from the dialogue manager's speed on every call. With
    /// three speeds and the current one at index 2, faster gives 3 and wraps to 0; slower from 0
    /// gives -1 and wraps to 2. A speed missing from the list gives IndexOf -1, so faster lands on
    /// 0 and slower on the last entry.
    /// </summary>
    public override void ChangeTextSpeed(bool faster = false)
    {
        textSpeedIdx = dialogueSpeedList.IndexOf(dialogueManager.dialogueSpeed);

        Debug.Log("faster " + faster + " " + textSpeedIdx);
        int idx = textSpeedIdx;
        if (faster)
        {
            idx++;
            if (idx >= dialogueSpeedList.Count)
            {
                idx = 0;
            }
        }
        else
        {
            idx--;
            if (idx < 0)
            {
                idx = dialogueSpeedList.Count - 1;
            }
        }
        textSpeedIdx = idx;

        // The speed is cast to int and then stored as float. The dialogue manager's writer and
        // each extra writer all get this same number.
        float i = (int)dialogueSpeedList[textSpeedIdx];
        dialogueManager.dialogueSpeed = dialogueSpeedList[textSpeedIdx];
        dialogueManager.SetTextSpeedWritter(i);
        foreach (Writer writer in additionalSayDialogWriters)
        {
            writer.SetWritterSpeed(i);
        }
        // Only the in-memory settings change here. CloseOptions saves them to disk.
        TG_Static.userSettingsData.DialogueSpeed = dialogueManager.dialogueSpeed;
        SetTextSpeedValueTerm(dialogueManager.dialogueSpeed);
    }

    /// <summary>
    /// Listeners are removed before adding, so rewiring after a panel switch does not stack
    /// handlers. RemoveAllListeners only clears listeners added from code, not ones set in the
    /// inspector.
    /// </summary>
    void SetButtonListeners()
    {
        if (pauseGameButton != null)
        {
            pauseGameButton.onClick.RemoveAllListeners();
            pauseGameButton.onClick.AddListener(() =>
            {
                PauseGame();
            });
        }

        if (resumeGameButton != null)
        {
            resumeGameButton.onClick.RemoveAllListeners();
            resumeGameButton.onClick.AddListener(() =>
            {
                ResumeGame();
            });
        }

        if (saveGameButton != null)
        {
            saveGameButton.onClick.RemoveAllListeners();
            saveGameButton.onClick.AddListener(() =>
            {
                SaveGameButtonOnclick();
            });
        }

        if (loadGameButton != null)
        {
            loadGameButton.onClick.RemoveAllListeners();
            loadGameButton.onClick.AddListener(() =>
            {
                LoadGameButtonOnclick();
            });
        }

        if( quitGameButton != null)
        {
            quitGameButton.onClick.RemoveAllListeners();
            quitGameButton.onClick.AddListener(() =>
            {
                MainMenuButtonOnClick();
            });
        }

        if (optionsMenuButton != null)
        {
            optionsMenuButton.onClick.RemoveAllListeners();
            optionsMenuButton.onClick.AddListener(() =>
            {
                // Clears the hover state of every pause button before the options panel takes
                // over.
                ResetAllPauseCursor();

                OpenOptions();
            });
        }

        if (closeOptionsMenuButton != null)
        {
            closeOptionsMenuButton.onClick.RemoveAllListeners();
            closeOptionsMenuButton.onClick.AddListener(() =>
            {
                CloseOptions();
            });
        }
    }

    /// <summary>
    /// Works like ChangeAutoDialogue, but for skipping all text.
    /// </summary>
    public override void ChangeSkipTextDialogue()
    {
        if (dialogueManager.skipAllText)
        {
            dialogueManager.skipAllText = false;
        }
        else
        {
            dialogueManager.skipAllText = true;
        }

        TG_Static.userSettingsData.SkipAllText = dialogueManager.skipAllText;

        SetSkipDialogueValueTerm(dialogueManager.skipAllText);

        if (onSkipDialogueChange != null)
        {
            onSkipDialogueChange.Invoke();
        }
    }

    /// <summary>
    /// The options panel's list is assigned by reference, so later changes to the panel's list also
    /// show up here.
    /// </summary>
    void InitListOptions()
    {
        optionButtonList = optionButtonPanel.buttonList;
    }

    /// <summary>
    /// Endless scene: always the demo panel. If an expo manager exists, Demo mode gives the demo
    /// panel and Expo mode the expo panel. Any other mode, or no expo manager, gives the normal
    /// panel only when save/load is active and the scene is not the prologue; otherwise it gives
    /// the demo panel. For example, a normal build in the prologue gets the demo panel.
    /// </summary>
    void SetInGamePauseMenu()
    {
        InitListOptions();

        if (TG_Static.currentScene == "EndlessModeScene")
        {
            //Demo Build
            InGameDemoBuild();
            return;
        }

        if (TG_GenericSingelton<TG_ExpoBuildManager>.Instance)
        {
            if (TG_GenericSingelton<TG_ExpoBuildManager>.Instance.BuildModeType == TG_ExpoBuildManager.BuildMode.Demo)
            {
                //Demo Build
                InGameDemoBuild();
            }
            else if (TG_GenericSingelton<TG_ExpoBuildManager>.Instance.BuildModeType == TG_ExpoBuildManager.BuildMode.Expo)
            {
                //Expo Build
                InGameExpoBuild();
            }
            else
            {
                if (TG_Static.activeSaveLoadFeature && TG_Static.currentScene != "InGamePrologueScene")
                {
                    //Normal Build
                    InGameNormalBuild();
                }
                else
                {
                    //Demo Build
                    InGameDemoBuild();
                }
            }
        }
        else
        {
            if (TG_Static.activeSaveLoadFeature && TG_Static.currentScene != "InGamePrologueScene")
            {
                //Normal Build
                InGameNormalBuild();
            }
            else
            {
                //Demo Build
                InGameDemoBuild();
            }
        }
    }

    /// <summary>
    /// Switches back to the normal panel only if one is assigned and InGameNormalBuild has run
    /// before. Unlike InGameNormalBuild, it has no expo fallback.
    /// </summary>
    public void ActivateNormalBuildPause()
    {
        if (inGamePausePanelNormal != null && normalBuildActivable)
        {
            gamePausedCanvasPanel = inGamePausePanelNormal.gameObject;
            gamePausedPanel = inGamePausePanelNormal.gamePausedPanel;
            pauseButtonList = inGamePausePanelNormal.buttonList;
            resumeGameButton = inGamePausePanelNormal.resumeGameButton;
            saveGameButton = inGamePausePanelNormal.saveGameButton;
            loadGameButton = inGamePausePanelNormal.loadGameButton;
            optionsMenuButton = inGamePausePanelNormal.optionsMenuButton;
            quitGameButton = inGamePausePanelNormal.quitGameButton;

            SetButtonListeners();
        }
    }

    /// <summary>
    /// Does not clear normalBuildActivable, so ActivateNormalBuildPause can switch back to the
    /// normal panel later.
    /// </summary>
    public void ActivateDemoBuildPause()
    {
        InGameDemoBuild();
    }

    /// <summary>
    /// The flag is set even when no normal panel is assigned and the expo panel is used instead.
    /// ActivateNormalBuildPause still does nothing in that case, because it also checks the normal
    /// panel.
    /// </summary>
    void InGameNormalBuild()
    {
        normalBuildActivable = true;
        if (inGamePausePanelNormal != null)
        {
            gamePausedCanvasPanel = inGamePausePanelNormal.gameObject;
            gamePausedPanel = inGamePausePanelNormal.gamePausedPanel;
            pauseButtonList = inGamePausePanelNormal.buttonList;
            resumeGameButton = inGamePausePanelNormal.resumeGameButton;
            saveGameButton = inGamePausePanelNormal.saveGameButton;
            loadGameButton = inGamePausePanelNormal.loadGameButton;
            optionsMenuButton = inGamePausePanelNormal.optionsMenuButton;
            quitGameButton = inGamePausePanelNormal.quitGameButton;

            SetButtonListeners();
        }
        else
        {
            gamePausedCanvasPanel = inGamePausePanelExpo.gameObject;
            gamePausedPanel = inGamePausePanelExpo.gamePausedPanel;
            pauseButtonList = inGamePausePanelExpo.buttonList;
            resumeGameButton = inGamePausePanelExpo.resumeGameButton;
            saveGameButton = inGamePausePanelExpo.saveGameButton;
            loadGameButton = inGamePausePanelExpo.loadGameButton;
            optionsMenuButton = inGamePausePanelExpo.optionsMenuButton;
            quitGameButton = inGamePausePanelExpo.quitGameButton;

            SetButtonListeners();
        }
    }

    /// <summary>
    /// Needs inGamePausePanelExpo to be assigned; it copies that panel's references and rewires the
    /// buttons.
    /// </summary>
    void InGameExpoBuild()
    {
        gamePausedCanvasPanel = inGamePausePanelExpo.gameObject;
        gamePausedPanel = inGamePausePanelExpo.gamePausedPanel;
        pauseButtonList = inGamePausePanelExpo.buttonList;
        resumeGameButton = inGamePausePanelExpo.resumeGameButton;
        saveGameButton = inGamePausePanelExpo.saveGameButton;
        loadGameButton = inGamePausePanelExpo.loadGameButton;
        optionsMenuButton = inGamePausePanelExpo.optionsMenuButton;
        quitGameButton = inGamePausePanelExpo.quitGameButton;

        SetButtonListeners();
    }

    /// <summary>
    /// Needs inGamePausePanelDemo to be assigned. The demo panel is also the fallback for most
    /// other cases.
    /// </summary>
    void InGameDemoBuild()
    {
        gamePausedCanvasPanel = inGamePausePanelDemo.gameObject;
        gamePausedPanel = inGamePausePanelDemo.gamePausedPanel;
        pauseButtonList = inGamePausePanelDemo.buttonList;
        resumeGameButton = inGamePausePanelDemo.resumeGameButton;
        saveGameButton = inGamePausePanelDemo.saveGameButton;
        loadGameButton = inGamePausePanelDemo.loadGameButton;
        optionsMenuButton = inGamePausePanelDemo.optionsMenuButton;
        quitGameButton = inGamePausePanelDemo.quitGameButton;

        SetButtonListeners();
    }

    /// <summary>
    /// Steps in order: save the profile, stop the game manager's running blocks and end-day
    /// flowchart when a game manager exists, change the state, clear fromSplashScreen, then load
    /// the main menu scene.
    /// </summary>
    public void QuitGameButtonClick()
    {
        TG_SaveLoadManager.SaveProfileData();
        TG_GenericSingelton<TG_GameManager>.Instance?.saveLoadInGameManager.StopAllRunningBlocks();
        TG_GenericSingelton<TG_GameManager>.Instance?.saveLoadInGameManager.StopEndDayFlowchart();
        ChangeGameState(GameState.QUITGAME);
        TG_Static.fromSplashScreen = false;
        TG_GenericSingelton<TG_ChangeScreen>.Instance.ChangeScreen(TG_Static.SCENE_MAIN_MENU, false, false, false, false, 0.6f, 0.3f, 0.5f);
    }

    /// <summary>
    /// Sets TWEENING and shows the overlay. The canvas group and the close label then fade out
    /// together over 0.3 s, and after that the panel slides to its closed Y over 0.9 s. When the
    /// slide ends, the save/load canvas is swapped for the pause canvas and the overlay is hidden.
    /// A load that set isLoadingGame then clears that flag and goes straight on to DIALOGUE_INGAME.
    /// </summary>
    public void CloseSaveLoadMenu(bool isSave)
    {
        TG_GenericSingelton<TG_GameStateManager>.Instance.currentState = TG_GameStateManager.State.TWEENING;
        overlayPanel.SetActive(true);
        if (!isSave)
        {
            saveLoadUICanvasGroup.DOFade(0, FADE_DURATION).SetUpdate(true).SetEase(Ease.Linear);
            closeSaveLoadButton.DOFade(0f, FADE_DURATION).SetUpdate(true).SetEase(Ease.Linear).OnComplete(() =>
            {
                saveDataUIPanelRect.DOAnchorPosY(CLOSE_LOADUI_POSITION, TWEEN_DURATION_SAVE_LOAD, false).SetUpdate(true).SetEase(Ease.Linear).OnComplete(() =>
                {
                    saveDataUICanvasPanel.SetActive(false);
                    gamePausedCanvasPanel.SetActive(true);
                    overlayPanel.SetActive(false);
                    
                    ChangeGameState(GameState.CLOSE_SAVE_LOAD_IN_GAME);

                    if (TG_GenericSingelton<TG_ControllerInputManager>.Instance.isLoadingGame)
                    {
                        TG_GenericSingelton<TG_ControllerInputManager>.Instance.isLoadingGame = false;
                        ChangeGameState(GameState.DIALOGUE_INGAME);
                    }
                });
            });
        }
        else
        {
            saveLoadUICanvasGroup.DOFade(0, FADE_DURATION).SetUpdate(true).SetEase(Ease.Linear);
            closeSaveLoadButton.DOFade(0, FADE_DURATION).SetUpdate(true).SetEase(Ease.Linear).OnComplete(() =>
            {
                saveDataUIPanelRect.DOAnchorPosY(CLOSE_SAVEUI_POSITION, TWEEN_DURATION_SAVE_LOAD, false).SetUpdate(true).SetEase(Ease.Linear).OnComplete(() =>
                { 
                    saveDataUICanvasPanel.SetActive(false);
                    gamePausedCanvasPanel.SetActive(true);
                    overlayPanel.SetActive(false);
                    
                    // The save branch calls the game manager directly instead of ChangeGameState,
                    // so it does not take the endless-mode route.
                    TG_GenericSingelton<TG_GameManager>.Instance.ChangeGameState(GameState.CLOSE_SAVE_LOAD_IN_GAME);
                });
            });
        }

        // Runs at once, before the tweens finish, and highlights the pause button that was
        // selected before the save/load menu opened.
        pauseButtonList[cursorIdx].EventHoverMouse();
    }

    /// <summary>
    /// The pause panel is hidden and the options canvas starts fully transparent. The panel slides
    /// up over 0.9 s, then the pause canvas is hidden and the options and arrow line fade in over
    /// 0.3 s. The state becomes OPTIONS_INGAME only when the slide ends.
    /// </summary>
    public void OpenOptions()
    {
        TG_GenericSingelton<TG_AudioManager>.Instance.PlayButtonClickSFX();

        cursorMenuIdx = 0;
        TG_GenericSingelton<TG_GameStateManager>.Instance.currentState = TG_GameStateManager.State.TWEENING;
        optionsCanvasPanel.SetActive(true);
        gamePausedPanel.SetActive(false);
        optionsUICanvasGroup.alpha = 0;
        overlayPanel.SetActive(true);

        float yPos = TG_Static.currentScene == "EndlessModeScene" ? OPEN_OPTIONENDLESS_POSITION : OPEN_OPTION_POSITION;

        optionsPanelRect.DOAnchorPosY(yPos, TWEEN_DURATION_OPTION, false).SetUpdate(true).OnComplete(() =>
        {
            gamePausedCanvasPanel.SetActive(false);
            optionsUICanvasGroup.DOFade(1, FADE_DURATION).SetUpdate(true).SetEase(Ease.Linear);

            optionButtonPanel.optionArrowLine.DOFade(1, FADE_DURATION).SetUpdate(true).SetEase(Ease.Linear);

            // Turned back on so that the pause panel is already visible when CloseOptions shows
            // the pause canvas again.
            gamePausedPanel.SetActive(true);
            overlayPanel.SetActive(false);
            ChangeGameState(GameState.OPTIONS_INGAME);
        });

        // Runs at once rather than when the tween ends, so option 0 is highlighted as the panel
        // slides in.
        ResetOptionCursor();
    }

    /// <summary>
    /// The reverse of OpenOptions: fade out, slide back to 0, then swap the canvases. Settings are
    /// saved to disk at the end, and the pause cursor is highlighted again only for joystick users.
    /// </summary>
    public void CloseOptions()
    {
        TG_GenericSingelton<TG_AudioManager>.Instance.PlayButtonClickSFX();

        cursorMenuIdx = 0;
        TG_GenericSingelton<TG_GameStateManager>.Instance.currentState = TG_GameStateManager.State.TWEENING;
        overlayPanel.SetActive(true);

        optionButtonPanel.optionArrowLine.DOFade(0, FADE_DURATION).SetUpdate(true).SetEase(Ease.Linear);

        optionsUICanvasGroup.DOFade(0, FADE_DURATION).SetUpdate(true).SetEase(Ease.Linear).OnComplete(() =>
        {
            optionsPanelRect.DOAnchorPosY(CLOSE_OPTION_POSITION, TWEEN_DURATION_OPTION, false).SetUpdate(true).OnComplete(() =>
            {
                optionsCanvasPanel.SetActive(false);
                gamePausedCanvasPanel.SetActive(true);
                overlayPanel.SetActive(false);
                if (TG_GenericSingelton<TG_ControllerInputManager>.Instance.CurrentTypeControllerState == TG_ControllerInputManager.ControllerType.JOYSTICK)
                {
                    
                    pauseButtonList[cursorIdx].EventHoverMouse();
                }

                TG_SaveLoadManager.SaveSettingData();
                ChangeGameState(GameState.CLOSE_OPTIONS_INGAME);
            });
        });
    }

    /// <summary>
    /// Hides every arrow in both lists, then highlights the option at cursorMenuIdx. The index must
    /// be within optionButtonList.
    /// </summary>
    public void ResetOptionCursor()
    {
        
        ClearArrows();
        
        optionButtonList[cursorMenuIdx].EventHoverMouse();
    }

    public void ResetPauseCursor()
    {
        ClearArrows();
        
        pauseButtonList[cursorIdx].EventHoverMouse();
    }

    /// <summary>
    /// Sends an exit event to every pause button but leaves cursorIdx unchanged.
    /// </summary>
    public void ResetAllPauseCursor()
    {
        foreach (TG_OptionButtonContent button in pauseButtonList)
        {
            button.EventExitMouse();
        }
    }

    /// <summary>
    /// Works only when both in-game button flags on the canvas manager are on. Pressing it while
    /// the menu is open resumes, so it acts as a toggle. With no game manager it follows the
    /// endless-mode path and state; otherwise it uses MENU_IN_GAME. Both paths reset the cursor to
    /// 0, show the overlay and pause canvas, and queue the joystick highlight.
    /// </summary>
    public void PauseGame()
    {
        if (TG_GenericSingelton<TG_CanvasUIManager>.Instance.ingameButtonInteractable && TG_GenericSingelton<TG_CanvasUIManager>.Instance.ingameSystemButtonInteractable)
        {
            TG_GenericSingelton<TG_AudioManager>.Instance.PlayButtonClickSFX();
            if (TG_GenericSingelton<TG_GameManager>.Instance == null)
            {
                if (TG_GenericSingelton<TG_EndlessModeManager>.Instance.isOpeningMenu)
                {
                    ResumeGame();
                    return;
                }
                cursorIdx = 0;
                ChangeGameState(GameState.ENDLESS_MODE_MENU);
                ClearArrows();
                pauseOverlayPanel.SetActive(true);
                gamePausedCanvasPanel.SetActive(true);

                DelayHover();
                return;
            }

            if (TG_GenericSingelton<TG_GameManager>.Instance.isOpeningMenu)
            {
                ResumeGame();
                return;
            }

            cursorIdx = 0;
            ChangeGameState(GameState.MENU_IN_GAME);
            ClearArrows();
            pauseOverlayPanel.SetActive(true);
            gamePausedCanvasPanel.SetActive(true);

            DelayHover();
        }
    }

    /// <summary>
    /// Mouse users get no starting highlight; only joystick input starts the delayed hover.
    /// </summary>
    public void DelayHover()
    {
        if (TG_GenericSingelton<TG_ControllerInputManager>.Instance.CurrentTypeControllerState == TG_ControllerInputManager.ControllerType.JOYSTICK)
        {
            StartCoroutine(DoDelayHover());
        }
    }

    /// <summary>
    /// Waits until the end of the frame. Calling exit before hover resets the button so the
    /// highlight is applied again even if it was already set.
    /// </summary>
    IEnumerator DoDelayHover()
    {
        yield return new WaitForEndOfFrame();

        pauseButtonList[cursorIdx].EventExitMouse();
        pauseButtonList[cursorIdx].EventHoverMouse();
    }

    /// <summary>
    /// Closes everything at once, with no tweens. The save/load canvas is optional.
    /// </summary>
    public void ResumeGame()
    {
        TG_GenericSingelton<TG_AudioManager>.Instance.PlayButtonClickSFX();

        ResetAllPauseCursor();
        cursorIdx = 0;
        ChangeGameState(GameState.RESUME_GAME);
        gamePausedCanvasPanel.SetActive(false);
        optionsCanvasPanel.SetActive(false);
        if (saveDataUICanvasPanel != null)
        {
            saveDataUICanvasPanel.SetActive(false);
        }
    }

    /// <summary>
    /// Only the alpha is set to 0; each arrow's RGB color and enabled state are kept.
    /// </summary>
    public void ClearArrows()
    {
        for (int i = 0; i < pauseButtonList.Count; i++)
        {
            Image arrow = pauseButtonList[i].arrowCursor;
            Color c = arrow.color;
            c.a = 0;
            arrow.color = c;
        }

        for (int i = 0; i < optionButtonList.Count; i++)
        {
            Image arrow = optionButtonList[i].arrowCursor;
            Color c = arrow.color;
            c.a = 0;
            arrow.color = c;
        }
    }
    #endregion

    #region Private

    /// <summary>
    /// Looks up the current chapter's profile data and checks its quick save. A valid save shows an
    /// overwrite pop-up with the save's preview image. Otherwise a plain confirmation is shown.
    /// Either way, confirming saves and cancelling only queues the delayed state restore.
    /// </summary>
    void SaveGameButtonOnclick()
    {
        TG_GenericSingelton<TG_AudioManager>.Instance.PlayButtonClickSFX();

        string context = "";

        string localization = "";

        string contentKey = TG_Static.currentContentData.key;
        TG_SpecificChapterProfileData currentChapterData = TG_Static.profileData.GetSpecificChapterData(contentKey);

        QuickSaveDataStatus quickSaveStatus = TG_SaveLoadManager.ValidateQuickSaveData(currentChapterData.QuickSaveData);
        if (quickSaveStatus == QuickSaveDataStatus.VALID)
        {
            context = TG_Static.localizer.DirectLocalization("popUpUI/saveGameOverwritePopUp");
            localization = TG_Static.localizer.DirectLocalization("popUpUI/loadGamePopUp");

            string shortDateLocalization = TG_Static.GetShortDateFormatLocalization();
            DateTime saveTime = TG_Static.ConvertStringToDateTime(currentChapterData.QuickSaveData.SaveTime);
            // Fills the localized short-date template by replacing the [YEAR], [MONTH], [DAY] and
            // [ORDINAL] tokens with the save time's parts.
            shortDateLocalization = shortDateLocalization.Replace("[YEAR]", saveTime.Year.ToString());
            shortDateLocalization = shortDateLocalization.Replace("[MONTH]", saveTime.Month.ToString());
            shortDateLocalization = shortDateLocalization.Replace("[DAY]", saveTime.Day.ToString());
            shortDateLocalization = shortDateLocalization.Replace("[ORDINAL]", TG_Static.SetOrdinalNumber(saveTime.Day));

            TG_ScriptableDailyData scriptableDaily = TG_Static.GetScriptableDailyData(currentChapterData.QuickSaveData.CurrentDay);
            // The pop-up text is the day label, the date and a 12-hour time, one per line. The
            // "tt" format uses the current culture's AM/PM marker, so 14:05:09 shows as 02:05:09
            // PM.
            string dayLocalization = TG_Static.GetDayNumberFormatLocalization(scriptableDaily.day) + "\n" +
                shortDateLocalization +
                "\n" + saveTime.ToString("hh:mm:ss tt");

            localization = localization.Replace("[VALUE]", "\n" + dayLocalization);

            TG_GenericSingelton<TG_PopUpManager>.Instance.SetPopUpLoadLastPlayed(()=> {
                StartCoroutine(DelayClosePopUp());
                TG_GenericSingelton<TG_GameManager>.Instance.saveLoadInGameManager.SaveGameState(false);
            }, () => {
                StartCoroutine(DelayClosePopUp());
            }, currentChapterData.QuickSaveData.PreviewSaveStateSprite, context, localization, true, TG_PopUpManager.ConfirmationButton.YES);
        }
        else
        {
            context = TG_Static.localizer.DirectLocalization("popUpUI/saveGamePopUp");

            TG_GenericSingelton<TG_PopUpManager>.Instance.SetPopUpConfirmation(()=> {
                StartCoroutine(DelayClosePopUp());
                TG_GenericSingelton<TG_GameManager>.Instance.saveLoadInGameManager.SaveGameState(false);
            }, () => {
                StartCoroutine(DelayClosePopUp());
            }, context, true, TG_PopUpManager.ConfirmationButton.YES);
        }
    }

    /// <summary>
    /// Passes false to the save menu manager's shared save/load entry point.
    /// </summary>
    void LoadGameButtonOnclick()
    {
        TG_GenericSingelton<TG_AudioManager>.Instance.PlayButtonClickSFX();
        TG_GenericSingelton<TG_GameManager>.Instance.saveMenuManager.OnClickSaveLoad(false);
    }

    /// <summary>
    /// Confirming runs the full quit sequence. Cancelling only restores MENU_IN_GAME after the
    /// frame ends. NO is the default button.
    /// </summary>
    void MainMenuButtonOnClick()
    {
        TG_GenericSingelton<TG_AudioManager>.Instance.PlayButtonClickSFX();

        string context = TG_Static.localizer.DirectLocalization("popUpUI/confirmationMainMenuPopUp");

        TG_GenericSingelton<TG_PopUpManager>.Instance.SetPopUpConfirmation(() => {
            QuitGameButtonClick();
        }, () =>
        {
            StartCoroutine(DelayClosePopUp());
        }
        , context, true, TG_PopUpManager.ConfirmationButton.NO);
    }

    /// <summary>
    /// Any negative value, including the default -1, resets the cursor to 0. The upper bound is not
    /// checked here, so callers must pass an index below optionButtonList.Count.
    /// </summary>
    public void CursorMenuIdxManager(int idx = -1)
    {
        if (idx >= 0)
        {
            cursorMenuIdx = idx;
            return;
        }
        cursorMenuIdx = 0;
    }

    public void AddOnSkipDialogueChange(UnityAction action)
    {
        if (onSkipDialogueChange == null)
        {
            onSkipDialogueChange = new UnityEvent();
        }
        onSkipDialogueChange.AddListener(action);
    }

    public void AddOnAutoDialogueChange(UnityAction action)
    {
        if (onAutoDialogueChange == null)
        {
            onAutoDialogueChange = new UnityEvent();
        }
        onAutoDialogueChange.AddListener(action);
    }

    /// <summary>
    /// Does nothing when the manager for the current scene does not exist.
    /// </summary>
    public void ChangeGameState(GameState state)
    {
        if (TG_Static.currentScene == "EndlessModeScene")
        {
            if (TG_GenericSingelton<TG_EndlessModeManager>.Instance)
            {
                TG_GenericSingelton<TG_EndlessModeManager>.Instance.ChangeInGameState(state);
            }
        }
        else
        {
            if (TG_GenericSingelton<TG_GameManager>.Instance)
            {
                TG_GenericSingelton<TG_GameManager>.Instance.ChangeGameState(state);
            }
            
        }
    }

    public void SetLastButtonHover()
    {
        if (TG_GenericSingelton<TG_ControllerInputManager>.Instance.CurrentTypeControllerState == TG_ControllerInputManager.ControllerType.JOYSTICK)
        {
            pauseButtonList[cursorIdx].EventHoverMouse();
        }
    }

    /// <summary>
    /// Ignored while TWEENING. In the pause menu the cursor moves up and wraps from 0 to the last
    /// button; in the options state it moves the options cursor the same way. In any other state
    /// nothing happens.
    /// </summary>
    public void ButtonUp()
    {
        if (TG_GenericSingelton<TG_GameStateManager>.Instance.currentState == TG_GameStateManager.State.TWEENING)
        {
            return;
        }
        
        if (TG_GenericSingelton<TG_GameStateManager>.Instance.currentState == TG_GameStateManager.State.MENU_IN_GAME)
        {
            pauseButtonList[cursorIdx].EventExitMouse();
            cursorIdx--;
            if (cursorIdx < 0)
            {
                cursorIdx = pauseButtonList.Count - 1;
            }

            pauseButtonList[cursorIdx].EventHoverMouse();
        }
        else if (TG_GenericSingelton<TG_GameStateManager>.Instance.currentState == TG_GameStateManager.State.OPTION_IN_GAME)
        {
            optionButtonList[cursorMenuIdx].EventExitMouse();
            cursorMenuIdx--;
            if (cursorMenuIdx < 0)
            {
                cursorMenuIdx = optionButtonList.Count - 1;
            }
            optionButtonList[cursorMenuIdx].EventHoverMouse();
        }
    }

    /// <summary>
    /// The mirror of ButtonUp: moving past the last button wraps to 0.
    /// </summary>
    public void ButtonDown()
    {
        if (TG_GenericSingelton<TG_GameStateManager>.Instance.currentState == TG_GameStateManager.State.TWEENING)
        {
            return;
        }
        if (TG_GenericSingelton<TG_GameStateManager>.Instance.currentState == TG_GameStateManager.State.MENU_IN_GAME)
        {
            pauseButtonList[cursorIdx].EventExitMouse();
            cursorIdx++;
            if (cursorIdx >= pauseButtonList.Count)
            {
                cursorIdx = 0;
            }
            pauseButtonList[cursorIdx].EventHoverMouse();
        }
        else if (TG_GenericSingelton<TG_GameStateManager>.Instance.currentState == TG_GameStateManager.State.OPTION_IN_GAME)
        {
            optionButtonList[cursorMenuIdx].EventExitMouse();
            cursorMenuIdx++;
            if (cursorMenuIdx >= optionButtonList.Count)
            {
                cursorMenuIdx = 0;
            }
            optionButtonList[cursorMenuIdx].EventHoverMouse();
        }
    }

    /// <summary>
    /// The full five-button layout applies only with no expo manager, save/load active, and neither
    /// the prologue nor the endless scene: 0 resume, 1 save, 2 load, 3 options, 4 quit. Otherwise
    /// the layout is 0 resume, 1 options, 2 quit. Other indices do nothing.
    /// </summary>
    public void InvokeButton()
    {
        if (TG_GenericSingelton<TG_GameStateManager>.Instance.currentState == TG_GameStateManager.State.TWEENING)
        {
            return;
        }
        if (TG_GenericSingelton<TG_GameStateManager>.Instance.currentState == TG_GameStateManager.State.MENU_IN_GAME)
        {
            if (TG_GenericSingelton<TG_ExpoBuildManager>.Instance == null && TG_Static.activeSaveLoadFeature && TG_Static.currentScene != "InGamePrologueScene" && TG_Static.currentScene != "EndlessModeScene")
            {
                if (cursorIdx == 0)
                {
                    ResumeGame();
                }
                else if (cursorIdx == 1)
                {
                    // Goes through onClick so the listener from SetButtonListeners runs, with its
                    // sound and pop-up.
                    saveGameButton.onClick.Invoke();
                }
                else if (cursorIdx == 2)
                {
                    loadGameButton.onClick.Invoke();
                }
                else if (cursorIdx == 3)
                {
                    OpenOptions();
                }
                else if (cursorIdx == 4)
                {
                    quitGameButton.onClick.Invoke();
                }
            }
            else
            {
                if (cursorIdx == 0)
                {
                    ResumeGame();
                }
                else if (cursorIdx == 1)
                {
                    OpenOptions();
                }
                else if (cursorIdx == 2)
                {
                    quitGameButton.onClick.Invoke();
                }
            }
        }
    }
    #endregion

}
