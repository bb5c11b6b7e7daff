/*
 * Runs the endless brewing minigame as a state machine over GameState values and drives the drink,
 * phone, dialog, camera, latte-art and UI managers it holds. Awake starts DoGameInit, which sets
 * up those managers, applies weather from the last reached day, wires the UI buttons and ends in
 * mode select. ChangeInGameState records the previous state, and for each state it swaps the
 * per-frame updateFunction, sets Time.timeScale and sets the global TG_GameStateManager state. In
 * challenge mode LateUpdate counts gameCounterTimer down. Correct orders add time and raise the
 * drink generation level, and at zero the closing dialogue leads to the result panel.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class TG_EndlessModeManager : TG_BaseUpdateManager<TG_EndlessModeManager>
{
    public enum GameMode
    {
        FREEBREW,
        CHALLENGEMODE
    }

    /// <summary>
    /// Filled by InitPhoneStateList and read by CheckReturnToPhoneState to tell whether the
    /// restored global state is a phone screen.
    /// </summary>
    List<TG_GameStateManager.State> phoneStateList = new List<TG_GameStateManager.State>();

    public TG_EndlessModeDrinkManager drinkManager;
    public TG_OptionsUIManager optionsUIManager;
    public TG_SmartPhoneManager smartPhoneManager;
    public TG_EndlessModeUIManager endlessModeUIManager;
    public TG_EndlessModeDialogManager endlessModeDialogManager;
    public TG_CameraManager cameraManager;
    public TG_RainParticleManager rainParticleManager;
    public LatteArtManager latteArtManager;
    public TG_CharacterSelectManager characterSelectManager;
    public TG_BackgroundAnimationManager backgroundAnimationManager;

    /// <summary>
    /// While true, ChangeInGameState leaves previousState alone, so the state that was active
    /// before a pause survives the menu sub-states. MenuInGameEndlessState and QUITGAME set it;
    /// both resume states clear it.
    /// </summary>
    public bool isOpeningMenu;
    public GameObject blackScreenImage;

    public GameMode gameMode;

    [SerializeField]
    private int endlessModeLevel;

    /// <summary>
    /// Current generation level, kept within 0 to count - 1, where count is the number of
    /// GenerateMode names. It is passed on to drinkManager.SetGenerateModeLevel.
    /// </summary>
    private int endlessModeLevelCounter;

    [SerializeField]
    private int levelUpGap = 6;
    [SerializeField]
    private int bonusLevelUptime = 3;
    private float BASE_BONUS_TIME = 12;

    private float gameCounterTimer;
    [SerializeField]
    private float defautGameTimer = 90;
    /// <summary>
    /// Denominator of the countdown bar. AddTime raises it whenever added time would push the
    /// remaining time above it, so the bar ratio never exceeds 1.
    /// </summary>
    private float currentMaxTimer;

    private int correctOrder;

    private int wrongOrder;

    /// <summary>
    /// While true, a timer at zero does not end the run in EndlessModeIngameUpdate; the countdown
    /// simply stays at zero.
    /// </summary>
    public bool lastChanceServe;

    [SerializeField]
    private GameState currentState;
    [SerializeField]
    private GameState previousState;

    /// <summary>
    /// Handle of the running TimeUp coroutine. While it is non-null, the ending-dialogue state will
    /// not start a second one; CoroutineCleanup clears it when a mode is set up.
    /// </summary>
    private Coroutine resultCoroutine;

    private const int UNLOCK_CHALLENGE_THRESOLD = 7;

    public override void Awake()
    {
        // Nothing runs unless TG_Static reports it is initialized; in that case base.Awake and the
        // init coroutine are both skipped.
        if (TG_Static.CheckInitialized())
        {
            base.Awake();

            StartCoroutine(DoGameInit());
        }
    }

    private IEnumerator DoGameInit()
    {
        // Puts the global state into TWEENING for the whole setup, while the black screen still
        // covers the scene.
        ChangeInGameState(GameState.TWINNING);
        yield return null;
        InitLocalization();
        drinkManager.Init();
        smartPhoneManager.Init();
        yield return null;
        endlessModeDialogManager.Init();
        cameraManager.Init();
        latteArtManager.Init();

        var key = TG_Static.currentContentData.key;
        var dataChapter = TG_Static.profileData.GetSpecificChapterData(key);
        TG_ScriptableDailyData data;

        // The day index is MaxDayReached - 1, e.g. 3 gives GetScriptableDailyData(2). When no day
        // has been reached, the index is below zero and the first daily data of the content is
        // used.
        if (dataChapter.MaxDayReached - 1 < 0)
        {
            data = TG_Static.currentContentData.scriptableDailyDatas[0];
        }
        else
        {
            data = TG_Static.GetScriptableDailyData(
            dataChapter.MaxDayReached - 1);
        }

        // Rain is applied only when both the daily data and its weather data exist.
        if (data && data.weatherData)
        {
            rainParticleManager.ApplyRainData(
                data.weatherData);
        }

        InitPhoneStateList();

        InitEndlessModeUI();
        ResetGame();
        CheckUnlockModes();

        backgroundAnimationManager.Init(true, true);

        TG_MusicApp musicApp =
            smartPhoneManager.musicScreenPanel as TG_MusicApp;
        if (musicApp != null)
        {
            musicApp.PlayFirstMusicShufflePlaylist();
        }

        TG_PlatformManager.currentManager?.UpdateRichPresence();

        // Makes sure a CanvasGroup exists so the fade below has something to animate.
        var canvasGroup = blackScreenImage.GetComponent<CanvasGroup>();

        if(canvasGroup == null)
        {
            canvasGroup = blackScreenImage.AddComponent<CanvasGroup>();
        }

        yield return blackScreenImage.GetComponent<CanvasGroup>().DOFade(0, 0.3f).WaitForCompletion();
        // After the fade the object is deactivated and its alpha restored to 1, so the next time
        // it is activated it covers the screen again.
        blackScreenImage.SetActive(false);
        canvasGroup.alpha = 1;

        if (TG_GenericSingelton<TG_ControllerInputManager>.Instance.CurrentTypeControllerState
            == TG_ControllerInputManager.ControllerType.JOYSTICK)
        {
            yield return new WaitForSeconds(0.3f);
        }

        ChangeInGameState(GameState.ENDLESS_MODE_SELECTMODE);
    }

    /// <summary>
    /// Both modes are unlocked unconditionally, and navigation is set only after the unlocks.
    /// </summary>
    void CheckUnlockModes()
    {

        endlessModeUIManager.UnlockFreeBrewMode();
        endlessModeUIManager.UnlockChallengeMode();
        endlessModeUIManager.SetSelectModeNavigation();
    }

    void InitPhoneStateList()
    {
        // The list is rebuilt rather than appended to, so calling this again does not duplicate
        // entries.
        phoneStateList = new List<TG_GameStateManager.State>();
        phoneStateList.Add(TG_GameStateManager.State.PHONE_DRINK);
        phoneStateList.Add(TG_GameStateManager.State.PHONE_HOME);
        phoneStateList.Add(TG_GameStateManager.State.PHONE_MUSIC);
        phoneStateList.Add(TG_GameStateManager.State.PHONE_NEWSPAPER);
        phoneStateList.Add(TG_GameStateManager.State.PHONE_SOCMED);
        phoneStateList.Add(TG_GameStateManager.State.PHONE_SOCMED_ACCOUNT);
    }

    public void InitEndlessModeUI()
    {
        TG_GenericSingelton<TG_GameStateManager>.Instance.currentState
            = TG_GameStateManager.State.ENDLESS_START_MENU;

        smartPhoneManager.InitUIPosition();

        endlessModeUIManager.InitBackToSelectModeButton(
            () =>
            {
                ChangeInGameState(GameState.ENDLESS_MODE_SELECTMODE);
            }
        );

        // Continue resets timer, counters and level back to endlessModeLevel before starting a new
        // challenge run, so nothing from the finished run carries over.
        endlessModeUIManager.InitContinueNextLevelButton(
            () =>
            {
                ResetGame();
                SelectGameMode(GameMode.CHALLENGEMODE);
            }
        );

        endlessModeUIManager.InitBackToMainMenuButton(
            () =>
            {
                optionsUIManager.QuitGameButtonClick();
            }
        );

        endlessModeUIManager.InitChallengeModeButton(
            () =>
            {
                SelectGameMode(GameMode.CHALLENGEMODE);
            }
        );

        endlessModeUIManager.InitFreeBrewModeButton(
            () =>
            {
                SelectGameMode(GameMode.FREEBREW);
            }
        );

        // OpenEndRunOptions ignores presses while the global state is TWEENING.
        endlessModeUIManager.InitEndRunButton(OpenEndRunOptions);

        endlessModeUIManager.resultPanel.SetActive(false);
    }

    /// <summary>
    /// Runs the current updateFunction every frame. Separately, it runs the challenge countdown
    /// whenever counterActive is set, so the timer also keeps running while a phone or latte-art
    /// update function is active.
    /// </summary>
    public void LateUpdate()
    {
        if (updateFunction != null)
        {
            updateFunction(Time.deltaTime);
        }

        if(gameMode == GameMode.CHALLENGEMODE && counterActive)
        EndlessModeIngameUpdate(Time.deltaTime);
    }

    /// <summary>
    /// Restores the run to its starting point: full timer and bar, starting level, zero counts,
    /// hidden results, brewing canvas repositioned, requesting character cleared and camera at its
    /// start view.
    /// </summary>
    private void ResetGame()
    {
        gameCounterTimer = currentMaxTimer = defautGameTimer;
        endlessModeLevelCounter = endlessModeLevel;
        // The argument equals the counter here, and ChangeLevel clamps the counter itself into
        // range.
        ChangeLevel(endlessModeLevelCounter);
        correctOrder = 0;
        wrongOrder = 0;
        endlessModeUIManager.resultPanel.SetActive(false);
        UpdateOrderCounter();
        endlessModeUIManager.SetTimerText(gameCounterTimer, false);
        endlessModeUIManager.UpdateCountDownBar(1);
        drinkManager.InitPositionBrewingCanvas();
        drinkManager.requestDrinkManager.ClearCharacter();
        cameraManager.StaringPosView(0);
    }

    /// <summary>
    /// Resets the run and shows the mode panel. It forces FREEBREW and counterActive false so no
    /// countdown runs while a mode is being chosen.
    /// </summary>
    private void StartSelectModeEndlessMode()
    {
        TG_GenericSingelton<TG_GameStateManager>.Instance.ChangeGameState(
            TG_GameStateManager.State.ENDLESS_START_MENU);
        ResetGame();

        endlessModeUIManager.otptionsGameModePanel.SetActive(true);
        Debug.Log("set true!");

        if (TG_GenericSingelton<
            TG_ControllerInputManager>.Instance.CurrentTypeControllerState == TG_ControllerInputManager.ControllerType.JOYSTICK)
        {
            endlessModeUIManager.SelectFreeModeButton();
        }
        gameMode = GameMode.FREEBREW;
        counterActive = false;

        TG_PlatformManager.currentManager?.UpdateRichPresence();

    }

    /// <summary>
    /// Resets the run, plays the opening dialogue, and enters ENDLESS_MODE_INGAME only when the
    /// dialogue calls back.
    /// </summary>
    private void StartOpeningDialogueEndlessMode()
    {
        ResetGame();
        endlessModeDialogManager.ShowDialogueOpening(
            () =>
            {
                ChangeInGameState(GameState.ENDLESS_MODE_INGAME);
            }
        );
    }

    bool counterActive;

    /// <summary>
    /// In challenge mode only the countdown flag is turned on, and updateFunction keeps whatever
    /// the previous state set. Free brew switches to the no-op update and stops the countdown.
    /// </summary>
    private void InGameEndlessMode()
    {
       

        if (gameMode == GameMode.CHALLENGEMODE)
        {
            counterActive = true;
        }
        else 
        {
            updateFunction = UpdateDefault;
            counterActive = false;
        }

        Time.timeScale = 1;
    }

    /// <summary>
    /// Clears UI selection and sets the global state to TWEENING, which blocks OpenEndRunOptions.
    /// It removes the customer and the end-run button, closes the brew canvas with a camera move,
    /// waits 1.2 s, then plays the closing dialogue before going to the result state.
    /// </summary>
    private IEnumerator TimeUp()
    {
        EventSystem.current.SetSelectedGameObject(null);
        TG_GenericSingelton<TG_GameStateManager>.Instance.ChangeGameState(TG_GameStateManager.State.TWEENING);
        drinkManager.requestDrinkManager.ClearCharacter();
        endlessModeUIManager.HideEndrunButton();
        drinkManager.
            ToggleBrewCanvas(false, false, "", () =>
            {
                cameraManager.StaringPosView(1.2f);
            });
        yield return new WaitForSeconds(1.2f);
        endlessModeDialogManager.ShowDialogueClosing(
        () =>
        {
            ChangeInGameState(GameState.ENDLESS_MODE_END);
        }
            );
    }

    Coroutine selectGameModeCorutine;

    /// <summary>
    /// Stops any pending selection so only one mode switch runs at a time.
    /// </summary>
    private void SelectGameMode(GameMode gameMode)
    {
        if(selectGameModeCorutine != null)
        {
            StopCoroutine(selectGameModeCorutine);
            selectGameModeCorutine = null;
        }

        selectGameModeCorutine = StartCoroutine(DoSelectGameMode(gameMode));
    }

    IEnumerator DoSelectGameMode(GameMode gameMode)
    {
        // Per-level achievement data is reset before each run starts.
        TG_AchievementManager.ResetAchievementDataForOneLevel();

        EventSystem.current.SetSelectedGameObject(null);
        endlessModeUIManager.otptionsGameModePanel.SetActive(false);
        Debug.Log("set false!");

        // DoLoadingBlackPanel takes two callbacks: the first sets up the chosen mode, the second
        // enters play and sets the global state to BREWING.
        yield return StartCoroutine(endlessModeUIManager.DoLoadingBlackPanel(() =>
        {
            drinkManager.
                ToggleBrewCanvas(true, false, "MiddleRight",null);

            TG_GenericSingelton<TG_GameStateManager>.Instance.ChangeGameState(
            TG_GameStateManager.State.TWEENING);

            // The parameter shadows the field. The field must be set before the second callback
            // enters ENDLESS_MODE_INGAME, because InGameEndlessMode branches on it.
            this.gameMode = gameMode;
            if (gameMode == GameMode.CHALLENGEMODE)
            {
                SetUpChallengeMode();
            }
            else
            {
                SetUpFreeBrewMode();
            }

            endlessModeUIManager.ShowEndrunButton();
        }, () =>
        {
            ChangeInGameState(GameState.ENDLESS_MODE_INGAME);
            TG_GenericSingelton<TG_GameStateManager>.Instance.ChangeGameState(
        TG_GameStateManager.State.BREWING);
        }));
    }

    /// <summary>
    /// Stops a running TimeUp and clears the handle, so the ending-dialogue state can start a fresh
    /// one in the next run.
    /// </summary>
    void CoroutineCleanup()
    {
        if (resultCoroutine != null)
        {
            StopCoroutine(resultCoroutine);
            resultCoroutine = null;
        }
    }


    /// <summary>
    /// Free brew hides the status panel and shows a zero timer, since no countdown runs in this
    /// mode.
    /// </summary>
    private void SetUpFreeBrewMode()
    {
        CoroutineCleanup();
        endlessModeUIManager.inGameStatusPanel.HideObjects();
        endlessModeUIManager.SetTimerText(0, true);
        drinkManager.SetUpFreeBrewMode();

        TG_PlatformManager.currentManager?.SetRichPresence("");
    }

    private void SetUpChallengeMode()
    {
        CoroutineCleanup();
        endlessModeUIManager.inGameStatusPanel.ShowObjects();
        drinkManager.SetUpChallengeMode();

        TG_PlatformManager.currentManager?.SetRichPresence("");
    }

    void ShowResultPanel()
    {
        endlessModeUIManager.SetResult(correctOrder, wrongOrder);
    }

    /// <summary>
    /// Hides results, raises the level by one with clamping, and after the 0.6 s black-panel pause
    /// replays the opening dialogue.
    /// </summary>
    void ChangeToNextLevel()
    {
        endlessModeUIManager.resultPanel.SetActive(false);
        ChangeLevel(++endlessModeLevelCounter);
        StartCoroutine(DoChangeNextLevel());
    }

    /// <summary>
    /// The argument is only range-checked; the value actually applied is endlessModeLevelCounter,
    /// so callers put the level there first. With 5 GenerateMode names, a counter of 7 becomes 4
    /// and -1 becomes 0.
    /// </summary>
    void ChangeLevel(int level)
    {
        int count = System.Enum.GetNames(typeof(TG_EndlessModeDrinkManager.GenerateMode)).Length;
        if (level < 0)
        {
            endlessModeLevelCounter = 0;
        }
        else if (level >= count)
        {
            endlessModeLevelCounter = count - 1;
        }

        drinkManager.SetGenerateModeLevel(endlessModeLevelCounter);
    }

    IEnumerator DoChangeNextLevel()
    {
        endlessModeUIManager.blackPanel.SetActive(true);
        yield return new WaitForSeconds(0.6f);
        endlessModeUIManager.blackPanel.SetActive(false);
        ChangeInGameState(GameState.ENDLESS_MODE_OPENINGDIALOGUE);
    }

    /// <summary>
    /// Runs after correctOrder has been incremented. Bonus time is BASE_BONUS_TIME + (level + 1) *
    /// bonusLevelUptime, e.g. with the defaults 12 + 1 * 3 = 15 s at level 0, or 21 s at level 2. A
    /// level-up happens before the bonus, so the bonus already uses the new level.
    /// </summary>
    public void CheckLevelUp()
    {
        if (correctOrder % levelUpGap == 0)
        {
            ChangeLevel(++endlessModeLevelCounter);
        }

        var bonusTime = BASE_BONUS_TIME + ((endlessModeLevelCounter + 1) * bonusLevelUptime);
        AddTime(bonusTime);
    }

    /// <summary>
    /// With a max of 90 and 80 s left, adding 15 gives 95, so the max becomes 95 and the bar is
    /// shown full. With 40 s left it becomes 55, the max stays 90, and the next countdown frame
    /// redraws the bar.
    /// </summary>
    public void AddTime(float addTime)
    {
        var time = gameCounterTimer + addTime;
        if(time > currentMaxTimer)
        {
            currentMaxTimer = time;
            endlessModeUIManager.UpdateCountDownBar(1f);
        }
        gameCounterTimer += addTime;
        endlessModeUIManager.SetTimeAddedNotification(addTime);
    }

    /// <summary>
    /// Drops the remaining time to 1 s only when more than 2 s are left, so the normal countdown
    /// ends the run about a second later; at 2 s or less nothing changes.
    /// </summary>
    public void ForceTimeUp()
    {
        if(gameCounterTimer > 2)
        gameCounterTimer = 1;
    }

    /// <summary>
    /// Add correct status level.
    /// </summary>
    public void AddCorrectOrder()
    {
        // The count is incremented before it is displayed and before CheckLevelUp reads it. Rich
        // presence shows correct over total, e.g. 4 correct and 1 wrong gives "4/5".
        endlessModeUIManager.SetCorrectOrder(++correctOrder);
        TG_Static.profileData.AddGameStatisticProgress(TG_GameStatisticData.ConvertToKey(TG_GameStatisticType.SERVE_DRINK, "SurvivalCorrect"), 1);

        CheckLevelUp();
        TG_PlatformManager.currentManager?.SetRichPresence($"{correctOrder}/{correctOrder + wrongOrder}");
    }

    /// <summary>
    /// Add Wrong status level.
    /// </summary>
    public void AddWrongOrder()
    {
        // A wrong order changes neither the level nor the time.
        endlessModeUIManager.SetWrongOrderText(++wrongOrder);
        TG_PlatformManager.currentManager?.SetRichPresence($"{correctOrder}/{correctOrder+wrongOrder}");
    }

    public void UpdateOrderCounter()
    {
        endlessModeUIManager.SetCorrectOrder(correctOrder);
        endlessModeUIManager.SetWrongOrderText(wrongOrder);
    }

    public void OpenEndRunOptions()
    {
        if(TG_GenericSingelton<TG_GameStateManager>.Instance.currentState == TG_GameStateManager.State.TWEENING)
            return;

        // ENDRUN runs EndRunGameState, which stores the current global state for resume before the
        // line below switches it to ENDLESS_PAUSE_MENU.
        ChangeInGameState(GameState.ENDLESS_MODE_ENDRUN);

        TG_GenericSingelton<TG_GameStateManager>.Instance.ChangeGameState(TG_GameStateManager.State.ENDLESS_PAUSE_MENU);
        endlessModeUIManager.InitEndRunPopUp(ConfirmEndRun , ResumeEndRun);
    }

    /// <summary>
    /// Going back to mode select resets the whole run through StartSelectModeEndlessMode.
    /// </summary>
    public void ConfirmEndRun()
    {
        endlessModeUIManager.inGameStatusPanel.HideObjects();
        drinkManager.ReenableCanvasEndless();
        smartPhoneManager.CloseSmartPhone(false);
        ChangeInGameState(GameState.ENDLESS_MODE_SELECTMODE);
    }

    public void ResumeEndRun()
    {
        // This state is not recorded as previousState, so resuming returns to the state that was
        // active before the end-run popup.
        ChangeInGameState(GameState.ENDLESS_MODE_RESUME_END_GAME);
    }

    bool UpdateDefault(float elapsedTime)
    {
        return true;
    }

    public bool EndlessModeIngameUpdate(float elapsedTime)
    {
        if (gameCounterTimer > 0)
        {
            // The value is clamped to 0 to currentMaxTimer, e.g. 0.5 s left with a 0.7 s frame
            // gives 0, and the next frame starts the ending.
            gameCounterTimer = Mathf.Clamp(gameCounterTimer - Time.deltaTime, 0, currentMaxTimer);
            endlessModeUIManager.SetTimerText(gameCounterTimer);
            
            endlessModeUIManager.UpdateCountDownBar(gameCounterTimer / currentMaxTimer);
        }
        else if (!lastChanceServe)
        {
            ChangeInGameState(GameState.ENDLESS_MODE_ENDINGDIALOGUE);
            return false;
        }
        return true;
    }

    public void ChangeInGameState(GameState gameState)
    {
        // previousState is updated for every state except the resume state, and not at all while
        // the menu is open.
        if (gameState != GameState.ENDLESS_MODE_RESUME_END_GAME)
        {
            if (!isOpeningMenu)
            {
                previousState = currentState;
            }
        }
        
        currentState = gameState;

        switch (gameState)
        {
            //End Game State
            case GameState.ENDLESS_MODE_ENDRUN:
                {
                    Time.timeScale = 1;
                    // EndRunGameState reads the global state, which OpenEndRunOptions overwrites
                    // only after this call returns.
                    EndRunGameState();
                    updateFunction = UpdateDefault;
                    break;
                }
            case GameState.ENDLESS_MODE_SELECTMODE:
                {
                    StartSelectModeEndlessMode();
                    Time.timeScale = 1;
                    updateFunction = UpdateDefault;
                    break;
                }
            case GameState.ENDLESS_MODE_OPENINGDIALOGUE:
                {
                    StartOpeningDialogueEndlessMode();
                    Time.timeScale = 1;
                    updateFunction = UpdateDefault;
                    break;
                }
            case GameState.ENDLESS_MODE_ENDINGDIALOGUE:
                {
                    Time.timeScale = 1;
                    // The countdown keeps calling this state every frame after time runs out, so
                    // this check keeps TimeUp from being restarted.
                    if (resultCoroutine == null)
                        resultCoroutine = StartCoroutine(TimeUp());
                    updateFunction = UpdateDefault;
                    break;
                }
            case GameState.ENDLESS_MODE_INGAME:
                {
                    InGameEndlessMode();
                    break;
                }
            case GameState.ENDLESS_MODE_END:
                {
                    ShowResultPanel();
                    Time.timeScale = 1;
                    updateFunction = UpdateDefault;
                    break;
                }
            case GameState.ENDLESS_MODE_MENU:
                {
                    updateFunction = UpdateDefault;
                    MenuInGameEndlessState();
                    break;
                }

            // Both resume states clear the menu flag and restore timing, then hand off to the
            // delayed restore coroutine.
            case GameState.RESUME_GAME:
                {
                    isOpeningMenu = false;
                    Time.timeScale = 1;
                    WaitThenChangeResumeGameState2();
                    break;
                }
            case GameState.ENDLESS_MODE_RESUME_END_GAME:
                {
                    isOpeningMenu = false;
                    Time.timeScale = 1;
                    WaitThenChangeResumeGameState2();
                    break;
                }
            case GameState.QUITGAME:
                {
                    // Setting the flag freezes previousState for any later transitions while
                    // quitting.
                    isOpeningMenu = true;
                    Time.timeScale = 1;
                    break;
                }
            case GameState.SMART_PHONE:
                {
                    SmartPhoneState();
                    updateFunction = smartPhoneManager.UpdateFunction;
                    break;
                }
            case GameState.SMART_PHONE_HOME:
                {
                    SmartPhoneStateHome();
                    updateFunction = smartPhoneManager.UpdateFunction;
                    break;
                }
            case GameState.SMART_PHONE_MUSIC:
                {
                    SmartPhoneMusicState();
                    updateFunction = smartPhoneManager.UpdateFunction;
                    break;
                }
            case GameState.SMART_PHONE_NEWS:
                {
                    SmartPhoneNewsState();
                    updateFunction = smartPhoneManager.UpdateFunction;
                    break;
                }
            case GameState.SMART_PHONE_SOCMED:
                {
                    SmartPhoneSocmedState();
                    updateFunction = smartPhoneManager.UpdateFunction;
                    break;
                }
            case GameState.SMART_PHONE_SOCMED_ACCOUNT:
                {
                    SmartPhoneSocmedStateAccount();
                    updateFunction = smartPhoneManager.UpdateFunction;
                    break;
                }
            case GameState.SMART_PHONE_RECIPES:
                {
                    SmartPhoneRecipesState();
                    updateFunction = smartPhoneManager.UpdateFunction;
                    break;
                }
            case GameState.CLOSE_SMART_PHONE:
                {
                    CloseSmartPhone();
                    break;
                }
            case GameState.OPTIONS_INGAME:
                {
                    OptionsGameState();
                    break;
                }
            case GameState.CLOSE_OPTIONS_INGAME:
                {
                    CloseOptionsGameState();
                    break;
                }
            case GameState.LATTEART:
                {
                    // Latte-art updates take over at once, and the global LATTE_ART state follows
                    // at the end of the frame.
                    StartCoroutine(DoLatteArtGameState());
                    updateFunction = latteArtManager.UpdateLatteArtFunction;
                    break;
                }
            case GameState.SERVE_OPTIONS_BREW_MODE:
            {
                // Re-entering ENDLESS_MODE_INGAME afterwards recomputes counterActive; in free
                // brew it also resets updateFunction.
                ServeOptionsBrewModeState();
                break;
            }
            case GameState.TWINNING:
                TwinningState();
                break;
            default:
                break;
        }
    }

    private void TwinningState()
    {
        TG_GenericSingelton<TG_GameStateManager>.Instance.
            ChangeGameState(TG_GameStateManager.State.TWEENING);
    }

    private void ServeOptionsBrewModeState()
    {
        TG_GenericSingelton<TG_GameStateManager>.Instance.
               ChangeGameState(TG_GameStateManager.State.VIEWING_GLASS);
        
        if (TG_GenericSingelton<TG_ControllerInputManager>
            .Instance.CurrentTypeControllerState
            == TG_ControllerInputManager.ControllerType.JOYSTICK)
        {
            drinkManager.SelectServeGlassButton();
        }

        ChangeInGameState(GameState.ENDLESS_MODE_INGAME);
    }

    /// <summary>
    /// Stores the global state so DoWaitThenChangeResumeGameState2 can restore it. With a joystick,
    /// the popup's NO button is preselected.
    /// </summary>
    void EndRunGameState()
    {
        optionsUIManager.lastActiveState =
            TG_GenericSingelton
            <TG_GameStateManager>.Instance.currentState;

        if (TG_GenericSingelton<TG_ControllerInputManager>.Instance.CurrentTypeControllerState ==
            TG_ControllerInputManager.ControllerType.JOYSTICK)
        {
            TG_GenericSingelton<TG_PopUpManager>.Instance.SelectButtonPopUpConfirmation(TG_PopUpManager.ConfirmationButton.NO);
        }
    }

    /// <summary>
    /// Each phone sub-state sets a matching global state. SMART_PHONE and SMART_PHONE_HOME both map
    /// to PHONE_HOME, and music maps to PHONE_MUSIC_NOW_PLAYING.
    /// </summary>
    void SmartPhoneState()
    {
        TG_GenericSingelton<TG_GameStateManager>.Instance.
                ChangeGameState(TG_GameStateManager.State.PHONE_HOME);
    }

    void SmartPhoneStateHome()
    {
        TG_GenericSingelton<TG_GameStateManager>.Instance.
                ChangeGameState(TG_GameStateManager.State.PHONE_HOME);
    }

    void SmartPhoneSocmedState()
    {
        TG_GenericSingelton<TG_GameStateManager>.Instance.
                ChangeGameState(TG_GameStateManager.State.PHONE_SOCMED);
    }

    void SmartPhoneSocmedStateAccount()
    {
        TG_GenericSingelton<TG_GameStateManager>.Instance.
                ChangeGameState(TG_GameStateManager.State.PHONE_SOCMED_ACCOUNT);
    }

    void SmartPhoneRecipesState()
    {
        TG_GenericSingelton<TG_GameStateManager>.Instance.
                ChangeGameState(TG_GameStateManager.State.PHONE_DRINK);
    }

    void SmartPhoneNewsState()
    {
        TG_GenericSingelton<TG_GameStateManager>.Instance.
                ChangeGameState(TG_GameStateManager.State.PHONE_NEWSPAPER);
    }

    void SmartPhoneMusicState()
    {
        TG_GenericSingelton<TG_GameStateManager>.Instance.
                ChangeGameState(TG_GameStateManager.State.PHONE_MUSIC_NOW_PLAYING);
    }

    Coroutine closeSmartPhoneCorutine;

    /// <summary>
    /// Restarts the restore coroutine with smartPhoneManager.lastActiveState as it is when this is
    /// called.
    /// </summary>
    void CloseSmartPhone()
    {
        if (closeSmartPhoneCorutine != null)
        {
            StopCoroutine(closeSmartPhoneCorutine);
            closeSmartPhoneCorutine = null;
        }
        closeSmartPhoneCorutine =
            StartCoroutine(
                ChangeToPreviousState(
                    smartPhoneManager.lastActiveState));
    }

    void OptionsGameState()
    {
        TG_GenericSingelton<TG_GameStateManager>.Instance.
                ChangeGameState(TG_GameStateManager.State.OPTION_IN_GAME);
    }

    Coroutine closeOptionsGameStateCorutine;

    void CloseOptionsGameState()
    {
        if (closeOptionsGameStateCorutine != null)
        {
            StopCoroutine(closeOptionsGameStateCorutine);
            closeOptionsGameStateCorutine = null;
        }
        closeOptionsGameStateCorutine =
            StartCoroutine(
                ChangeToInGameMenuState());
    }

    Coroutine latteArtGameStateCorutine;

    void LatteArtGameState()
    {
        if (latteArtGameStateCorutine != null)
        {
            StopCoroutine(latteArtGameStateCorutine);
            latteArtGameStateCorutine = null;
        }
        latteArtGameStateCorutine = StartCoroutine(DoLatteArtGameState());
    }

    /// <summary>
    /// Clears UI selection and waits until the end of the frame before switching the global state.
    /// </summary>
    IEnumerator DoLatteArtGameState()
    {
        EventSystem.current.SetSelectedGameObject(null);
        yield return new WaitForEndOfFrame();
        TG_GenericSingelton<TG_GameStateManager>.Instance.
            ChangeGameState(TG_GameStateManager.State.LATTE_ART);
    }

    /// <summary>
    /// Stores the global state before switching to MENU_IN_GAME so resume can restore it.
    /// Time.timeScale 0 also freezes the challenge countdown, because Time.deltaTime becomes 0.
    /// </summary>
    void MenuInGameEndlessState()
    {
        EventSystem.current.SetSelectedGameObject(null);
        optionsUIManager.lastActiveState =
            TG_GenericSingelton
            <TG_GameStateManager>.Instance.currentState;
        TG_GenericSingelton<TG_GameStateManager>.Instance.
            ChangeGameState(TG_GameStateManager.State.MENU_IN_GAME);
        isOpeningMenu = true;
        Time.timeScale = 0;
    }

    /// <summary>
    /// WaitForSeconds uses scaled time, so this does not advance while Time.timeScale is 0. The
    /// state is assigned directly instead of through ChangeGameState, and BREWING also reselects an
    /// ingredient.
    /// </summary>
    IEnumerator ChangeToPreviousState(TG_GameStateManager.State state)
    {
        yield return new WaitForSeconds(0.2f);
        TG_GenericSingelton<TG_ControllerInputManager>.Instance.ResetInputModule();

        TG_GenericSingelton<TG_GameStateManager>.Instance.currentState = state;
        if (TG_GenericSingelton<TG_GameStateManager>.Instance.currentState
            == TG_GameStateManager.State.BREWING)
        {
            drinkManager.SelectAnyInteractableIngredient();
        }

        CheckReturnToPhoneState();
    }

    /// <summary>
    /// When the restored state is a phone screen but the phone object is inactive, CloseSmartPhone
    /// runs again and restores smartPhoneManager.lastActiveState after another 0.2 s.
    /// </summary>
    void CheckReturnToPhoneState()
    {
        if (phoneStateList.Contains(TG_GenericSingelton<TG_GameStateManager>.Instance.currentState)
            && !smartPhoneManager.gameObject.activeSelf)
        {
            CloseSmartPhone();
        }
    }

    /// <summary>
    /// Requests the main-menu scene, then marks QUITGAME, which sets the menu flag.
    /// </summary>
    void QuitTomainMenu()
    {
        TG_Static.fromSplashScreen = false;
        TG_GenericSingelton<TG_ChangeScreen>.Instance.ChangeScreen(TG_Static.SCENE_MAIN_MENU, false, false, false);
        ChangeInGameState(GameState.QUITGAME);
    }

    /// <summary>
    /// Uses realtime waiting, so it completes while the pause menu holds Time.timeScale at 0.
    /// </summary>
    IEnumerator ChangeToInGameMenuState()
    {
        yield return new WaitForSecondsRealtime(0.2f);
        TG_GenericSingelton<TG_ControllerInputManager>.Instance.ResetInputModule();

        TG_GenericSingelton<TG_GameStateManager>.Instance.currentState = TG_GameStateManager.State.MENU_IN_GAME;
        CheckReturnToPhoneState();
    }

    Coroutine WaitThenChangeResumeGameStateCorutine;

    /// <summary>
    /// Stops any earlier restore, so only one resume sequence runs.
    /// </summary>
    void WaitThenChangeResumeGameState2()
    {
        if (WaitThenChangeResumeGameStateCorutine != null)
        {
            StopCoroutine(WaitThenChangeResumeGameStateCorutine);
            WaitThenChangeResumeGameStateCorutine = null;
        }
        WaitThenChangeResumeGameStateCorutine = StartCoroutine(DoWaitThenChangeResumeGameState2());
    }

    /// <summary>
    /// Holds the global state at TWEENING for 0.1 s of real time, then restores the saved state,
    /// rechecks the controller and hides the pause overlay. It re-enters previousState unless that
    /// was mode select, because re-entering mode select would call ResetGame again.
    /// </summary>
    IEnumerator DoWaitThenChangeResumeGameState2()
    {
        TG_GenericSingelton<TG_GameStateManager>.Instance.currentState = TG_GameStateManager.State.TWEENING;
        yield return new WaitForSecondsRealtime(0.1f);

        TG_GenericSingelton<TG_GameStateManager>.Instance.currentState = optionsUIManager.lastActiveState;

        TG_GenericSingelton<TG_ControllerInputManager>.Instance.CheckPluggedInState();
        TG_GenericSingelton<TG_ControllerInputManager>.Instance.ResetInputModule();

        optionsUIManager.pauseOverlayPanel.SetActive(false);
        if (previousState != GameState.ENDLESS_MODE_SELECTMODE)
        {
            ChangeInGameState(previousState);
        }
    }

    public GameState GetCurrentGameState()
    {
        return currentState;
    }

    /// <summary>
    /// Adds a signed delta and clamps the result, e.g. with 4 GenerateMode names and a counter of
    /// 2, AddLevel(5) gives 3 and AddLevel(-5) gives 0.
    /// </summary>
    public void AddLevel(int level)
    {
        int count = System.Enum.GetNames(typeof(TG_EndlessModeDrinkManager.GenerateMode)).Length;
        endlessModeLevelCounter += level;
        if(endlessModeLevelCounter < 0)
        {
            endlessModeLevelCounter = 0;
        }
        else if(endlessModeLevelCounter >= count)
        {
            endlessModeLevelCounter = count - 1;
        }

        drinkManager.SetGenerateModeLevel(endlessModeLevelCounter);
    }

    /// <summary>
    /// Caches localized social-media lock texts and character names in TG_Static; ToArray stores a
    /// separate array of the lock texts.
    /// </summary>
    public void InitLocalization()
    {
        TG_Static.socialMediaLockedStatusLocalization = 
            TG_Static.localizer.GetSocialMediaLockedStatusLocalization().ToArray();

        TG_Static.characterNameLocaliztionDictionary =
            TG_Static.localizer.GetLocalizationCharacterName();
    }
}
