/*
 * Drives an in-game smartphone overlay: a phone panel slides up from below the screen with
 * DOTween, shows a home screen of four app buttons, and hands control to whichever app panel is
 * opened. OpenSmartPhone records the previous game state, switches to TWEENING, and sets
 * SMART_PHONE when the slide-in finishes. CloseSmartPhone slides the panel back down and
 * deactivates the object. The shared isTweening flag keeps open and close animations from
 * overlapping. BackButtonFunctionDelegate and SmartPhoneButtonFunctionDelegate are rebound as the
 * phone opens, closes or switches apps, so the same buttons act by context. While an app shows,
 * UpdateFunction forwards elapsed time to that app's hook in updateSPFunction, and notification
 * counts from the four apps go out through OnEnableNotification and OnDisableNotication.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;
using InControl;
using System.Collections;
using TMPro;
using UnityEngine.U2D;

public class TG_SmartPhoneManager : MonoBehaviour
{
    /// <summary>
    /// Action of the phone's back button. HomeScreenButton points it at CloseSmartPhone, and each
    /// Open...ScreenPanel method points it at that app's BackButton. The listener added in
    /// InitButton calls it without a null check, so it must be set before the first click; Init
    /// does this through HomeScreenButton(false).
    /// </summary>
    public delegate void BackButtonFunction();
    public BackButtonFunction BackButtonFunctionDelegate;
    /// <summary>
    /// Action of the on-screen phone button. OpenButtonSmartPhone and CloseButtonSmartPhone swap
    /// it, so the same button opens the phone when it is closed and closes it when it is open.
    /// </summary>
    public delegate void SmartPhoneButtonFunction();
    public SmartPhoneButtonFunction SmartPhoneButtonFunctionDelegate;

    /// <summary>
    /// Per-app update hook. It is null on the home screen and is set to an app's UpdateFunction
    /// only once that app's Open callback fires. Its bool result is ignored.
    /// </summary>
    System.Func<float, bool> updateSPFunction;

    /// <summary>
    /// Game state captured just before the phone opens. The cursor-switch and shoulder-button
    /// handlers compare it with BREWING to tell whether the phone was opened during brewing.
    /// </summary>
    public TG_GameStateManager.State lastActiveState;

    [Header("SmartPhone Screen")]
    public GameObject homeScreenPanel;
    public GameObject screenBlockPanel;

    public TG_SocialMediaNewApp socialMediaScreenPanel;
    public TG_MusicAppGeneral musicScreenPanel;
    public TG_DrinkRecipesApp recipesDrinkScreenpanel;
    public TG_NewspaperApp newsPaperScreenPanel;
    /// <summary>
    /// When false, OpenSmartPhone takes a locked path: the phone only rises to the
    /// OPEN_UNACCESSABLE_SMARTPHONE_POSITION height behind the block panel, then closes itself and
    /// runs the flowchart block named in blockToExecute.
    /// </summary>
    public bool canOpenSmartPhone;

    [SerializeField] Text smartphoneDateText;

    [SerializeField] RectTransform smartPhonePanel;
    [SerializeField] GridLayoutGroup homeScreenGridLayout;
    [SerializeField] Button openSmartPhoneButton;
    [SerializeField] GameObject smartPhoneBGPanel;
    [SerializeField] Image splashScreenImage;
    [SerializeField] Image splashScreenLogoImage;

    [Header("Apps Button")]
    public Button socialMediaAppButton;
    public Button musicAppButton;
    public Button recipesDrinkAppButton;
    public Button newsPaperAppButton;

    [Header("SmartPhone Button")]
    public Button backSmartPhoneButton;
    public Button homeSmartPhoneButton;
    public Button closeSmartPhoneButton;
    public event System.Action<string> OnEnableNotification;
    public event System.Action OnDisableNotication;

    bool notifaication;
    bool isTweening;
    /// <summary>
    /// Target anchored Y values for the open tweens. The closed position is not a constant; it is
    /// minus the panel's own height, set in InitUIPosition and the close methods.
    /// </summary>
    const float OPEN_SMARTPHONE_POSITION = 10;
    const float OPEN_UNACCESSABLE_SMARTPHONE_POSITION = -400;

    const string APP_MUSIC = "music";
    const string APP_RECIPE = "recipe";
    const string APP_NEWSPAPER = "newspaper";
    const string APP_SOCMED = "socmed";

    /// <summary>
    /// Name of the flowchart block run on runningFlowchart when the phone is opened while
    /// canOpenSmartPhone is false.
    /// </summary>
    public string blockToExecute;

    [SerializeField] GameObject cursorSwitchBrew;
    [SerializeField] GameObject cursorSwitchSmartphone;
    [SerializeField] TG_InventoryManager inventoryManager;

    /// <summary>
    /// Sum of the four apps' NewNotificationCounter values, recomputed in RefreshAppsNotification
    /// and sent as text through OnEnableNotification.
    /// </summary>
    int newNotificationCounter;

    /// <summary>
    /// True from the moment the splash image is shown until it has faded out. The shoulder-button
    /// handlers ignore input while it is set.
    /// </summary>
    bool splashScreen;
    public void Init()
    {
        // InitButton runs first because it wires the listeners and resets isTweening and
        // updateSPFunction. HomeScreenButton(false) then shows the home screen and binds the back
        // action without moving controller selection.
        InitButton();
        HomeScreenButton(false);

        socialMediaScreenPanel.Init();
        musicScreenPanel.Init();
        recipesDrinkScreenpanel.Init();
        newsPaperScreenPanel.Init();

        // Each app's own return-to-home path reuses HomeScreenButton, so the back delegate and
        // update hook are reset the same way as with the home button.
        socialMediaScreenPanel.BackToHomeAction = delegate
        {
            HomeScreenButton();
        };
        musicScreenPanel.BackToHomeAction = delegate
        {
            HomeScreenButton();
        };
        recipesDrinkScreenpanel.BackToHomeAction = delegate
        {
            HomeScreenButton();
        };
        newsPaperScreenPanel.BackToHomeAction = delegate
        {
            HomeScreenButton();
        };

        // The phone button is bound to open and the phone object is hidden. Nothing shows until
        // OpenSmartPhone activates it again.
        OpenButtonSmartPhone();
        gameObject.SetActive(false);
        canOpenSmartPhone = true;
        if (screenBlockPanel != null)
        {
            screenBlockPanel.SetActive(false);
        }
        InitSmartphoneDate();
        CloseAllCursorSwitch();
    }

    void Start()
    {
        RefreshSmartPhoneNotification();
    }

    public void InitSmartphoneDate()
    {
        if (smartphoneDateText)
        {
            smartphoneDateText.text = TG_Static.GetLongDateWithShortDay(TG_Static.CurrentDay.InGameDateTime, ", ");
        }
    }

    public bool UpdateFunction(float elapsedTime)
    {
        // Tab closes the phone through the scene's manager instance rather than through this
        // object directly: the endless-mode manager in EndlessModeScene, otherwise the game
        // manager.
        if (InputUtils.GetKeyDownLegacy(KeyCode.Tab))
        {
            if (TG_Static.currentScene != "EndlessModeScene")
            {
                TG_GameManager.Instance.smartPhoneManager.CloseSmartPhone();
            }
            else
            {
                TG_EndlessModeManager.Instance.smartPhoneManager.CloseSmartPhone();
            }
        }
        if (updateSPFunction != null)
        {
            updateSPFunction(elapsedTime);
        }
        // Always returns true, whether or not an app hook ran.
        return true;
    }

    public void InitUIPosition()
    {
        // Parks the panel one full height below its anchor, the same position the close tweens
        // move it to.
        smartPhonePanel.anchoredPosition = new Vector2(smartPhonePanel.anchoredPosition.x, -smartPhonePanel.rect.height);
        var rectData = homeScreenGridLayout.GetComponent<RectTransform>().rect;
        var paddingHorizontal = homeScreenGridLayout.padding.left + homeScreenGridLayout.padding.right;
        var paddingVertical = homeScreenGridLayout.padding.top + homeScreenGridLayout.padding.bottom;
        // Halves the grid rect for a two-by-two layout and subtracts total padding from each half.
        // For example, a 600×800 rect with 20 padding on every side gives cells of 300−40 by
        // 400−40, or 260×360.
        var cellSize = new Vector2(rectData.width / 2 - paddingHorizontal, rectData.height / 2 - paddingVertical);
        homeScreenGridLayout.cellSize = cellSize;
        RefreshSmartPhoneNotification();
    }

    void InitButton()
    {
        // The app buttons and the open button are optional here through ?. The home, back and
        // close buttons and the background panel are required.
        socialMediaAppButton?.onClick.AddListener(OpenSocialMediaScreenPanel);
        musicAppButton?.onClick.AddListener(OpenMusicScreenPanel);
        recipesDrinkAppButton?.onClick.AddListener(OpenRecipesDrinkScreenpanel);
        newsPaperAppButton?.onClick.AddListener(OpenNewsPaperScreenPanel);
        homeSmartPhoneButton.onClick.AddListener(() => HomeScreenButton());
        // The lambda reads the delegate at click time, so later rebinding takes effect without
        // adding listeners again.
        backSmartPhoneButton.onClick.AddListener(() => BackButtonFunctionDelegate());
        closeSmartPhoneButton.onClick.AddListener(() => CloseSmartPhone());
        openSmartPhoneButton?.onClick.AddListener(() => SmartPhoneButtonFunctionDelegate());
        // Clicking the dimmed background closes the phone, so the background object needs a Button
        // component.
        smartPhoneBGPanel.GetComponent<Button>().onClick.AddListener(() => CloseSmartPhone());
        smartPhoneBGPanel.SetActive(false);
        isTweening = false;

        updateSPFunction = null;
    }

    public void OpenApps()
    {
        // Clears UI selection so controller focus does not stay on a home-screen button that is
        // about to be hidden.
        ChangeGameState(GameState.TWINNING);
        EventSystem.current.SetSelectedGameObject(null);
        homeScreenPanel.SetActive(false);
    }

    public void OpenButtonSmartPhone()
    {
        SmartPhoneButtonFunctionDelegate = OpenSmartPhone;
    }

    public void CloseButtonSmartPhone()
    {
        SmartPhoneButtonFunctionDelegate = () => CloseSmartPhone();
    }

    public void OpenSmartPhone()
    {
        // Opening is refused without an open button, while the game is tweening or viewing a
        // glass, or while in-game buttons are not interactable.
        if (openSmartPhoneButton == null)
        {
            return;
        }
        if (TG_GameStateManager.Instance.currentState == TG_GameStateManager.State.TWEENING || TG_GameStateManager.Instance.currentState == TG_GameStateManager.State.VIEWING_GLASS)
        {
            return;
        }
        if (!TG_CanvasUIManager.Instance.ingameButtonInteractable)
        {
            return;
        }

        // A click during any open or close tween is ignored, so the panel is never driven by two
        // tweens at once.
        if (!isTweening)
        {
            if (canOpenSmartPhone)
            {
                inventoryManager?.InventoryUIManager.SetActiveInventoryButton(false);
                if (screenBlockPanel != null) screenBlockPanel.SetActive(false);
                lastActiveState = TG_GameStateManager.Instance.currentState;
                TG_GameStateManager.Instance.ChangeGameState(TG_GameStateManager.State.TWEENING);
                // App counts are refreshed so newNotificationCounter is current, but the phone's
                // own badge is hidden while the phone is open.
                RefreshAppsNotification();
                KillSmartphoneNotification();
                gameObject.SetActive(true);
                openSmartPhoneButton?.gameObject.SetActive(false);
                CheckCharacterSelect(false);
                CloseButtonSmartPhone();
                smartPhoneBGPanel.SetActive(true);
                isTweening = true;
                HomeScreenButton(false);

                // The panel slides to Y=10 over 0.6 seconds. The state only becomes SMART_PHONE on
                // completion, so input that checks the state stays blocked while the panel is
                // moving.
                smartPhonePanel.DOAnchorPosY(OPEN_SMARTPHONE_POSITION, 0.6f, false)
                .OnComplete(() =>
                {
                    isTweening = false;
                    ChangeGameState(GameState.SMART_PHONE);
                    // With a joystick, the recipes app button gets initial selection because
                    // HomeScreenButton(false) skipped it.
                    if (TG_ControllerInputManager.Instance.CurrentTypeControllerState == TG_ControllerInputManager.ControllerType.JOYSTICK)
                    {
                        recipesDrinkAppButton.Select();
                        recipesDrinkAppButton.OnSelect(null);
                    }
                    SetSwitchCursorSmartphone();
                });
            }
            else
            {
                // Locked path. The block panel covers the screen, and the inventory button is
                // hidden only after the tween rather than before it.
                lastActiveState = TG_GameStateManager.Instance.currentState;
                TG_GameStateManager.Instance.ChangeGameState(TG_GameStateManager.State.TWEENING);
                gameObject.SetActive(true);
                openSmartPhoneButton?.gameObject.SetActive(false);
                CheckCharacterSelect(false);
                if (screenBlockPanel != null)
                {
                    screenBlockPanel.SetActive(true);
                }
                CloseButtonSmartPhone();
                smartPhoneBGPanel.SetActive(true);
                isTweening = true;
                HomeScreenButton(false);
                // The panel stops lower, at Y=−400, so only part of the phone is visible.
                smartPhonePanel.DOAnchorPosY(OPEN_UNACCESSABLE_SMARTPHONE_POSITION, 0.6f, false)
                .OnComplete(() =>
                {
                    inventoryManager?.InventoryUIManager.SetActiveInventoryButton(false);
                    isTweening = false;
                    ChangeGameState(GameState.SMART_PHONE);
                    // The close coroutine and the flowchart block start together once the peek
                    // finishes.
                    TG_Static.saveLastAnimation = false;
                    StartCoroutine(CloseUnaccesablePhone());
                    TG_GameManager.Instance.saveLoadInGameManager.runningFlowchart.ExecuteBlock(blockToExecute);
                });
            }

        }
    }

    void CheckCharacterSelect(bool value)
    {
        // Only acts in endless mode. The character-select button is shown only when value is true
        // and the mode is FREEBREW; in every other case it is hidden.
        if (TG_EndlessModeManager.Instance)
        {
            if (value && TG_EndlessModeManager.Instance.gameMode == TG_EndlessModeManager.GameMode.FREEBREW)
                TG_EndlessModeManager.Instance.characterSelectManager.ToggleCharacterSelectButton(true);
            else
                TG_EndlessModeManager.Instance.characterSelectManager.ToggleCharacterSelectButton(false);
        }
    }

    IEnumerator CloseUnaccesablePhone()
    {
        // Waits 0.3 seconds and then runs the same slide-down as CloseSmartPhone, always ending in
        // CLOSE_SMART_PHONE. If a tween is running at that moment, the close step does nothing.
        yield return new WaitForSeconds(0.3f);
        if (!isTweening)
        {
            TG_GameStateManager.Instance.ChangeGameState(TG_GameStateManager.State.TWEENING);
            OpenButtonSmartPhone();
            isTweening = true;
            smartPhonePanel.DOAnchorPosY(-smartPhonePanel.rect.height, 0.6f, false)
            .OnComplete(() =>
            {
                smartPhoneBGPanel.SetActive(false);
                isTweening = false;
                ChangeGameState(GameState.CLOSE_SMART_PHONE);
                gameObject.SetActive(false);
                openSmartPhoneButton?.gameObject.SetActive(true);
                CheckCharacterSelect(true);
                inventoryManager?.InventoryUIManager.SetActiveInventoryButton(true);
            });
            CloseAllCursorSwitch();
        }
    }

    /// <summary>
    /// With changeState false, the game state is left at TWEENING after the close, and the caller
    /// must set the next state.
    /// </summary>
    public void CloseSmartPhone(bool changeState = true)
    {
        if (!isTweening)
        {
            TG_GameStateManager.Instance.ChangeGameState(TG_GameStateManager.State.TWEENING);
            // The open button is rebound to open at the start of the slide, not at its end.
            OpenButtonSmartPhone();
            isTweening = true;
            smartPhonePanel.DOAnchorPosY(-smartPhonePanel.rect.height, 0.6f, false)
            .OnComplete(() =>
            {
                smartPhoneBGPanel.SetActive(false);
                isTweening = false;
                if (changeState)
                {
                    ChangeGameState(GameState.CLOSE_SMART_PHONE);
                }
                gameObject.SetActive(false);
                openSmartPhoneButton?.gameObject.SetActive(true);
                CheckCharacterSelect(true);
                inventoryManager?.InventoryUIManager.SetActiveInventoryButton(true);
            });
            // The badge is refreshed as the phone starts sliding down, so it can reappear before
            // the panel is hidden.
            RefreshSmartPhoneNotification();
            CloseAllCursorSwitch();
        }
    }

    /// <summary>
    /// Same sequence as CloseSmartPhone: TWEENING, slide down, optional CLOSE_SMART_PHONE, then
    /// hide the phone and restore the outside buttons.
    /// </summary>
    public void CloseSmartPhoneBrewMode(bool changeState = true)
    {
        if (!isTweening)
        {
            TG_GameStateManager.Instance.ChangeGameState(TG_GameStateManager.State.TWEENING);
            OpenButtonSmartPhone();
            isTweening = true;
            smartPhonePanel.DOAnchorPosY(-smartPhonePanel.rect.height, 0.6f, false)
            .OnComplete(() =>
            {
                smartPhoneBGPanel.SetActive(false);
                isTweening = false;

                if (changeState)
                {
                    ChangeGameState(GameState.CLOSE_SMART_PHONE);
                }
                gameObject.SetActive(false);
                openSmartPhoneButton?.gameObject.SetActive(true);
                CheckCharacterSelect(true);
                inventoryManager?.InventoryUIManager.SetActiveInventoryButton(true);
            });
            RefreshSmartPhoneNotification();
            CloseAllCursorSwitch();
        }
    }

    void HomeScreenButton(bool setCursor = true)
    {
        // Every app panel and the splash image are hidden, so the home screen is the only visible
        // screen whichever app was open.
        splashScreenImage.gameObject.SetActive(false);

        socialMediaScreenPanel.gameObject.SetActive(false);

        recipesDrinkScreenpanel.gameObject.SetActive(false);

        newsPaperScreenPanel.gameObject.SetActive(false);

        musicScreenPanel.gameObject.SetActive(false);

        // Moving the home panel to last sibling draws it above the other screens under the same
        // parent.
        homeScreenPanel.GetComponent<Transform>().SetAsLastSibling();
        homeScreenPanel.SetActive(true);

        RefreshAppsNotification();

        // Init and OpenSmartPhone pass false here, because the phone is not yet visible and
        // OpenSmartPhone selects the button once its tween completes.
        if (setCursor && TG_ControllerInputManager.Instance.CurrentTypeControllerState == TG_ControllerInputManager.ControllerType.JOYSTICK)
        {
            recipesDrinkAppButton.Select();
            recipesDrinkAppButton.OnSelect(null);
        }
        BackButtonFunctionDelegate = delegate
        {
            CloseSmartPhone();
        };

        // No app is active on the home screen, so UpdateFunction has nothing to forward.
        updateSPFunction = null;
    }

    void OpenSocialMediaScreenPanel()
    {
        // The app's history count is passed so the splash screen is skipped when the app already
        // has navigation history to return to. Back is then routed to the app's own BackButton.
        StartCoroutine(DoOpenScreenApp(socialMediaScreenPanel.splashScreenColor, socialMediaScreenPanel.splashScreenLogo, socialMediaScreenPanel.historyBackButton.Count, APP_SOCMED));

        BackButtonFunctionDelegate = delegate { socialMediaScreenPanel.BackButton(); };
    }

    void OpenMusicScreenPanel()
    {
        StartCoroutine(DoOpenScreenApp(musicScreenPanel.splashScreenColor, musicScreenPanel.splashScreenLogo, musicScreenPanel.historyBackButton.Count, APP_MUSIC));

        BackButtonFunctionDelegate = delegate { musicScreenPanel.BackButton(); };
    }

    void OpenRecipesDrinkScreenpanel()
    {
        StartCoroutine(DoOpenScreenApp(recipesDrinkScreenpanel.splashScreenColor, recipesDrinkScreenpanel.splashScreenLogo, recipesDrinkScreenpanel.historyBackButton.Count, APP_RECIPE));

        BackButtonFunctionDelegate = delegate { recipesDrinkScreenpanel.BackButton(); };
    }

    void OpenNewsPaperScreenPanel()
    {
        StartCoroutine(DoOpenScreenApp(newsPaperScreenPanel.splashScreenColor, newsPaperScreenPanel.splashScreenLogo, newsPaperScreenPanel.historyBackButton.Count, APP_NEWSPAPER));

        BackButtonFunctionDelegate = delegate { newsPaperScreenPanel.BackButton(); };
    }

    IEnumerator DoOpenScreenApp(Color color, Sprite logo, int historyCount, string opened_app)
    {
        // Reset first, so a splash left over from an earlier open cannot make the callbacks below
        // fade it again.
        splashScreen = false;
        OpenApps();
        if (historyCount <= 0)
        {
            // DOScale to 0 over 0 seconds snaps the splash to zero scale before it is shown, so it
            // grows in from nothing.
            yield return splashScreenImage.transform.DOScale(0, 0).WaitForCompletion();
            splashScreenImage.gameObject.SetActive(true);
            splashScreenImage.GetComponent<CanvasGroup>().alpha = 1f;
            splashScreenImage.color = color;
            splashScreenLogoImage.sprite = logo;
            splashScreenImage.transform.DOScale(1f, 0.3f);
            splashScreen = true;
            // Realtime wait of 0.9 seconds, unaffected by Time.timeScale, covering the grow-in and
            // a short hold before the app opens.
            yield return new WaitForSecondsRealtime(0.9f);
        }
        if (opened_app == APP_NEWSPAPER)
        {
            // Each branch sets the app's game state first, so the currentState passed to Open is
            // that state. The callback then fades the splash over 0.1 seconds and installs the
            // app's update hook only after the fade, so the app does not update behind the splash.
            // Without a splash, the hook is installed at once.
            ChangeGameState(GameState.SMART_PHONE_NEWS);

            newsPaperScreenPanel.Open(TG_GameStateManager.Instance.currentState, delegate
            {
                if (splashScreen)
                {
                    splashScreenImage.GetComponent<CanvasGroup>().DOFade(0, 0.1f).OnComplete(delegate () {
                        splashScreenImage.gameObject.SetActive(false);
                        updateSPFunction = newsPaperScreenPanel.UpdateFunction;
                        splashScreen = false;
                    });
                }
                else
                {
                    updateSPFunction = newsPaperScreenPanel.UpdateFunction;
                }
            });
        }
        else if (opened_app == APP_MUSIC)
        {
            ChangeGameState(GameState.SMART_PHONE_MUSIC);

            musicScreenPanel.Open(TG_GameStateManager.Instance.currentState, delegate
            {
                if (splashScreen)
                {
                    splashScreenImage.GetComponent<CanvasGroup>().DOFade(0, 0.1f).OnComplete(delegate () {
                        splashScreenImage.gameObject.SetActive(false);
                        updateSPFunction = musicScreenPanel.UpdateFunction;
                        splashScreen = false;
                    });
                }
                else
                {
                    updateSPFunction = musicScreenPanel.UpdateFunction;
                }
            });
        }
        else if (opened_app == APP_RECIPE)
        {
            ChangeGameState(GameState.SMART_PHONE_RECIPES);

            recipesDrinkScreenpanel.Open(TG_GameStateManager.Instance.currentState, delegate
            {
                if (splashScreen)
                {
                    splashScreenImage.GetComponent<CanvasGroup>().DOFade(0, 0.1f).OnComplete(delegate () {
                        splashScreenImage.gameObject.SetActive(false);
                        updateSPFunction = recipesDrinkScreenpanel.UpdateFunction;
                        splashScreen = false;
                    });
                }
                else
                {
                    updateSPFunction = recipesDrinkScreenpanel.UpdateFunction;
                }
            });
        }
        else if (opened_app == APP_SOCMED)
        {
            ChangeGameState(GameState.SMART_PHONE_SOCMED);

            socialMediaScreenPanel.Open(TG_GameStateManager.Instance.currentState, delegate
            {
                if (splashScreen)
                {
                    splashScreenImage.GetComponent<CanvasGroup>().DOFade(0, 0.1f).OnComplete(delegate () {
                        splashScreenImage.gameObject.SetActive(false);
                        updateSPFunction = socialMediaScreenPanel.UpdateFunction;
                        splashScreen = false;
                    });
                }
                else
                {
                    updateSPFunction = socialMediaScreenPanel.UpdateFunction;
                }
            });
        }
        else
        {
            // Unknown app id: no hook is installed, and any splash is faded and hidden.
            updateSPFunction = null;
            if (splashScreen)
            {
                yield return splashScreenImage.GetComponent<CanvasGroup>().DOFade(0, 0.1f).WaitForCompletion();
                splashScreenImage.gameObject.SetActive(false);
                splashScreen = false;
            }
        }
    }


    public void ChangeGameState(GameState state)
    {
        // Game-flow states go to the endless-mode manager in EndlessModeScene and to the game
        // manager otherwise. If the matching instance is missing, nothing happens.
        if (TG_Static.currentScene == "EndlessModeScene")
        {
            if (TG_EndlessModeManager.Instance)
                TG_EndlessModeManager.Instance.ChangeInGameState(state);
        }
        else
        {
            if (TG_GameManager.Instance)
                TG_GameManager.Instance.ChangeGameState(state);
        }
    }

    public bool RefreshAppsNotification()
    {
        // Each CheckNotification result is stored before the OR, so all four apps are always
        // checked rather than stopping at the first true.
        bool notifListPositive = socialMediaScreenPanel.CheckNotification();
        bool notifDashboardPositive = recipesDrinkScreenpanel.CheckNotification();
        bool notifReportPositive = musicScreenPanel.CheckNotification();
        bool notifLogbookPositive = newsPaperScreenPanel.CheckNotification();
        newNotificationCounter = socialMediaScreenPanel.NewNotificationCounter + recipesDrinkScreenpanel.NewNotificationCounter + musicScreenPanel.NewNotificationCounter + newsPaperScreenPanel.NewNotificationCounter;
        // True when any app reports a notification. The caller decides whether to show the badge
        // with the count.
        return (notifListPositive || notifDashboardPositive || notifReportPositive || notifLogbookPositive);
    }

    public void RefreshSmartPhoneNotification()
    {
        SetActiveSmartphoneNotification(RefreshAppsNotification());
    }

    public void RefreshSmartPhoneNotificationRingtone(bool ringtone)
    {
        SetActiveSmartphoneNotification(RefreshAppsNotification());
        if (ringtone)
        {
            // The joystick vibrates, with 0.25 and 0.3 as arguments, and the notification sound
            // plays on every ringtone refresh.
            TG_ControllerInputManager.Instance.VibrateJoystick(0.25f, 0.3f);
            TG_AudioManager.Instance.PlaySmartphoneNotif();
            // The bounce applies only when the button object is named NotificationSmartPhone. It
            // moves to Y=−120 over 0.5 seconds and back, as two yoyo loops.
            if (openSmartPhoneButton && openSmartPhoneButton.gameObject.name == "NotificationSmartPhone")
            {
                openSmartPhoneButton.GetComponent<RectTransform>().DOAnchorPosY(-120f, 0.5f, false).SetEase(Ease.OutQuart).SetLoops(2, LoopType.Yoyo);
            }
        }
    }

    void KillSmartphoneNotification()
    {
        SetActiveSmartphoneNotification(false);
    }

    void SetActiveSmartphoneNotification(bool setActive)
    {
        // Listeners receive the count as text when the badge is shown, and only a bare signal when
        // it is hidden.
        if (setActive)
        {
            OnEnableNotification?.Invoke(newNotificationCounter.ToString());
        }
        else
        {
            OnDisableNotication?.Invoke();
        }
    }

    public void HandleShoulderButtonToSmartphone()
    {
        // Ignored during the splash. The switch happens only when the phone was opened from
        // brewing.
        if (!splashScreen)
        {
            if (lastActiveState == TG_GameStateManager.State.BREWING)
            {
                SetSwitchCursorSmartphone();
                HandleResumeToSmartPhone();
            }
        }
    }

    public void HandleShoulderButtonToBrew()
    {
        // Ignored during the splash. The BREWING check is left to SetSwitchCursorBrew, and the
        // shoulder press is always forwarded to the scene's drink manager.
        if (!splashScreen)
        {
            SetSwitchCursorBrew();
            if (TG_Static.currentScene != "EndlessModeScene")
            {
                TG_GameManager.Instance.drinkManager.HandleShoulderButton();
            }
            else
            {
                TG_EndlessModeManager.Instance.drinkManager.HandleShoulderButton();
            }

        }
    }

    public void HandleResumeToSmartPhone()
    {
        if (gameObject.activeSelf)
        {
            // The first active app in this fixed order gets control back: recipes, music,
            // newspaper, then social media.
            if (recipesDrinkScreenpanel.gameObject.activeSelf)
            {
                recipesDrinkScreenpanel.SwitchToPhone();
            }
            else if (musicScreenPanel.gameObject.activeSelf)
            {
                musicScreenPanel.SwitchToPhone();
            }
            else if (newsPaperScreenPanel.gameObject.activeSelf)
            {
                newsPaperScreenPanel.SwitchToPhone();
            }
            else if (socialMediaScreenPanel.gameObject.activeSelf)
            {
                socialMediaScreenPanel.SwitchToPhone();
            }
            else
            {
                // With no app open, the state is set directly to PHONE_HOME, bypassing
                // ChangeGameState, and the home screen is shown with controller selection.
                TG_GameStateManager.Instance.currentState = TG_GameStateManager.State.PHONE_HOME;
                HomeScreenButton();
            }
        }

    }

    public void SetSwitchCursorSmartphone()
    {
        if (TG_ControllerInputManager.Instance.CurrentTypeControllerState == TG_ControllerInputManager.ControllerType.JOYSTICK)
        {
            // With a joystick, the cursor moves only when the phone is active and was opened from
            // brewing; otherwise the cursors stay as they are. Without a joystick, both cursors
            // are hidden.
            if (lastActiveState == TG_GameStateManager.State.BREWING && gameObject.activeSelf)
            {
                SetActiveSwitchCursorGO(cursorSwitchSmartphone, true);
                SetActiveSwitchCursorGO(cursorSwitchBrew, false);
            }
        }
        else
        {
            SetActiveSwitchCursorGO(cursorSwitchSmartphone, false);
            SetActiveSwitchCursorGO(cursorSwitchBrew, false);
        }
    }

    public void SetSwitchCursorBrew()
    {
        if (TG_ControllerInputManager.Instance.CurrentTypeControllerState == TG_ControllerInputManager.ControllerType.JOYSTICK)
        {
            // Mirror of SetSwitchCursorSmartphone: with a joystick, after brewing and with the
            // phone active, the brew cursor is shown and the phone cursor hidden.
            if (lastActiveState == TG_GameStateManager.State.BREWING && gameObject.activeSelf)
            {
                SetActiveSwitchCursorGO(cursorSwitchSmartphone, false);
                SetActiveSwitchCursorGO(cursorSwitchBrew, true);
            }

        }
        else
        {
            SetActiveSwitchCursorGO(cursorSwitchSmartphone, false);
            SetActiveSwitchCursorGO(cursorSwitchBrew, false);
        }
    }

    public void CloseAllCursorSwitch()
    {
        SetActiveSwitchCursorGO(cursorSwitchSmartphone, false);
        SetActiveSwitchCursorGO(cursorSwitchBrew, false);
    }

    void SetActiveSwitchCursorGO(GameObject gameObject, bool setActive)
    {
        // The parameter hides the component's own gameObject property, so the null check is on the
        // passed cursor. An unassigned cursor is skipped.
        if (gameObject)
        {
            gameObject.gameObject.SetActive(setActive);
        }
    }
}
