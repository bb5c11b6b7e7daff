/*
 * Runs the in-game scene: at startup it settles which day's content to play, initializes each
 * subsystem manager a frame apart, starts the game through the save/load manager, and fades out a
 * black cover. After that it is a state machine. ChangeGameState records a coarse GameState, runs
 * an entry action that usually sets the finer state in TG_GameStateManager, and swaps the
 * per-frame updateFunction that Update calls. Menus, chat log and phone save that handler and
 * restore it later. It also handles the end of a day (unlock, next day, to-be-continued, thank-you
 * or ending scene), shuffled music timing, and the store link and QR code.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

using DG.Tweening;

using Fungus;

/// <summary>
/// updateFunction is inherited from TG_BaseUpdateManager and is the single per-frame handler that
/// Update invokes.
/// </summary>
public class TG_GameManager : TG_BaseUpdateManager<TG_GameManager>
{
    /// <summary>
    /// Optional; when unassigned, DoGameInit skips voice loading and also skips the switch to
    /// after-credits day data.
    /// </summary>
    public TG_LoadVOAudioClip voAudioLoader;

    /// <summary>
    /// Used only when TG_Static has no current day at init; if defaultDayData is null the first
    /// daily entry of the current content data is used instead.
    /// </summary>
    public TG_GameContentDataScriptableObject defaultGameContentData;
    public TG_ScriptableDailyData defaultDayData;

    public TG_InGameLocalizationManager inGameLocalizationManager;
    public TG_BackgroundAnimationManager backgroundAnimationManager;
    public TG_DialogueManager dialogueManager;
    public TG_CameraManager cameraManager;
    public TG_ChatLogManager chatLogManager;
    public TG_DrinkManager drinkManager;
    public TG_SaveLoadInGameManager saveLoadInGameManager;
    public TG_SaveMenuManager saveMenuManager;
    public TG_NewspaperManager newspaperManager;
    public TG_OptionsUIManager optionsUIManager;
    public TG_SmartPhoneManager smartPhoneManager;
    public TG_InventoryManager inventoryManager;
    public TG_RainParticleManager rainParticleManager;
    public TG_CreditsEndGameManager creditsEndGameManager;
    public LatteArtManager latteArtManager;
    public TG_AchievementInGameManager achievementInGameManager;

    public GameObject ToBeContinuedScreen;
    public GameObject ToBeContinuedText;
    public Button ToBeContinuedButton;

    public GameObject thankYouScreen;
    public Button thankYouButton;
    public Button wishListUsButton;
    public GameObject dekstopThanksPanel;
    public GameObject anotherThanksPanel;

    /// <summary>
    /// Optional; when unassigned, ShownewGamePlusNotifAndBackToMainMenu goes straight to
    /// BackToMainMenu.
    /// </summary>
    public TG_EndingNotificationManager _notificationManager;

    /// <summary>
    /// Activated in Awake before any init and faded out only at the very end of DoGameInit, so the
    /// player never sees managers set themselves up.
    /// </summary>
    public GameObject blackScreenImage;
    /// <summary>
    /// Set true by the pause menu, chat log and quit paths, and false by resume, load, dialogue and
    /// chat log close.
    /// </summary>
    public bool isOpeningMenu = false;

    /// <summary>
    /// True only when TG_Static.showEnding is 1 at init, i.e. the after-credits day is being
    /// played.
    /// </summary>
    public bool HideUICurrentDay { get; set; }

    [SerializeField] private Image qrCodeImage;
    [SerializeField] private Sprite GOG_QRCodeSprite;
    [SerializeField] private Sprite STEAM_QRCodeSprite;
    [SerializeField] private Sprite DEFAULT_QRCodeSprite;

    /// <summary>
    /// GetURLStorePage picks one of these three per PC storefront; URL_COFFEE_TALK is the fallback
    /// for any other storefront.
    /// </summary>
    public const string URL_STEAM_COFFEE_TALK = "https://store.steampowered.com/app/3161220/";
    private const string URL_GOG_COFFEE_TALK = "https://www.gog.com/en/game/coffee_talk_episode_2_hibiscus_butterfly";
    private const string URL_COFFEE_TALK = "https://store.steampowered.com/app/3161220/";

    /// <summary>
    /// Filled by InitPhoneStateList during init; CheckReturnToPhoneState tests membership to decide
    /// whether a restored state needs the phone UI back.
    /// </summary>
    private List<TG_GameStateManager.State> phoneStateList = new List<TG_GameStateManager.State>();

    [SerializeField]
    private GameState gameState;
    [HideInInspector]
    public TG_CanvasUIManager canvasUIManager;

    public GameState GetGameState()
    {
        return this.gameState;
    }

    public override void Awake()
    {
        // The cover goes on unconditionally, but init and base.Awake only run when TG_Static
        // reports it is initialized; otherwise the scene stays black.
        blackScreenImage.SetActive(true);
        if (TG_Static.CheckInitialized())
        {
            base.Awake();
            StartCoroutine(DoGameInit());
        }
    }

    void OnDestroy()
    {
        TG_Static.ResetDefaultScene();
    }

    /// <summary>
    /// Order matters: static data, then day selection, flowcharts, localization and voice audio,
    /// then each manager's Init one frame apart, then the cross-manager setup that relies on every
    /// Init, then GameStart, and only then the reveal.
    /// </summary>
    IEnumerator DoGameInit()
    {
        // An existing stateData is kept; static state is created only when absent.
        if (TG_Static.stateData == null)
        {
            saveLoadInGameManager.StaticDataInit();
        }

        // With no current day set, content and day fall back to the inspector defaults.
        if (TG_Static.CurrentDay == null)
        {
            if (defaultGameContentData != null)
            {
                TG_Static.SetGameContentData(defaultGameContentData);
            }

            if (defaultDayData != null)
            {
                TG_Static.SetScriptableDailyData(defaultDayData);
            }
            else
            {
                // Precondition: the current content data must hold at least one daily entry, or
                // indexing [0] throws.
                TG_Static.SetScriptableDailyData(TG_Static.currentContentData.scriptableDailyDatas[0]);
            }
        }

        TG_ScriptableDailyData currentDay = TG_Static.CurrentDay;
        // The local currentDay is captured before any after-credits switch, so flowcharts and
        // localization use this day even if TG_Static.CurrentDay changes below.
        saveLoadInGameManager.EnableDayFlowcharts(currentDay.flowchartName, currentDay.requiredFlowchartNames);
        yield return null;

        inGameLocalizationManager.InitLocalization(currentDay);
        yield return null;

        if (voAudioLoader)
        {
            string dayPostFixKey = "";
            // An ending flag of 1 replaces the current day with the after-credits data; later
            // reads of TG_Static.CurrentDay, such as the background spawn flags at the end, see
            // that data.
            if (TG_Static.showEnding == 1)
            {
                dayPostFixKey = "AfterCredits";
                TG_Static.SetScriptableDailyData(TG_Static.currentContentData.scriptableDailyDataAfterCredits);
            }
            else
            {
                // Keys are zero-based while the label is one-based, e.g. ingameDayKey 0 gives
                // "Day1" and 2 gives "Day3".
                dayPostFixKey = "Day" + (TG_Static.CurrentDay.ingameDayKey + 1);
            }
            // Waits for the voice clips to finish loading before any manager initializes.
            yield return StartCoroutine(voAudioLoader.LoadAudio(dayPostFixKey));
        }
        HideUICurrentDay = TG_Static.showEnding == 1;

        cameraManager.Init();
        yield return null;

        chatLogManager.Init();
        yield return null;

        drinkManager.Init();
        yield return null;

        smartPhoneManager.Init();
        yield return null;

        latteArtManager.Init();
        yield return null;

        dialogueManager.Init();
        yield return null;

        achievementInGameManager?.InitAchievement();

        // These steps run after every manager's Init, so each can rely on the others being set up.
        cameraManager.CalculateBrewOffsetCamera();
        InitPhoneStateList();

        newspaperManager.Initialize();
        chatLogManager.InitStart();
        smartPhoneManager.InitUIPosition();
        drinkManager.InitPositionBrewingCanvas();
        canvasUIManager = TG_CanvasUIManager.Instance;

        yield return null;

        // Waits for the save/load manager's game start to complete before the cover fades.
        yield return saveLoadInGameManager.GameStart();

        CanvasGroup blackScreenCanvasGroup = blackScreenImage.GetComponent<CanvasGroup>();
        // A CanvasGroup is added when missing so the fade below has an alpha to tween.
        if (blackScreenCanvasGroup == null)
            blackScreenCanvasGroup = blackScreenImage.AddComponent<CanvasGroup>();

        // Fades over 0.3 s, then deactivates the cover and restores alpha to 1 so the next
        // activation is fully opaque again.
        yield return blackScreenCanvasGroup.DOFade(0, 0.3f).WaitForCompletion();
        blackScreenImage.SetActive(false);
        blackScreenCanvasGroup.alpha = 1;

        TG_ScriptableDailyData currentDayData = TG_Static.CurrentDay;
        // Background spawning starts last, once the scene is visible.
        backgroundAnimationManager.Init(currentDayData.spawnWalkingPeople, currentDayData.spawnCar);
    }

    public void Update()
    {
        // Before the first ChangeGameState the handler may be null and nothing runs; the handler's
        // bool result is ignored.
        if (updateFunction != null)
        {
            updateFunction(Time.deltaTime);
        }
    }

    /// <summary>
    /// Idle handler used by every state that needs no per-frame work.
    /// </summary>
    private bool UpdateDefault(float elapsedTime)
    {
        return true;
    }

    /// <summary>
    /// Entering QUITGAME first restores time scale and stops shuffled music. The next day key is
    /// unlocked (key 2 unlocks 3), then the flow goes to the next day, the ending or the
    /// to-be-continued screen, and the profile is saved in every case.
    /// </summary>
    public void SetEndOfDayFlowChart()
    {
        ChangeGameState(GameState.QUITGAME);

        TG_ScriptableDailyData scriptableDailyData = TG_Static.CurrentDay;

        // Keys above 100 additionally pass the dialogue manager's affection bound key to
        // TG_Static.CTTLevelControl.
        if (scriptableDailyData.ingameDayKey > 100)
        {
            TG_Static.CTTLevelControl(scriptableDailyData.ingameDayKey, dialogueManager.affectionCalculationBoundKey);
        }
        
        int unlockDayResult = scriptableDailyData.ingameDayKey + 1;

        TG_Static.profileData.UnlockDay(unlockDayResult, true);
        // No next day means the run stops here: a day marked last goes to the ending scene, any
        // other goes to the to-be-continued screen.
        if (scriptableDailyData.nextDay == null)
        {
            if (scriptableDailyData.isLastDay)
            {
                ShowEndGame();
            }
            else
            {
                ShowToBeContinued();
            }
        }
        else
        {
            saveLoadInGameManager.NextDay();
            ResetFadingCamera();
        }
        
        TG_SaveLoadManager.SaveProfileData();
    }

    /// <summary>
    /// The entry action runs before updateFunction is replaced, which lets MenuInGameState and
    /// OpenChatLogGameState save the handler that was active before this call.
    /// </summary>
    public void ChangeGameState(GameState state)
    {
        gameState = state;
        switch (state)
        {
            case GameState.LOAD_GAME_STATE:
                LoadInGameState();
                updateFunction = UpdateDefault;
                break;
            case GameState.DIALOGUE_INGAME:
                InGameState();
                updateFunction = UpdateDefault;
                break;
            case GameState.MENU_IN_GAME:
                MenuInGameState();
                updateFunction = UpdateDefault;
                break;
            case GameState.RESUME_GAME:
                ResumeGameState();
                updateFunction = UpdateDefault;
                break;
            case GameState.SMART_PHONE:
                SmartPhoneState();
                // Every phone sub-state routes per-frame input to the smartphone manager.
                updateFunction = smartPhoneManager.UpdateFunction;
                break;
            case GameState.SMART_PHONE_HOME:
                SmartPhoneStateHome();
                updateFunction = smartPhoneManager.UpdateFunction;
                break;
            case GameState.SMART_PHONE_MUSIC:
                SmartPhoneMusicState();
                updateFunction = smartPhoneManager.UpdateFunction;
                break;
            case GameState.SMART_PHONE_NEWS:
                SmartPhoneNewsState();
                updateFunction = smartPhoneManager.UpdateFunction;
                break;
            case GameState.SMART_PHONE_NEWS_DETAIL:
                SmartPhoneNewsDetailState();
                updateFunction = smartPhoneManager.UpdateFunction;
                break;
            case GameState.SMART_PHONE_SOCMED:
                SmartPhoneSocmedState();
                updateFunction = smartPhoneManager.UpdateFunction;
                break;
            case GameState.SMART_PHONE_SOCMED_ACCOUNT:
                SmartPhoneSocmedStateAccount();
                updateFunction = smartPhoneManager.UpdateFunction;
                break;
            case GameState.SMART_PHONE_RECIPES:
                SmartPhoneRecipesState();
                updateFunction = smartPhoneManager.UpdateFunction;
                break;
            case GameState.CLOSE_SMART_PHONE:
                CloseSmartPhone();
                updateFunction = UpdateDefault;
                break;
            case GameState.CLOSE_SAVE_LOAD_IN_GAME:
                CloseSaveLoadInGameState();
                updateFunction = UpdateDefault;
                break;
            case GameState.BREW_MODE:
                BrewModeState();
                updateFunction = UpdateDefault;
                break;
            case GameState.SERVE_OPTIONS_BREW_MODE:
                ServeOptionsBrewModeState();
                updateFunction = UpdateDefault;
                break;
            case GameState.INVENTORY:
                OpenInventoryState();
                // Falls back to the idle handler when no inventory manager is assigned.
                if (inventoryManager)
                {
                    updateFunction = inventoryManager.UpdateFunction;
                }
                else
                {
                    updateFunction = UpdateDefault;
                }
                break;
            case GameState.FINISH_BREW_MODE:
                FinishBrewModeState();
                updateFunction = UpdateDefault;
                break;
            case GameState.OPEN_CHAT_LOG:
                OpenChatLogGameState();
                updateFunction = chatLogManager.UpdateDefaultChatLog;
                break;
            case GameState.CLOSE_CHAT_LOG:
                CloseChatLogGameState();
                updateFunction = UpdateDefault;
                break;
            case GameState.OPTIONS_INGAME:
                OptionsGameState();
                updateFunction = UpdateDefault;
                break;
            case GameState.CLOSE_OPTIONS_INGAME:
                CloseOptionsGameState();
                updateFunction = UpdateDefault;
                break;
            case GameState.QUITGAME:
                QuitGameState();
                updateFunction = UpdateDefault;
                break;
            case GameState.LATTEART:
                // The latte art state in TG_GameStateManager is set at end of frame by the
                // coroutine, but its per-frame handler takes over immediately.
                StartCoroutine(LatteArtGameState());
                updateFunction = latteArtManager.UpdateLatteArtFunction;
                break;
            case GameState.TWINNING:
                // The only case that leaves updateFunction as it was.
                TwinningState();
                break;
            default:
                updateFunction = UpdateDefault;
                break;
        }
    }

    private void TwinningState()
    {
        TG_GameStateManager.Instance.ChangeGameState(TG_GameStateManager.State.TWEENING);
    }

    /// <summary>
    /// Shared save slot for the per-frame handler: the pause menu and chat log write it on open,
    /// and the resume and previous-state paths restore it.
    /// </summary>
    public System.Func<float, bool> lastUpdateFunction;

    /// <summary>
    /// Clears UI selection, remembers the current fine state for resume, and freezes scaled time
    /// with timeScale 0; the chat log button is disabled while paused.
    /// </summary>
    private void MenuInGameState(bool savePreviousState = true)
    {
        EventSystem.current.SetSelectedGameObject(null);
        optionsUIManager.lastActiveState = TG_GameStateManager.Instance.currentState;
        lastUpdateFunction = updateFunction;
        TG_GameStateManager.Instance.ChangeGameState(TG_GameStateManager.State.MENU_IN_GAME);
        isOpeningMenu = true;
        Time.timeScale = 0;
        chatLogManager.chatLogButton.interactable = false;
    }

    /// <summary>
    /// Time scale and chat log button come back at once, but the previous state is restored only
    /// after a short real-time delay.
    /// </summary>
    private void ResumeGameState()
    {
        isOpeningMenu = false;
        Time.timeScale = 1f;
        chatLogManager.chatLogButton.interactable = true;
        StartCoroutine(WaitThenChangeResumeGameState());

    }

    /// <summary>
    /// For 0.1 s of real time the pause overlay stays up and the state is held at TWEENING.
    /// WaitForSecondsRealtime is used because time scale may just have been zero. Then the saved
    /// state and handler return, brewing gets an ingredient selected, input is reset, and the phone
    /// is resumed if needed.
    /// </summary>
    IEnumerator WaitThenChangeResumeGameState()
    {
        optionsUIManager.pauseOverlayPanel.SetActive(true);
        // Assigned directly rather than through ChangeGameState.
        TG_GameStateManager.Instance.currentState = TG_GameStateManager.State.TWEENING;

        yield return new WaitForSecondsRealtime(0.1f);

        TG_GameStateManager.Instance.ChangeGameState(optionsUIManager.lastActiveState);
        updateFunction = lastUpdateFunction;
        if (TG_GameStateManager.Instance.currentState == TG_GameStateManager.State.BREWING)
        {
            drinkManager.SelectAnyInteractableIngredient();
        }
        TG_ControllerInputManager.Instance.ResetInputModule();
        optionsUIManager.pauseOverlayPanel.SetActive(false);
        CheckReturnToPhoneState();
    }

    /// <summary>
    /// Same as InGameState except the fine state becomes TWEENING instead of IN_DIALOGUE.
    /// </summary>
    private void LoadInGameState()
    {
        isOpeningMenu = false;
        Time.timeScale = 1f;
        chatLogManager.chatLogButton.interactable = true;
        TG_GameStateManager.Instance.ChangeGameState(TG_GameStateManager.State.TWEENING);
    }

    private void InGameState()
    {
        isOpeningMenu = false;
        Time.timeScale = 1f;
        chatLogManager.chatLogButton.interactable = true;
        TG_GameStateManager.Instance.ChangeGameState(TG_GameStateManager.State.IN_DIALOGUE);
    }

    /// <summary>
    /// Time scale is forced to 1 so real-time waits and tweens on the exit screens run normally.
    /// </summary>
    private void QuitGameState()
    {
        isOpeningMenu = true;
        Time.timeScale = 1f;
        StopShuffledMusicPlayer();
    }

    private void OptionsGameState()
    {
        TG_GameStateManager.Instance.ChangeGameState(TG_GameStateManager.State.OPTION_IN_GAME);
    }

    private void CloseOptionsGameState()
    {
        // Closing options sets the fine state back to MENU_IN_GAME at end of frame, by direct
        // assignment.
        StartCoroutine(ChangeToInGameMenuState());
    }

    /// <summary>
    /// Hides the in-game brew buttons and shows the brewing canvas; an ingredient is selected only
    /// after the fine state is BREWING.
    /// </summary>
    private void BrewModeState()
    {
        canvasUIManager.SetActiveIngameButtonBrewMode(false);
        drinkManager.SetactiveCanvasBrew(true);
        TG_GameStateManager.Instance.ChangeGameState(TG_GameStateManager.State.BREWING);
        drinkManager.SelectAnyInteractableIngredient();
    }

    private void ServeOptionsBrewModeState()
    {
        TG_GameStateManager.Instance.ChangeGameState(TG_GameStateManager.State.VIEWING_GLASS);
        // Only joystick users get the serve button pre-selected; other input leaves selection as
        // is.
        if (TG_ControllerInputManager.Instance.CurrentTypeControllerState == TG_ControllerInputManager.ControllerType.JOYSTICK)
        {
            drinkManager.SelectServeGlassButton();
        }
    }

    /// <summary>
    /// Leaves the fine state untouched; it re-shows the in-game buttons, stops running flowchart
    /// blocks and clears the brewing flag.
    /// </summary>
    private void FinishBrewModeState()
    {
        canvasUIManager.SetActiveIngameButtonBrewMode(true);
        saveLoadInGameManager.StopAllRunningBlocks();
        saveLoadInGameManager.isBrewingDrink = false;
    }

    /// <summary>
    /// Both the phone open state and the home state map to PHONE_HOME.
    /// </summary>
    private void SmartPhoneState()
    {
        TG_GameStateManager.Instance.ChangeGameState(TG_GameStateManager.State.PHONE_HOME);
    }

    private void SmartPhoneStateHome()
    {
        TG_GameStateManager.Instance.ChangeGameState(TG_GameStateManager.State.PHONE_HOME);
    }

    private void SmartPhoneSocmedState()
    {
        TG_GameStateManager.Instance.ChangeGameState(TG_GameStateManager.State.PHONE_SOCMED);
    }

    private void SmartPhoneSocmedStateAccount()
    {
        TG_GameStateManager.Instance.ChangeGameState(TG_GameStateManager.State.PHONE_SOCMED_ACCOUNT);
    }

    private void SmartPhoneRecipesState()
    {
        TG_GameStateManager.Instance.ChangeGameState(TG_GameStateManager.State.PHONE_DRINK);
    }

    private void SmartPhoneNewsState()
    {
        TG_GameStateManager.Instance.ChangeGameState(TG_GameStateManager.State.PHONE_NEWSPAPER);
    }

    /// <summary>
    /// The detail view shares PHONE_NEWSPAPER with the news list.
    /// </summary>
    private void SmartPhoneNewsDetailState()
    {
        TG_GameStateManager.Instance.ChangeGameState(TG_GameStateManager.State.PHONE_NEWSPAPER);
    }

    private void SmartPhoneMusicState()
    {
        TG_GameStateManager.Instance.ChangeGameState(TG_GameStateManager.State.PHONE_MUSIC_NOW_PLAYING);
    }

    private void CloseSmartPhone()
    {
        // Returns to the state the phone manager recorded, after the end of the current frame.
        StartCoroutine(ChangeToPreviousState(smartPhoneManager.lastActiveState));
    }

    private void CloseSaveLoadInGameState()
    {
        TG_GameStateManager.Instance.ChangeGameState(TG_GameStateManager.State.MENU_IN_GAME);
    }

    private void OpenInventoryState()
    {
        EventSystem.current.SetSelectedGameObject(null);
        TG_GameStateManager.Instance.ChangeGameState(TG_GameStateManager.State.INVENTORY);
    }

    /// <summary>
    /// The previous fine state is recorded only when it is not TWEENING, so closing the log never
    /// returns into a transition; otherwise the older recorded state is kept.
    /// </summary>
    private void OpenChatLogGameState()
    {
        EventSystem.current.SetSelectedGameObject(null);
        isOpeningMenu = true;
        lastUpdateFunction = updateFunction;
        if (TG_GameStateManager.Instance.currentState != TG_GameStateManager.State.TWEENING)
        {
            chatLogManager.lastActiveState = TG_GameStateManager.Instance.currentState;
        }
        TG_GameStateManager.Instance.ChangeGameState(TG_GameStateManager.State.CHAT_LOG);
    }

    private void CloseChatLogGameState()
    {
        isOpeningMenu = false;
        StartCoroutine(ChangeToPreviousState(chatLogManager.lastActiveState));
    }

    IEnumerator ChangeToInGameMenuState()
    {
        yield return new WaitForEndOfFrame();
        TG_GameStateManager.Instance.currentState = TG_GameStateManager.State.MENU_IN_GAME;
    }

    /// <summary>
    /// After an end-of-frame wait, restores the given state, re-selects an ingredient if brewing,
    /// resumes the phone if needed, and restores lastUpdateFunction, whichever opener last saved
    /// it.
    /// </summary>
    private IEnumerator ChangeToPreviousState(TG_GameStateManager.State state)
    {
        yield return new WaitForEndOfFrame();
        TG_GameStateManager.Instance.ChangeGameState(state);
        if (TG_GameStateManager.Instance.currentState == TG_GameStateManager.State.BREWING)
        {
            drinkManager.SelectAnyInteractableIngredient();
        }
        CheckReturnToPhoneState();
        updateFunction = lastUpdateFunction;
    }

    private void CheckReturnToPhoneState()
    {
        TG_GameStateManager.State currentState = TG_GameStateManager.Instance.currentState;
        // If the phone object is inactive, CloseSmartPhone schedules another end-of-frame return
        // to the phone's own last state; otherwise the phone UI resumes.
        if (phoneStateList.Contains(currentState))
        {
            if (!smartPhoneManager.gameObject.activeSelf)
            {
                CloseSmartPhone();
            }
            else
            {
                smartPhoneManager.HandleResumeToSmartPhone();
            }
        }
    }

    private void InitPhoneStateList()
    {
        // Rebuilt from scratch on each call, so repeated init never duplicates entries.
        phoneStateList = new List<TG_GameStateManager.State>();
        phoneStateList.Add(TG_GameStateManager.State.PHONE_DRINK);
        phoneStateList.Add(TG_GameStateManager.State.PHONE_HOME);
        phoneStateList.Add(TG_GameStateManager.State.PHONE_MUSIC);
        phoneStateList.Add(TG_GameStateManager.State.PHONE_NEWSPAPER);
        phoneStateList.Add(TG_GameStateManager.State.PHONE_SOCMED);
        phoneStateList.Add(TG_GameStateManager.State.PHONE_SOCMED_ACCOUNT);
    }

    IEnumerator LatteArtGameState()
    {
        // Selection is cleared at once and the fine state changes only after the frame ends.
        EventSystem.current.SetSelectedGameObject(null);
        yield return new WaitForEndOfFrame();
        TG_GameStateManager.Instance.ChangeGameState(TG_GameStateManager.State.LATTE_ART);
    }

    public void ResetMusicPlayer()
    {
        // Stops the BGM outright, unlike the pause and resume methods below, which go through the
        // phone's music panel.
        TG_GenericSingelton<TG_AudioManager>.Instance.StopCurrentBGM();
    }

    public void StopMusicPlayer()
    {
        AudioSource currentBGM = TG_GenericSingelton<TG_AudioManager>.Instance.currentBGMAudioSource;

        // Pauses only when a BGM source exists and is playing; ResumeMusicPlayer is the mirror
        // case and resumes only a source that is stopped.
        if (currentBGM && currentBGM.isPlaying)
        {
            smartPhoneManager.musicScreenPanel.PauseCurrentSong();
        }
    }

    public void ResumeMusicPlayer()
    {
        AudioSource currentBGM = TG_GenericSingelton<TG_AudioManager>.Instance.currentBGMAudioSource;

        if (currentBGM && !currentBGM.isPlaying)
        {
            smartPhoneManager.musicScreenPanel.ResumeCurrentSong();
        }
    }

    /// <summary>
    /// Handle for the pending shuffle timer; StopShuffledMusicPlayer uses it to cancel.
    /// </summary>
    Coroutine playShuffledMusic;

    public void PlayShuffledMusicPlayer(float waitTime = -1)
    {
        // GetType equality means only an exact TG_MusicApp panel qualifies, not a subclass.
        if(smartPhoneManager.musicScreenPanel.GetType()==typeof(TG_MusicApp))
        {
            // Any pending timer is cancelled first, so there is at most one, and BGM looping is
            // turned off while shuffle drives track changes.
            StopShuffledMusicPlayer();
            saveLoadInGameManager.isLoopingBgm = false;
            playShuffledMusic = StartCoroutine(DoPlayShuffleMusicPlayer(waitTime));
        }
    }

    public void StopShuffledMusicPlayer()
    {
        // Looping is re-enabled only when a timer handle was held.
        if (playShuffledMusic != null)
        {
            StopCoroutine(playShuffledMusic);
            playShuffledMusic = null;
            saveLoadInGameManager.isLoopingBgm = true;
        }
    }

    /// <summary>
    /// With no wait given it waits twice the current clip's length (a 90 s clip gives 180 s), or 0
    /// s with no BGM source. A positive wait is shortened by 0.6 s (5 s gives 4.4 s). It then
    /// advances the music panel one track, using real time so pausing does not delay it.
    /// </summary>
    IEnumerator DoPlayShuffleMusicPlayer(float waitTime)
    {
        AudioSource currentBGM = TG_GenericSingelton<TG_AudioManager>.Instance.currentBGMAudioSource;
        if (waitTime <= 0)
        {
            float songClipTime = 0;
            if (currentBGM)
            {
                // Precondition: when a BGM source exists its clip must be set, or reading length
                // throws.
                songClipTime = currentBGM.clip.length * 2f;
            }
            yield return new WaitForSecondsRealtime(songClipTime);
        }
        else
        {
            yield return new WaitForSecondsRealtime(waitTime - 0.6f);
        }
        smartPhoneManager.musicScreenPanel.NextButtonClick();
        
    }

    /// <summary>
    /// Clears any screen fade, holds the fine state at TWEENING, and shows the to-be-continued
    /// screen with its button focused for controllers; the button leads to ShowCredits.
    /// </summary>
    public void ShowToBeContinued()
    {
        ResetFadingCamera();
        TG_GameStateManager.Instance.currentState = TG_GameStateManager.State.TWEENING;
        ToBeContinuedScreen.SetActive(true);
        ToBeContinuedText.SetActive(true);
        ToBeContinuedButton.onClick.AddListener(() => { ShowCredits(); });
        EventSystem.current.SetSelectedGameObject(ToBeContinuedButton.gameObject);
        ChangeGameState(GameState.QUITGAME);
    }

    public void ShowEndGame()
    {
        ResetFadingCamera();
        // DoGameInit reads this flag on the next init to load after-credits day data and set
        // HideUICurrentDay.
        TG_Static.showEnding = 1;
        ChangeGameState(GameState.QUITGAME);
        TG_ChangeScreen.Instance.ChangeScreen(TG_Static.SCENE_ENDING_SCENE);
    }

    public void ShownewGamePlusNotifAndBackToMainMenu()
    {
        ChangeGameState(GameState.QUITGAME);
        if(_notificationManager)
        {
            StartCoroutine(_notificationManager?.DoShowEndingNotifAndBackTomainMenu());
        }
        else
        {
            BackToMainMenu();
        }
    }

    /// <summary>
    /// Acts only in QUITGAME, so it does nothing from any other state; the scene change uses zero
    /// fade times.
    /// </summary>
    public void BackToMainMenu()
    {
        if (gameState == GameState.QUITGAME)
        {
            ResetFadingCamera();
            TG_Static.fromSplashScreen = false;
            TG_ChangeScreen.Instance.ChangeScreen(TG_Static.SCENE_MAIN_MENU, fadeInTime: 0, fadeOutTime: 0);
        }
    }

    /// <summary>
    /// Hides the to-be-continued text and moves on to the thank-you flow.
    /// </summary>
    public void ShowCredits()
    {
        ChangeGameState(GameState.QUITGAME);
        ToBeContinuedText.SetActive(false);
        ShowThankYou();
    }

    /// <summary>
    /// Both panels are hidden first and at most one is shown. With an expo build manager, desktop
    /// shows the QR code and desktop panel, with the wishlist button enabled unless in Expo mode;
    /// other platforms show the other panel. Without one, a current day value of 0 or less goes
    /// straight to the main menu and skips the thank-you screen.
    /// </summary>
    public void ShowThankYou()
    {
        thankYouButton.onClick.AddListener(BackToMainMenu);
        thankYouButton.OnSelect(null);
        thankYouButton.Select();
        dekstopThanksPanel.SetActive(false);
        anotherThanksPanel.SetActive(false);
        
        // ExpoBuild logic handler first
        if (TG_ExpoBuildManager.Instance)
        {
            if(TG_Static.currentPlatform == TG_Static.Platform.DEKSTOP)
            {
                SetQRCodeImage();
                dekstopThanksPanel.SetActive(true);
                if (TG_ExpoBuildManager.Instance.BuildModeType != TG_ExpoBuildManager.BuildMode.Expo)
                {
                    wishListUsButton.onClick.AddListener(OpenSteamPage);
                    wishListUsButton.interactable = true;
                }
                else
                {
                    wishListUsButton.interactable = false;
                }
            }
            else
            {
                anotherThanksPanel.SetActive(true);
            }
        }
        else
        {
            if (TG_Static.CurrentDay.day <= 0)
            {
                BackToMainMenu();
                return;
            }
        }

        StartCoroutine(WaitThenShowThankyou());
    }

    IEnumerator WaitThenShowThankyou()
    {
        // Waits one real-time second before showing the screen, then re-enters QUITGAME so the
        // thank-you button's BackToMainMenu call is accepted.
        yield return new WaitForSecondsRealtime(1f);

        thankYouScreen.SetActive(true);
        ChangeGameState(GameState.QUITGAME);
    }

    /// <summary>
    /// Returns an empty string on any non-desktop platform.
    /// </summary>
    string GetURLStorePage()
    {
        string destinationURL = "";
        if (TG_Static.currentPlatform == TG_Static.Platform.DEKSTOP)
        {
            switch (TG_PlatformManager.Instance.pcPlatform)
            {
                case TG_Static.PCPlatform.STEAM:
                    {
                        destinationURL = URL_STEAM_COFFEE_TALK;
                        break;
                    }
                case TG_Static.PCPlatform.GOG:
                    {
                        destinationURL = URL_GOG_COFFEE_TALK;
                        break;
                    }
                default:
                    destinationURL = URL_COFFEE_TALK;
                    break;
            }
        }
        return destinationURL;
    }

    void SetQRCodeImage()
    {
        // Does nothing when no QR image is assigned; on non-desktop platforms the image is hidden.
        if (qrCodeImage)
        {
            if (TG_Static.currentPlatform == TG_Static.Platform.DEKSTOP)
            {
                switch (TG_PlatformManager.Instance.pcPlatform)
                {
                    case TG_Static.PCPlatform.STEAM:
                        {
                            qrCodeImage.sprite = STEAM_QRCodeSprite;
                            break;
                        }
                    case TG_Static.PCPlatform.GOG:
                        {
                            qrCodeImage.sprite = GOG_QRCodeSprite;
                            break;
                        }
                    default:
                        qrCodeImage.sprite = DEFAULT_QRCodeSprite;
                        break;
                }
                qrCodeImage.gameObject.SetActive(true);
            }
            else
            {
                qrCodeImage.gameObject.SetActive(false);
            }
        }
    }

    public void OpenSteamPage()
    {
        // Opens whichever store page GetURLStorePage chooses for the current PC storefront.
        Application.OpenURL(GetURLStorePage());
    }

    public void ResetFadingCamera()
    {
        CameraManager cameraManager = FungusManager.Instance.CameraManager;
        // Swaps Fungus's fade texture for an opaque black 32x32 one, then fades it to alpha 0 over
        // 0.9 s, clearing any screen fade left by a flowchart.
        cameraManager.ScreenFadeTexture = Fungus.CameraManager.CreateColorTexture(new Color(0f, 0f, 0f, 1f), 32, 32);
        cameraManager.Fade(0f, 0.9f);
    }
}
