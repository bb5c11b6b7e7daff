/*
 * Drives the title screen. At Start it picks one of three button panels (normal, demo or expo)
 * from the expo build manager and the save/load flag, wires each button's action, and then shows
 * either a press-any-key prompt or the menu cursor. Navigation input arrives through ButtonUp,
 * ButtonDown and InvokeButton, which branch on the shared TG_GameStateManager state, so almost
 * every transition first sets TWEENING to block input and sets a menu state again in a tween
 * callback. Screen swaps happen behind blackCoverPanel: it is faded to opaque, the UI is swapped
 * underneath, and then it is faded out. Options and extras open by sliding the main button panel
 * aside in DoMoveButtonPanel and sliding the sub-panel in, and CloseMenu reverses that using the
 * openOption and openExtras flags.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using I2.Loc;
using InControl.UnityDeviceProfiles;
using UnityEngine;
using UnityEngine.UI;

public class TG_MainMenuManager : TG_GenericSingelton<TG_MainMenuManager>
{
	/// <summary>
	/// Holds a reference to the buttonList of whichever panel the build-mode method chose, not a
	/// copy, so removals made through the panel show up here and cursorIdx indexes that panel's
	/// order.
	/// </summary>
	[HideInInspector] [SerializeField] private List<TG_MainMenuButton> buttonList = new List<TG_MainMenuButton>();
	/// <summary>
	/// Option entries left in optionButtonPanel after platform removals; cursorMenuIdx indexes into
	/// it while the state is OPTION_MAIN_MENU.
	/// </summary>
	private List<TG_OptionButtonContent> optionButtonList = new List<TG_OptionButtonContent>();

	/// <summary>
	/// Background instances cached by content key, so each content's background prefab is
	/// instantiated at most once and reused by later SetMainMenuBackground calls.
	/// </summary>
	private Dictionary<string, TG_MainMenuBackgroundUI> backgroundGameObjectDic =
		new Dictionary<string, TG_MainMenuBackgroundUI>();


	/// <summary>
	/// Panel chosen by SetMainMenuButton. Its backgroundCoverPanel is faded when sub-menus open and
	/// close, so it must be set before SetMainMenuButton's final fade and before any panel
	/// movement.
	/// </summary>
	[Header("Main Menu Panel")] 
	private TG_MainMenuButtonPanel currentMainMenuGamePanel = null;
	public TG_MainMenuButtonPanel mainMenuGamePanel = null;
	public TG_MainMenuButtonPanel mainMenuGamePanelDemo = null;
	public TG_MainMenuButtonPanel mainMenuGamePanelExpo = null;

	/// <summary>
	/// Shown while panels slide in DoMoveButtonPanel and hidden again when a slide finishes.
	/// </summary>
	public GameObject coverPanel = null;
	public GameObject stopPositionPanel = null;
	/// <summary>
	/// Full-screen image used for every transition: activate, fade to 1, swap UI while black, fade
	/// to 0, deactivate.
	/// </summary>
	public Image blackCoverPanel = null;
	[SerializeField] private Text buildVersionText = null;
	public Button closeGameButton = null;
	
	[Header("switchEpisodeButton")] 
	[SerializeField] public TG_SwitchEpisodeUI switchEpisodeUI = null;
	public TG_ChangeEpisodeButton switchEpisodeButton = null;

	[Header("Mod Menu Panel")] 
	public TG_Button openModMenuButton = null;
	public TG_ModManagerUI modMenuPanel = null;

	[Header("Splash Menu Panel")]
	public GameObject inputNameCanvasPanel = null;
	public GameObject pressAnyKeyPanel = null;
	/// <summary>
	/// Index into buttonList for main-menu navigation; cursorMenuIdx is the index for the options
	/// list and is handed to extrasMenuPanel in the extras state.
	/// </summary>
	[HideInInspector] public int cursorIdx = 0;
	[HideInInspector] public int cursorMenuIdx = 0;
	/// <summary>
	/// Both are filled from currentMainMenuGamePanel by the build-mode methods. Initialize reads
	/// buttonsPanelRect right after that to record the resting x position.
	/// </summary>
	[HideInInspector] public RectTransform buttonsPanelRect = null;
	[HideInInspector] public GameObject buttonsPanelGroup = null;

	[Header("Options Menu Panel")] 
	public TG_OptionMainMenuManager optionMainMenuManager = null;
	public TG_OptionsButtonPanel optionButtonPanel = null;
	public GameObject optionCanvasPanel = null;

	public CanvasGroup optionsContent = null;
	public CanvasGroup lineOption = null;

	public RectTransform optionPanelRect = null;

	public TG_OptionButtonContent closeOptionButton = null;

	#region SaveLoad
	[Header("SaveLoad Menu Panel")]
	public TG_SaveMenuManager saveMenuManager = null;

	#endregion

	#region Extras
	[Header("Extras Menu Panel")]
	public TG_ExtrasMenuPanelUI extrasMenuPanel = null;
	#endregion

	#region BackgroundAttributes
	[Header("MainMenu Background Attributes")] 
	[SerializeField] private Image backgroundImage = null;
	[SerializeField] private Transform backgroundPanel = null;
	/// <summary>
	/// Background shown last; it is switched off when another is selected, so only one is active at
	/// a time.
	/// </summary>
	private GameObject lastActiveBackground = null;
	#endregion

	#region Immovable Animated Background

	[Header("Move Image Attributes")]
	public TG_MainMenuCameraRender[] mainMenuCameraRenderArray = null;
	private int mainMenuRenderCameraLength = 0;

	#endregion

	/// <summary>
	/// Anchored x of the button panel captured in Initialize; CloseMenu slides the panel back to
	/// it.
	/// </summary>
	private float defaultButtonPanelPosition = 0;
	/// <summary>
	/// Resting anchored position of the options panel; closing the options slides it back to this
	/// y.
	/// </summary>
	private Vector2 startPositionOptionsPanel;

	/// <summary>
	/// Number of option entries removed for the platform; it shortens the options slide in
	/// DoMoveButtonPanel.
	/// </summary>
	private int removedOptionCount = 0;

	/// <summary>
	/// openOption and openExtras are set once the options or extras panel has finished sliding in.
	/// The close path in DoMoveButtonPanel reads them to know which sub-panel to retract first.
	/// </summary>
	private bool openOption = false;
	private bool openLoadGame = false;
	private bool openExtras = false;

	#region CONSTANT
	/// <summary>
	/// Anchored y positions for the extras panel: it rests at 95 and slides to 330 when opened.
	/// </summary>
	private const float DEFAULT_EXTRAS_MENU_POSITION	= 95.0f;
	private const float OPEN_EXTRAS_MENU_POSITION		= 330.0f;
	private const float OPEN_MENU_POSITION				= 510.0f;
	private const float OPEN_SAVEUI_POSITION			= 0.0f;
	private const float CLOSE_SAVEUI_POSITION			= -550.0f;
	private const float DEFAULT_OPTION_YPOSITION		= 211.0f;
	private const float DEFAULTOFFSET_OPTION_XPOSITION	= -17.0f;
	private const float OFFSETPERBUTTON_OPTION_POSITION	= 56.0f;
	/// <summary>
	/// Options panel y target when no entries were removed; each removed entry lowers it by
	/// OPTION_SIZE.
	/// </summary>
	private const float OPEN_OPTION_POSITION			= 648.0f;
	
	private const float TWEEN_DURATION_OPTION			= 0.9f;
	private const float TWEEN_DURATION_SAVE_LOAD		= 0.9f;
	private const float CLOSE_PLAYGAME_POSITION			= -250f;
	private const float OPEN_PLAYGAME_POSITION			= -200f;
	private const float FADE_DURATION					= 0.3f;
	private const float OPTION_SIZE						= 50.0f;
	
	private const int PLAY_GAME_IDX						= 0;
	/// <summary>
	/// MAIN_MENU_IDX is a sentinel larger than any button index. Passing it to DoMoveButtonPanel
	/// selects the close path, as CloseMenu does with the literal 100.
	/// </summary>
	private const int MAIN_MENU_IDX						= 100;
	private const int GALLERY_IDX						= 100;
	
	/// <summary>
	/// These are not const. The demo build sets OPTION_IDX to 1 and the expo build sets it to 2, so
	/// it matches the options button's position in that panel; in the normal panel options is
	/// button 3 and extras is button 2. The same values are the codes DoMoveButtonPanel branches
	/// on.
	/// </summary>
	private int OPTION_IDX								= 3;
	private int EXTRAS_IDX								= 2;
	
	private int LOAD_GAME_IDX							= 0;
	
	#endregion

	/// <summary>
	/// Button the cursor lands on when SetMainMenuCursor runs: the continue button's index when it
	/// is shown, otherwise 0.
	/// </summary>
	private int firstArrowidx = 0;
	private int maxIdxMainMenu = 0;

	private bool firstEnterName = false;
	private bool mustSelectProfile = false;

	/// <summary>
	/// The singleton base setup runs only after the global TG_Static check passes. Start makes the
	/// matching check through haveBeenInitialized, so without it Start does no setup either.
	/// </summary>
	public override void Awake()
	{
		if (TG_Static.CheckInitialized())
		{
			base.Awake();
		}
	}

	private void Start()
	{
		if (TG_Static.haveBeenInitialized)
		{
			TG_PlatformManager.currentManager?.UpdateRichPresence();
			SetBuildVersion();
			TG_AudioManager.Instance.PlayMainMenuBGM();
			Initialize();
			// Initialize has already chosen the panel that buttonList and the cursor depend on.
			// The press-any-key prompt appears only on the first arrival from the splash screen,
			// in a non-expo build with saving enabled. The flag is cleared so later visits to this
			// scene go straight to the cursor.
			if (TG_Static.fromSplashScreen && TG_ExpoBuildManager.Instance == null && TG_Static.activeSaveLoadFeature)
			{
				TG_Static.fromSplashScreen = false;
				ShowPressAnyKey();
			}
			else
			{
				StartCoroutine(DelayMainMenuCursor());
				pressAnyKeyPanel.SetActive(false);
			}
			mainMenuRenderCameraLength = mainMenuCameraRenderArray.Length;
		}
	}

	/// <summary>
	/// Builds the label from Application.version, plus the build mode name when an expo manager
	/// exists, plus a second line naming the PC platform on desktop. For example, version 1.0 in
	/// Demo mode on desktop gives "v1.0 Demo" followed by a line ending in " Build".
	/// </summary>
	private void SetBuildVersion()
	{
		string buildVersion;
		string buildModeType = "";

		TG_ExpoBuildManager expoBuilder = TG_ExpoBuildManager.Instance;

		if (expoBuilder)
		{
			buildModeType = " " + expoBuilder.BuildModeType.ToString();
		}

		buildVersion = "v" + Application.version + buildModeType;

		TG_PlatformManager platformManager = TG_PlatformManager.Instance;

		if (TG_Static.currentPlatform == TG_Static.Platform.DEKSTOP)
		{
			buildVersion += "\n" + platformManager.pcPlatform.ToString() + " Build";
		}

		buildVersionText.text = buildVersion;
	}

	/// <summary>
	/// The first fade has zero duration, so the cover snaps to black at once. The prompt is enabled
	/// under it and revealed over 0.6 s. PRESS_ANY_KEY is set only after the reveal ends, so Update
	/// ignores keys while the fade runs.
	/// </summary>
	public void ShowPressAnyKey()
	{
		TG_GameStateManager.Instance.currentState = TG_GameStateManager.State.TWEENING;
		blackCoverPanel.gameObject.SetActive(true);
		blackCoverPanel.DOFade(1.0f, 0.0f).SetEase(Ease.Linear).OnComplete((() =>
		{
			pressAnyKeyPanel.SetActive(true);
			pressAnyKeyPanel.GetComponent<TG_BlinkingText>().StartFadeText();
			blackCoverPanel.DOFade(0.0f, 0.6f).SetEase(Ease.Linear).OnComplete((() =>
			{
				TG_GameStateManager.Instance.currentState = TG_GameStateManager.State.PRESS_ANY_KEY;
				blackCoverPanel.gameObject.SetActive(false);
			}));
		}));
	}

	/// <summary>
	/// Setting TWEENING first stops Update from calling this again on a second key press. Once the
	/// cover is black the prompt stops blinking, and OpenSelectProfile runs with zero duration, so
	/// its own fades take no time and the profile panel is already open when this fade reveals it.
	/// SELECT_PROFILE is set only at the very end.
	/// </summary>
	public void HidePressAnyKey()
	{
		TG_GameStateManager.Instance.currentState = TG_GameStateManager.State.TWEENING;
		blackCoverPanel.gameObject.SetActive(true);
		blackCoverPanel.DOFade(1.0f, 0.6f).SetEase(Ease.Linear).OnComplete((() =>
		{
			pressAnyKeyPanel.GetComponent<TG_BlinkingText>().StopFadeText();
			pressAnyKeyPanel.SetActive(false);
			OpenSelectProfile(0);
			blackCoverPanel.DOFade(0.0f, 0.6f).SetEase(Ease.Linear).OnComplete((() =>
			{
				blackCoverPanel.gameObject.SetActive(false);
				TG_GameStateManager.Instance.currentState = TG_GameStateManager.State.SELECT_PROFILE;
			}));
		}));
	}
	
	private void Update()
	{
		
		// Input is polled only in PRESS_ANY_KEY. Both keyboard keys through InControl's InputUtils
		// and any button on the active controller device count as a press.
		if (TG_GameStateManager.Instance.currentState == TG_GameStateManager.State.PRESS_ANY_KEY)
		{
			if (InControl.InputUtils.anyKeyDown || InControl.InputManager.ActiveDevice.AnyButtonWasPressed)
			{
				TG_AudioManager.Instance.PlayButtonClickSFX();
				HidePressAnyKey();
			}
		}
	}

	public void ButtonUp()
	{
		// Ignored while a tween or a confirmation pop-up is active.
		if (TG_GameStateManager.Instance.currentState == TG_GameStateManager.State.TWEENING || TG_GameStateManager.Instance.currentState == TG_GameStateManager.State.POP_UP_CONFIRMATION)
		{
			return;
		}
		
		if (TG_GameStateManager.Instance.currentState == TG_GameStateManager.State.MAIN_MENU)
		{
			// Walks upward, wraps to the bottom and skips inactive buttons. For example, with 5
			// buttons where button 4 is hidden, from index 0 it wraps to 4, finds it inactive and
			// stops at 3. At least one button must be active for the loop to end.
			do
			{
				if (buttonList[cursorIdx].gameObject.activeSelf)
				{
					ClearArrows(cursorIdx);
				}

				cursorIdx = cursorIdx - 1;

				if (cursorIdx < 0)
				{
					cursorIdx = buttonList.Count - 1;
				}
			} while (!buttonList[cursorIdx].gameObject.activeSelf);
			
			MouseOverManager(cursorIdx);
		}
		else if(TG_GameStateManager.Instance.currentState == TG_GameStateManager.State.OPTION_MAIN_MENU)
		{
			// Removed option entries are no longer in the list, so this wrap needs no active
			// check.
			optionButtonList[cursorMenuIdx].EventExitMouse();
			cursorMenuIdx = cursorMenuIdx - 1;

			if (cursorMenuIdx < 0)
			{
				cursorMenuIdx = optionButtonList.Count - 1;
			}
			optionButtonList[cursorMenuIdx].EventHoverMouse();
		}
		else if(TG_GameStateManager.Instance.currentState == TG_GameStateManager.State.EXTRAS_MAIN_MENU)
		{
			// Extras navigation is delegated; the panel returns the new index through the out
			// parameter, which writes straight back into cursorMenuIdx.
			extrasMenuPanel.ButtonUp(cursorMenuIdx, out cursorMenuIdx);
		}
		
	}
	
	/// <summary>
	/// Mirrors ButtonUp: moves toward the end, wraps to 0 past the last index, and skips inactive
	/// main-menu buttons.
	/// </summary>
	public void ButtonDown()
	{
		if (TG_GameStateManager.Instance.currentState == TG_GameStateManager.State.TWEENING || TG_GameStateManager.Instance.currentState == TG_GameStateManager.State.POP_UP_CONFIRMATION)
		{
			return;
		}

		if (TG_GameStateManager.Instance.currentState == TG_GameStateManager.State.MAIN_MENU)
		{
			do
			{
				
				if (buttonList[cursorIdx].gameObject.activeSelf)
				{
					ClearArrows(cursorIdx);
				}

				
				cursorIdx = cursorIdx + 1;

				if (cursorIdx >= buttonList.Count)
				{
					cursorIdx = 0;
				}
			} while (!buttonList[cursorIdx].gameObject.activeSelf);
		
			MouseOverManager(cursorIdx);
		}
		else if(TG_GameStateManager.Instance.currentState == TG_GameStateManager.State.OPTION_MAIN_MENU)
		{
			optionButtonList[cursorMenuIdx].EventExitMouse();
			cursorMenuIdx = cursorMenuIdx + 1;

			if (cursorMenuIdx >= optionButtonList.Count)
			{
				cursorMenuIdx = 0;
			}
			optionButtonList[cursorMenuIdx].EventHoverMouse();
		}
		else if(TG_GameStateManager.Instance.currentState == TG_GameStateManager.State.EXTRAS_MAIN_MENU)
		{
			extrasMenuPanel.ButtonDown(cursorMenuIdx, out cursorMenuIdx);
		}
	}

	/// <summary>
	/// Any negative idx, including the default -1, resets the options/extras cursor to 0.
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
	/// <summary>
	/// With a non-negative index the highlight moves there and cursorIdx follows; with the default
	/// -1 the current button is highlighted again. The previous highlight is not cleared here, so
	/// callers clear it first, as ButtonUp and ButtonDown do.
	/// </summary>
	public void MouseOverManager(int menuIdx = -1)
	{
		if (menuIdx >= 0)
		{
			buttonList[menuIdx].MouseHover();
			cursorIdx = menuIdx;
		}
		else
		{
			buttonList[cursorIdx].MouseHover();
		}
	}

	public void ClearArrows()
	{
		for (int i = 0; i < buttonList.Count; i++)
		{
			buttonList[i].MouseUnHover();
		}
	}
	
	/// <summary>
	/// Removes the highlight from a single button; stepping uses it so only the old position is
	/// cleared.
	/// </summary>
	public void ClearArrows(int menuIdx)
	{
		buttonList[menuIdx].MouseUnHover();
	}
	
	public void ClearOptionArrows()
	{
		for (int i = 0; i < optionButtonList.Count; i++)
		{
			optionButtonList[i].EventExitMouse();
		}
	}

	#region Main_Menu

	/// <summary>
	/// Order matters: SetMainMenuButton fills buttonsPanelRect from the chosen panel, so the
	/// resting x can only be read after it. Each call adds another quit listener to
	/// closeGameButton.
	/// </summary>
	public void Initialize()
	{
		coverPanel.SetActive(false);
		inputNameCanvasPanel.SetActive(false);
		blackCoverPanel.gameObject.SetActive(false);

		closeGameButton.onClick.AddListener((() =>
		{
			InitQuitGamePopUp();
		}));
		
		SetMainMenuButton();
		defaultButtonPanelPosition = buttonsPanelRect.anchoredPosition.x;
		closeOptionButton.InitButton((() =>
		{
			CloseMenu();
		}));
		
		InitBackgroundAndCameraMainMenuAnimation();
		InitProfileSelect();
		InitOpenModButton();
	}

	/// <summary>
	/// Places the cursor 0.1 s after the coroutine starts; Start and BackToMainMenu both use it.
	/// </summary>
	private IEnumerator DelayMainMenuCursor()
	{
		yield return new WaitForSeconds(0.1f);
		SetMainMenuCursor();
	}

	public void InitProfileSelect()
	{
		if (TG_ExpoBuildManager.Instance)
		{
			if (TG_ExpoBuildManager.Instance.BuildModeType != TG_ExpoBuildManager.BuildMode.Demo || TG_ExpoBuildManager.Instance.BuildModeType == TG_ExpoBuildManager.BuildMode.Expo)
			{
				TG_ProfileUIManager.Instance.ProfileDemoExpoBuild();
			}
			else
			{
				TG_ProfileUIManager.Instance.ProfileNormalBuild();
			}
		}
		else
		{
			// Without an expo manager the choice follows activeSaveLoadFeature. With saving on,
			// the normal profile UI is used; with it off, the demo/expo profile UI is used.
			if (TG_Static.activeSaveLoadFeature)
			{
				TG_ProfileUIManager.Instance.ProfileNormalBuild();
			}
			else
			{
				TG_ProfileUIManager.Instance.ProfileDemoExpoBuild();
			}
		}
	}

	/// <summary>
	/// Opens name entry behind the black cover, passing indexProfile (-1 by default) to
	/// TG_NameKeys.Initialize. This method does not set a state after the reveal.
	/// </summary>
	public void ShowEnterName(int indexProfile = -1, float duration = 0.6f)
	{
		TG_GameStateManager.Instance.currentState = TG_GameStateManager.State.TWEENING;
		
		blackCoverPanel.gameObject.SetActive(true);
		blackCoverPanel.DOFade(1.0f, duration).SetEase(Ease.Linear).OnComplete((() =>
		{
			TG_NameKeys.Instance.Initialize(indexProfile);
			inputNameCanvasPanel.SetActive(true);
			blackCoverPanel.DOFade(0.0f, duration).SetEase(Ease.Linear).OnComplete((() =>
			{
				blackCoverPanel.gameObject.SetActive(false);
			}));
		}));
	}
	/// <summary>
	/// Shows exactly one panel. Demo mode, or no expo manager with saving off, gives the demo
	/// panel. Expo mode gives the expo panel. Otherwise the normal panel is used when saving is
	/// enabled and the demo panel when it is not. Every branch sets currentMainMenuGamePanel, which
	/// the zero-duration fade at the end needs in order to make that panel's cover transparent at
	/// once.
	/// </summary>
	public void SetMainMenuButton()
	{
		// Options are trimmed first, so optionButtonList and removedOptionCount are ready before
		// any panel can open the options.
		InitMainMenuOptions();
		mainMenuGamePanel.gameObject.SetActive(false);
		mainMenuGamePanelExpo.gameObject.SetActive(false);
		mainMenuGamePanelDemo.gameObject.SetActive(false);

		if (TG_ExpoBuildManager.Instance)
		{
			if (TG_ExpoBuildManager.Instance.BuildModeType == TG_ExpoBuildManager.BuildMode.Demo)
			{
				MainMenuDemoBuild();
			}
			else
			{
				if (TG_ExpoBuildManager.Instance.BuildModeType == TG_ExpoBuildManager.BuildMode.Expo)
				{
					MainMenuExpoBuild();
				}
				else
				{
					// IF BUILD MODE  == NORMAL BUT FROM CONFIG ACTIVESAVELOAD == FALSE
					if (TG_Static.activeSaveLoadFeature)
					{
						MainMenuNormalBuild();
					}
					else
					{
						MainMenuDemoBuild();
					}
				}
			}
		}
		else
		{
			if (TG_Static.activeSaveLoadFeature)
			{
				MainMenuNormalBuild();
			}
			else
			{
				MainMenuDemoBuild();
			}
		}
		
		ClearArrows();

		DOTweenModuleUI.DOFade(currentMainMenuGamePanel.backgroundCoverPanel, 0.0f, 0.0f);
	}

	/// <summary>
	/// Acts only while the close button is visible. Confirming quits the application. Cancelling
	/// restores MAIN_MENU at the end of the frame through DelayClosePopUp rather than at once.
	/// </summary>
	public void InitQuitGamePopUp()
	{
		if (closeGameButton.gameObject.activeSelf)
		{
			TG_PopUpManager.Instance.SetPopUpConfirmation((() =>
			{
				Application.Quit();
			}), () =>
			{
				StartCoroutine(DelayClosePopUp());
			}, TG_Static.localizer.DirectLocalization("popUpUI/confirmationExitGamePopUp"), true, TG_PopUpManager.ConfirmationButton.NO);
		}
	}

	private IEnumerator DelayClosePopUp()
	{
		yield return new WaitForEndOfFrame();
		TG_GameStateManager.Instance.currentState = TG_GameStateManager.State.MAIN_MENU;
	}

	private void ShowCloseGameButton()
	{
		// The quit button is shown again only on desktop; other platforms keep it hidden.
		if (TG_Static.currentPlatform == TG_Static.Platform.DEKSTOP)
		{
			closeGameButton.gameObject.SetActive(true);
		}
	}
	
	private void HideCloseGameButton()
	{
		closeGameButton.gameObject.SetActive(false);
	}

	/// <summary>
	/// Fixed layout of the normal panel: 0 play or load, 1 endless, 2 extras, 3 options, 4
	/// prologue, and last continue. When PRODUCT_DLC_VER is 0 the prologue button is hidden and
	/// removed from the list. Continue is therefore found by Count - 1 rather than a fixed index,
	/// and the cursor then wraps over one fewer button.
	/// </summary>
	private void MainMenuNormalBuild()
	{
		mainMenuGamePanel.gameObject.SetActive(true);
		SetPlayOrLoadButton();
		mainMenuGamePanel.buttonList[1].InitButton((() =>
		{
			EndlessGameButton();
		}));
		mainMenuGamePanel.buttonList[2].InitButton((() =>
		{
			OpenExtras();
		}));
		mainMenuGamePanel.buttonList[3].InitButton((() =>
		{
			OpenOption();
		}));
		if (TG_Static.PRODUCT_DLC_VER > 0)
		{
			mainMenuGamePanel.buttonList[4].InitButton(() =>
			{
				PrologueGame();
			});
		}
		else
		{
			mainMenuGamePanel.buttonList[4].gameObject.SetActive(false);
			mainMenuGamePanel.buttonList.RemoveAt(4);
		}
		mainMenuGamePanel.buttonList[mainMenuGamePanel.buttonList.Count - 1].InitButton((() =>
		{
			ContinueGame();
		}));
		
		// SetContinueButton runs after the list is final, because it takes the last entry as the
		// continue button and stores that index in firstArrowidx.
		if (TG_Static.currentPlatform != TG_Static.Platform.DEKSTOP)
		{
			HideCloseGameButton();
		}
		
		SetContinueButton();
		
		// Records the options panel's resting position before it has ever moved; the options close
		// path slides back to this y.
		startPositionOptionsPanel = optionPanelRect.anchoredPosition;

		optionPanelRect.anchoredPosition = startPositionOptionsPanel;

		currentMainMenuGamePanel = mainMenuGamePanel;
		// buttonList and the panel references switch to this panel only here, after its buttons
		// are wired.
		buttonList = currentMainMenuGamePanel.buttonList;
		buttonsPanelGroup = currentMainMenuGamePanel.buttonsPanelGroup;
		buttonsPanelRect = currentMainMenuGamePanel.gameObject.GetComponent<RectTransform>();
		
		// Extras buttons are wired after the main panel. The gallery DLC entry is removed from the
		// extras panel when there is no DLC, before extrasMenuPanel.Init runs.
		InitOpenGalleryButton();
		InitOpenAchievementButton();
		InitBackExtrasButton();

		if (TG_Static.PRODUCT_DLC_VER > 0)
		{
			InitOpenGalleryDLCButton();
		}
		else
		{
			RemoveOpenGalleryDLCButton();
		}

		extrasMenuPanel.Init();
		
		TG_GameStateManager.Instance.currentState = TG_GameStateManager.State.MAIN_MENU;
	}

	private void MainMenuExpoBuild()
	{
		mainMenuGamePanelExpo.gameObject.SetActive(true);
		// OPTION_IDX becomes 2 for the expo panel. If the ini language list is empty or holds a
		// single blank entry, every language in TG_Static.languageList gets a button. Otherwise
		// only languages present in both lists get one, in languageList order; for example
		// languageList [A, B, C] with ini [C, A] yields buttons A then C.
		OPTION_IDX = 2;
		LOAD_GAME_IDX = -1;

		TG_MainMenuButtonExpoPanel expoPanel = mainMenuGamePanelExpo as TG_MainMenuButtonExpoPanel;
		for (int i = 0; i < TG_Static.languageList.Count; i++)
		{
			// lang is declared inside the loop body, so each button's lambda captures its own
			// language rather than the last one.
			string lang = TG_Static.languageList[i];
			if (TG_ExpoBuildManager.Instance.languageListFromIniFile.Count == 0 || TG_ExpoBuildManager.Instance.languageListFromIniFile.Count == 1 && string.IsNullOrEmpty(TG_ExpoBuildManager.Instance.languageListFromIniFile[0]))
			{
				expoPanel.CreateButton(lang, () =>
				{
					PlayGameExpoAction(lang);
				});
			}
			else if (TG_ExpoBuildManager.Instance.languageListFromIniFile.Count > 0)
			{
				foreach (string langIniFile in TG_ExpoBuildManager.Instance.languageListFromIniFile)
				{
					if (lang == langIniFile)
					{
						expoPanel.CreateButton(lang, () =>
						{
							PlayGameExpoAction(lang);
						});
					}
				}
			}
		}

		
		
		
		// The expo panel never shows the quit button. Since OPTION_IDX and EXTRAS_IDX are both 2
		// here, DoMoveButtonPanel takes its options branch for either code.
		HideCloseGameButton();
		
		SetMainMenubuttonPanelUIExpo();

		currentMainMenuGamePanel = mainMenuGamePanelExpo;
		buttonList = currentMainMenuGamePanel.buttonList;
		buttonsPanelGroup = currentMainMenuGamePanel.buttonsPanelGroup;
		buttonsPanelRect = currentMainMenuGamePanel.gameObject.GetComponent<RectTransform>();
		
		TG_GameStateManager.Instance.currentState = TG_GameStateManager.State.MAIN_MENU;
	}

	/// <summary>
	/// Applies the chosen language and resets progress, then under a black cover hands off to
	/// TG_NameKeys.InitializeAndSaveName(-1). The cover is not faded back here.
	/// </summary>
	private void PlayGameExpoAction(string language)
	{
		TG_Static.localizer.ChangeLanguage(language);
		TG_Static.ResetNewGame();
		TG_GameStateManager.Instance.currentState = TG_GameStateManager.State.TWEENING;
		blackCoverPanel.gameObject.SetActive(true);
		blackCoverPanel.DOFade(1.0f, 0.5f).SetEase(Ease.Linear).OnComplete((() =>
		{
			TG_NameKeys.Instance.InitializeAndSaveName(-1);
		}));
	}

	private void InitMainMenuOptions()
	{
		// On non-desktop platforms option entries 3 and 4 are removed before the list is cached,
		// which also sets removedOptionCount to 2.
		if (TG_Static.currentPlatform != TG_Static.Platform.DEKSTOP)
		{
			DeleteOptionsMenuButton(optionButtonPanel, 3, 4);
		}

		optionButtonList = optionButtonPanel.buttonList;
	}
	
	/// <summary>
	/// The demo panel has two buttons: 0 starts a new game into name entry and 1 opens options, so
	/// OPTION_IDX is set to 1. The state is set to MAIN_MENU at the start here, while the normal
	/// and expo panels set it at the end.
	/// </summary>
	private void MainMenuDemoBuild()
	{
		mainMenuGamePanelDemo.gameObject.SetActive(true);
		TG_GameStateManager.Instance.currentState = TG_GameStateManager.State.MAIN_MENU;

		OPTION_IDX = 1;
		LOAD_GAME_IDX = -1;

		mainMenuGamePanelDemo.buttonList[0].InitButton((() =>
		{
			TG_Static.ResetNewGame();
			TG_GameStateManager.Instance.currentState = TG_GameStateManager.State.TWEENING;
			blackCoverPanel.gameObject.SetActive(true);
			blackCoverPanel.DOFade(1.0f, 0.5f).SetEase(Ease.Linear).OnComplete((() =>
			{
				TG_NameKeys.Instance.Initialize(-1);
				inputNameCanvasPanel.SetActive(true);
				blackCoverPanel.DOFade(0.0f, 0.5f).SetEase(Ease.Linear).OnComplete((() =>
				{
					blackCoverPanel.gameObject.SetActive(false);
				}));
			}));
		}));
		mainMenuGamePanelDemo.buttonList[1].InitButton((() =>
		{
			OpenOption();
		}));

		// The quit button is hidden on console and mobile platforms; on desktop it keeps whatever
		// visibility it already has.
		if (TG_Static.currentPlatform == TG_Static.Platform.SWITCH || TG_Static.currentPlatform == TG_Static.Platform.PS4 || TG_Static.currentPlatform == TG_Static.Platform.XBOXONE || TG_Static.currentPlatform == TG_Static.Platform.ANDROID || TG_Static.currentPlatform == TG_Static.Platform.IOS)
		{
			HideCloseGameButton();
		}
		
		SetMainMenubuttonPanelUIDemo();

		startPositionOptionsPanel = optionPanelRect.anchoredPosition;

		optionPanelRect.anchoredPosition = startPositionOptionsPanel;
		
		currentMainMenuGamePanel = mainMenuGamePanelDemo;
		buttonList = currentMainMenuGamePanel.buttonList;
		buttonsPanelGroup = currentMainMenuGamePanel.buttonsPanelGroup;
		buttonsPanelRect = currentMainMenuGamePanel.gameObject.GetComponent<RectTransform>();
	}

	#region AdjustMainMenu
	
	public void AdjustMainMenuButton(TG_MainMenuButtonPanel mainMenuButtonPanel, params int[] indexesButton)
	{
		DeleteMainMenuButton(mainMenuButtonPanel, indexesButton);
	}

	/// <summary>
	/// Indexes are sorted ascending, then each is offset by the number already removed, because
	/// every RemoveAt shifts later buttons down by one. For example, indexes {4, 2} sort to {2, 4};
	/// after removing 2, the old button 4 sits at 3, which is 4 - 1. Indexes must be distinct and
	/// in range, and the array passed in is sorted in place. RefreshIndexButton runs once, after
	/// all removals.
	/// </summary>
	public void DeleteMainMenuButton(TG_MainMenuButtonPanel mainMenuButtonPanel, params int[] indexes)
	{
		System.Array.Sort(indexes);
		for (int i = 0; i < indexes.Length; i++)
		{
			int indexButton = indexes[i];
			mainMenuButtonPanel.buttonList[indexButton - i].gameObject.SetActive(false);
			mainMenuButtonPanel.buttonList.RemoveAt(indexButton - i);
		}
		
		mainMenuButtonPanel.RefreshIndexButton();
	}

	/// <summary>
	/// Uses the same sort-and-offset removal as DeleteMainMenuButton and also records how many
	/// entries were removed. That count is overwritten, not added to, on each call, and it shortens
	/// the options slide.
	/// </summary>
	public void DeleteOptionsMenuButton(TG_OptionsButtonPanel optionsButtonPanel, params int[] indexes)
	{
		System.Array.Sort(indexes);
		removedOptionCount = indexes.Length;
		for (int i = 0; i < indexes.Length; i++)
		{
			int indexButton = indexes[i];
			optionsButtonPanel.buttonList[indexButton - i].gameObject.SetActive(false);
			optionsButtonPanel.buttonList.RemoveAt(indexButton - i);
		}
		
		optionsButtonPanel.RefreshIndexButton();
	}
	
	#endregion

	#region Cursor
	
	/// <summary>
	/// Clears all highlights, then puts cursorIdx on firstArrowidx. The highlight is drawn only
	/// when a joystick is the active controller, but the index is set for mouse users too.
	/// </summary>
	public void SetMainMenuCursor()
	{
		ClearArrows();
		cursorIdx = firstArrowidx;
		if (TG_ControllerInputManager.Instance.CurrentTypeControllerState == TG_ControllerInputManager.ControllerType.JOYSTICK)
		{
			buttonList[cursorIdx].MouseHover();
		}
	}

	public void ResetMainMenuCursor()
	{
		// Highlights the current button again only if cursorIdx is inside buttonList's range.
		if (cursorIdx >= 0 && cursorIdx < buttonList.Count)
		{
			buttonList[cursorIdx].MouseHover();
		}
	}
	#endregion

	/// <summary>
	/// Under the black cover it closes the name entry, gallery and comic canvases, relabels the
	/// continue and play/load buttons from the current profile data, and schedules the cursor.
	/// MAIN_MENU is restored only when the 0.5 s reveal ends, while the cursor is placed 0.1 s into
	/// that reveal.
	/// </summary>
	public void BackToMainMenu()
	{
		blackCoverPanel.gameObject.SetActive(true);
		blackCoverPanel.DOFade(1.0f, 0.5f).SetEase(Ease.Linear).OnComplete((() =>
		{
			inputNameCanvasPanel.SetActive(false);
			extrasMenuPanel.galleryManager.galleryCanvasPanel.SetActive(false);
			extrasMenuPanel.comicMenuManager.comicCanvasPanel.SetActive(false);
			blackCoverPanel.DOFade(0.0f, 0.5f).SetEase(Ease.Linear).OnComplete((() =>
			{
				blackCoverPanel.gameObject.SetActive(false);
				TG_GameStateManager.Instance.currentState = TG_GameStateManager.State.MAIN_MENU;
			}));
			SetContinueButton();
			SetPlayOrLoadButton();
			StartCoroutine(DelayMainMenuCursor());
		}));
	}
	
	/// <summary>
	/// Like BackToMainMenu, but it also closes the achievements panel and returns to
	/// EXTRAS_MAIN_MENU; main-menu labels are not refreshed.
	/// </summary>
	public void BackToMainMenuToExtrasMenu()
	{
		blackCoverPanel.gameObject.SetActive(true);
		blackCoverPanel.DOFade(1.0f, 0.5f).SetEase(Ease.Linear).OnComplete((() =>
		{
			inputNameCanvasPanel.SetActive(false);
			extrasMenuPanel.galleryManager.galleryCanvasPanel.SetActive(false);
			extrasMenuPanel.comicMenuManager.comicCanvasPanel.SetActive(false);
			extrasMenuPanel.achievementMenuManager.gameObject.SetActive(false);
			blackCoverPanel.DOFade(0.0f, 0.5f).SetEase(Ease.Linear).OnComplete((() =>
			{
				blackCoverPanel.gameObject.SetActive(false);
				TG_GameStateManager.Instance.currentState = TG_GameStateManager.State.EXTRAS_MAIN_MENU;
			}));
		}));
	}

	#region Continue Button

	/// <summary>
	/// Always reads the last button of mainMenuGamePanel. Continue is shown only when the chapter
	/// data allows it and no expo manager exists. A missing or cleared quick save calls
	/// ResetNewGame and labels the button play game; any other status labels it continue.
	/// firstArrowidx follows: with 6 buttons it becomes 5 when shown and 0 when hidden.
	/// </summary>
	public void SetContinueButton()
	{
		TG_MainMenuButton continueButton = mainMenuGamePanel.buttonList[mainMenuGamePanel.buttonList.Count - 1];

		string currentContentKey = TG_Static.currentContentData.key;
		TG_SpecificChapterProfileData chapterData =  TG_Static.profileData.GetSpecificChapterData(currentContentKey);
		QuickSaveDataStatus quickSaveStatus = TG_SaveLoadManager.ValidateQuickSaveData(chapterData.QuickSaveData);

		if (chapterData.ShowContinue && TG_ExpoBuildManager.Instance == null)
		{
			if (quickSaveStatus == QuickSaveDataStatus.NULL || quickSaveStatus == QuickSaveDataStatus.GAME_CLEARED)
			{
				TG_Static.ResetNewGame();
				continueButton.textComponentToMove.GetComponent<Localize>().SetTerm("generalUI/playGame");
			}
			else
			{
				continueButton.textComponentToMove.GetComponent<Localize>().SetTerm("generalUI/continue");
			}
			continueButton.gameObject.SetActive(true);
			firstArrowidx = mainMenuGamePanel.buttonList.Count - 1;
		}
		else
		{
			continueButton.gameObject.SetActive(false);
			firstArrowidx = 0;
		}
	}
	#endregion

	private void SetMainMenubuttonPanelUIExpo()
	{
		firstArrowidx = 0;
	}
	
	private void SetMainMenubuttonPanelUIDemo()
	{
		firstArrowidx = 0;
	}

	private void InitBackgroundAndCameraMainMenuAnimation()
	{
		SetMainMenuBackground(TG_Static.currentContentData);
	}

	/// <summary>
	/// Applies the content's sprite and color, then reuses or instantiates its background under
	/// backgroundPanel and moves it to the last sibling so it draws over the others. The previous
	/// background is switched off before the new one is switched on, so selecting the same key
	/// again leaves it active.
	/// </summary>
	public void SetMainMenuBackground(TG_GameContentDataScriptableObject gameContentData)
	{
		backgroundImage.sprite = gameContentData.backgroundSprite;
		backgroundImage.color = gameContentData.backgrounColor;
		TG_MainMenuBackgroundUI mainMenuBackgroundUI;
		if (!backgroundGameObjectDic.ContainsKey(gameContentData.key))
		{
			mainMenuBackgroundUI = Instantiate(gameContentData.menuBackgroundUIPrefab, backgroundPanel);
			mainMenuBackgroundUI.transform.SetAsLastSibling();
			backgroundGameObjectDic.Add(gameContentData.key, mainMenuBackgroundUI);
		}
		else
		{
			mainMenuBackgroundUI = backgroundGameObjectDic[gameContentData.key];
			mainMenuBackgroundUI.transform.SetAsLastSibling();
		}
		
		if (lastActiveBackground != null)
		{
			lastActiveBackground.SetActive(false);
		}
		SetMainMenuCameraRender(mainMenuBackgroundUI);
		lastActiveBackground = mainMenuBackgroundUI.gameObject;
		mainMenuBackgroundUI.gameObject.SetActive(true);
		
	}

	/// <summary>
	/// Binds each camera render to a panel of the background, and renders past the panel count fall
	/// back to panel 0. For example, 3 renders and 2 panels give panels 0, 1, 0. A background with
	/// no panels leaves every render unchanged.
	/// </summary>
	public void SetMainMenuCameraRender(TG_MainMenuBackgroundUI mainMenuBackgroundUI)
	{
		TG_MainMenuCameraPanel[] mainMenuCameraPanels = mainMenuBackgroundUI.mainMenuCameraPanels;
		int length = mainMenuCameraPanels.Length;
		if (length > 0)
		{
			for (int i = 0; i < mainMenuCameraRenderArray.Length; i++)
			{
				if (i < length)
				{
					mainMenuCameraRenderArray[i].SetMainMenuCameraPanel(mainMenuCameraPanels[i]);
				}
				else
				{
					mainMenuCameraRenderArray[i].SetMainMenuCameraPanel(mainMenuCameraPanels[0]);
				}
			}
		}
	}

	#endregion

	#region Buttons

	public void ContinueGame()
	{
		StartCoroutine(DOContinueGame());
	}

	/// <summary>
	/// The quick save is validated only after the screen is black. A missing or cleared save starts
	/// the opening scene from the first daily data. Otherwise the in-game scene loads with daily
	/// data chosen by status: the saved day when valid (also setting isLoadGame to int.MaxValue),
	/// MaxDayReached - 1 for a jump to the farthest day, or the saved day for a jump to day start.
	/// Any other status loads without changing the daily data.
	/// </summary>
	private IEnumerator DOContinueGame()
	{
		TG_GameStateManager.Instance.currentState = TG_GameStateManager.State.TWEENING;
		string currentContentKey = TG_Static.currentContentData.key;
		TG_SpecificChapterProfileData chapterProfileData = TG_Static.profileData.GetSpecificChapterData(currentContentKey);
		
		blackCoverPanel.gameObject.SetActive(true);
		yield return blackCoverPanel.DOFade(1.0f, 0.6f).SetEase(Ease.Linear).WaitForCompletion();
		
		QuickSaveDataStatus quickSaveStatus = TG_SaveLoadManager.ValidateQuickSaveData(chapterProfileData.QuickSaveData);
		Debug.Log("status : " + quickSaveStatus);
		
		if (quickSaveStatus == QuickSaveDataStatus.NULL || quickSaveStatus == QuickSaveDataStatus.GAME_CLEARED)
		{
			TG_Static.SetScriptableDailyData(TG_Static.currentContentData.scriptableDailyDatas[0]);
			// Waits one frame after setting the daily data before the asynchronous scene change
			// starts.
			yield return null;
			TG_ChangeScreen.Instance.ChangeScreenAsync(TG_Static.SCENE_OPENING_SCENE, false, false, false, false,
				0.6f, FADE_DURATION, 0f);
		}
		else
		{
			if (quickSaveStatus == QuickSaveDataStatus.VALID)
			{
				TG_Static.SetScriptableDailyData(chapterProfileData.QuickSaveData.CurrentDay);
				TG_Static.isLoadGame = int.MaxValue;
			}
			else if (quickSaveStatus == QuickSaveDataStatus.JUMP_TO_FARTHEST_REACHED_DAY)
			{
				TG_Static.SetScriptableDailyData(chapterProfileData.MaxDayReached - 1);
			}
			else if (quickSaveStatus == QuickSaveDataStatus.JUMP_TO_DAY_START)
			{
				TG_Static.SetScriptableDailyData(chapterProfileData.QuickSaveData.CurrentDay);
			}
			yield return null;
			TG_ChangeScreen.Instance.ChangeScreenAsync(TG_Static.SCENE_INGAME, false, true, false, false,
				0.6f, FADE_DURATION, 0f);
		}
	}
	
	public void PrologueGame()
	{
		StartCoroutine(DOPrologueGame());
	}

	/// <summary>
	/// Switches the content to the dlc3 entry before fading; if that key is absent, TryGetValue
	/// yields null for the content data. The in-game scene loads one frame after the daily data is
	/// set.
	/// </summary>
	private IEnumerator DOPrologueGame()
	{
		TG_Static.gameContentDatas.TryGetValue("dlc3", out TG_GameContentDataScriptableObject gameContentData);
		TG_Static.SetGameContentData(gameContentData);
		TG_GameStateManager.Instance.currentState = TG_GameStateManager.State.TWEENING;
		blackCoverPanel.gameObject.SetActive(true);
		yield return blackCoverPanel.DOFade(1.0f, 0.6f).SetEase(Ease.Linear).WaitForCompletion();
		
		TG_Static.SetScriptableDailyData(99);
		yield return null;
		TG_ChangeScreen.Instance.ChangeScreenAsync(TG_Static.SCENE_INGAME, false, true, false, false,
			0.6f, FADE_DURATION, 0f);
	}
	
	public void InvokeButton()
	{
		// Blocked during TWEENING and CONFIRMATION_EXIT_GAME. In MAIN_MENU the highlighted
		// button's onClick fires only if it is interactable, and DisableOtherMainMenu turns that
		// off while a sub-menu is open. In EXTRAS_MAIN_MENU the extras panel handles the press;
		// other states do nothing here.
		if (TG_GameStateManager.Instance.currentState == TG_GameStateManager.State.TWEENING || TG_GameStateManager.Instance.currentState == TG_GameStateManager.State.CONFIRMATION_EXIT_GAME)
		{
			return;
		}

		if (TG_GameStateManager.Instance.currentState == TG_GameStateManager.State.MAIN_MENU)
		{
			if (buttonList[cursorIdx].button.interactable)
			{
				buttonList[cursorIdx].button.onClick.Invoke();
			}
		}
		else if(TG_GameStateManager.Instance.currentState == TG_GameStateManager.State.EXTRAS_MAIN_MENU)
		{
			extrasMenuPanel.InvokeButton(cursorMenuIdx);
		}
	}
	
	/// <summary>
	/// When the chapter can continue, button 0 of the normal panel opens the load screen and is
	/// labelled load game; otherwise it starts a new game. The action is chosen when this runs, so
	/// it must be called again after ShowContinue changes, as BackToMainMenu does.
	/// </summary>
	public void SetPlayOrLoadButton()
	{
		System.Action actionPlayButton = null;
		
		string currentContentKey = TG_Static.currentContentData.key;
		TG_SpecificChapterProfileData chapterProfileData = TG_Static.profileData.GetSpecificChapterData(currentContentKey);
		
		if (chapterProfileData.ShowContinue)
		{
			actionPlayButton = (() =>
				{
					OpenLoadGame();
				});
			mainMenuGamePanel.buttonList[0].textComponentToMove.GetComponent<Localize>().SetTerm("generalUI/loadGame");
		}
		else
		{
			actionPlayButton = (() =>
			{
				PlayGameButton();
			});
			mainMenuGamePanel.buttonList[0].textComponentToMove.GetComponent<Localize>().SetTerm("generalUI/playGame");
		}
		
		mainMenuGamePanel.buttonList[0].InitButton((() =>
		{
			actionPlayButton();
		}));
	}

	/// <summary>
	/// The new-game statistic is recorded at once, while the fade to black is still running; the
	/// opening scene loads only after the fade completes.
	/// </summary>
	public void PlayGameButton()
	{
		TG_Static.ResetNewGame();
		TG_GameStateManager.Instance.currentState = TG_GameStateManager.State.TWEENING;
		blackCoverPanel.gameObject.SetActive(true);
		blackCoverPanel.DOFade(1.0f, 0.6f).SetEase(Ease.Linear).OnComplete((() =>
		{
			TG_ChangeScreen.Instance.ChangeScreen(TG_Static.SCENE_OPENING_SCENE, false, false, false, false, 0.6f, FADE_DURATION, 0.5f);
		}));
		TG_Static.profileData.AddGameStatisticProgress(TG_GameStatisticData.ConvertToKey(TG_GameStatisticType.PLAY_NEW_GAME, ""), 1);
	} 
	/// <summary>
	/// Loads the endless mode scene by name after a 0.6 s fade to black; no ResetNewGame is made
	/// here.
	/// </summary>
	public void EndlessGameButton()
	{
		TG_GameStateManager.Instance.currentState = TG_GameStateManager.State.TWEENING;
		blackCoverPanel.gameObject.SetActive(true);
		blackCoverPanel.DOFade(1.0f, 0.6f).SetEase(Ease.Linear).OnComplete((() =>
		{
			TG_ChangeScreen.Instance.ChangeScreenAsync("EndlessModeScene", false, true, false, false, 0.6f, FADE_DURATION, 0f);
		}));
	}

	/// <summary>
	/// Calls saveMenuManager.OnClickSaveLoad(false) while the screen is black. The state stays
	/// TWEENING; this method does not restore it.
	/// </summary>
	public void OpenLoadGame()
	{
		TG_GameStateManager.Instance.currentState = TG_GameStateManager.State.TWEENING;
		blackCoverPanel.gameObject.SetActive(true);
		blackCoverPanel.DOFade(1.0f, 0.6f).SetEase(Ease.Linear).OnComplete((() =>
		{
			saveMenuManager.OnClickSaveLoad(false);
			blackCoverPanel.DOFade(0.0f, 0.6f).SetEase(Ease.Linear).OnComplete((() =>
			{
				blackCoverPanel.gameObject.SetActive(false);
			}));
		}));
	}
	
	/// <summary>
	/// duration applies to both the fade in and the fade out; HidePressAnyKey passes 0, so both are
	/// instant.
	/// </summary>
	public void OpenSelectProfile(float duration = 0.6f)
	{
		TG_GameStateManager.Instance.currentState = TG_GameStateManager.State.TWEENING;
		blackCoverPanel.gameObject.SetActive(true);
		blackCoverPanel.DOFade(1.0f, duration).SetEase(Ease.Linear).OnComplete((() =>
		{
			TG_ProfileUIManager.Instance.OpenProfilePanel();
			blackCoverPanel.DOFade(0.0f, duration).SetEase(Ease.Linear).OnComplete((() =>
			{
				blackCoverPanel.gameObject.SetActive(false);
			}));
		}));
	}

	/// <summary>
	/// Hides the profile menu and every main button except the options button, then starts the
	/// slide. The options branch of DoMoveButtonPanel computes its y target from
	/// OPEN_OPTION_POSITION rather than from the goal passed here.
	/// </summary>
	public void OpenOption()
	{
		TG_GameStateManager.Instance.currentState = TG_GameStateManager.State.TWEENING;
		TG_ProfileUIManager.Instance.HideProfileMenu();
		DisableOtherMainMenu(OPTION_IDX);
		HideCloseGameButton();
		MoveButtonPanel(OPEN_MENU_POSITION, OPTION_IDX);
	}
	
	/// <summary>
	/// Same as OpenOption for the extras button; here goal is the y that the extras panel slides
	/// to.
	/// </summary>
	public void OpenExtras()
	{
		TG_GameStateManager.Instance.currentState = TG_GameStateManager.State.TWEENING;
		TG_ProfileUIManager.Instance.HideProfileMenu();
		DisableOtherMainMenu(EXTRAS_IDX);
		HideCloseGameButton();
		MoveButtonPanel(OPEN_EXTRAS_MENU_POSITION, EXTRAS_IDX);
	}
	
	/// <summary>
	/// Wires the extras panel's gallery button only when the panel has one.
	/// </summary>
	public void InitOpenGalleryButton()
	{
		TG_MainMenuButton galleryButton = extrasMenuPanel.GetButton(TG_ExtrasMenuPanelUI.ExtraButton.GALLERY);
		if (galleryButton != null)
		{
			galleryButton.InitButton(() => { OpenGallery(); });
		}
	}
	
	public void InitOpenGalleryDLCButton()
	{
		TG_MainMenuButton galleryDLCButton = extrasMenuPanel.GetButton(TG_ExtrasMenuPanelUI.ExtraButton.GALLERY_DLC);
		if (galleryDLCButton != null)
		{
			galleryDLCButton.InitButton(() => { OpenGalleryDLC(); });
		}
	}
	
	public void RemoveOpenGalleryDLCButton()
	{
		extrasMenuPanel.RemoveButton(TG_ExtrasMenuPanelUI.ExtraButton.GALLERY_DLC);
	}

	/// <summary>
	/// SetUpdate(true) makes both fades run on unscaled time, so they proceed even when
	/// Time.timeScale is 0. The gallery canvas is enabled and initialized while the screen is
	/// black.
	/// </summary>
	public void OpenGallery()
	{
		TG_GameStateManager.Instance.currentState = TG_GameStateManager.State.TWEENING;
		blackCoverPanel.gameObject.SetActive(true);
		blackCoverPanel.DOFade(1.0f, 0.5f).SetUpdate(true).SetEase(Ease.Linear).OnComplete((() =>
		{
			extrasMenuPanel.galleryManager.galleryCanvasPanel.SetActive(true);
			extrasMenuPanel.galleryManager.Initialize(0);
			blackCoverPanel.DOFade(0.0f, 0.5f).SetUpdate(true).SetEase(Ease.Linear).OnComplete((() =>
			{
				blackCoverPanel.gameObject.SetActive(false);
			}));
		}));
	}
	
	/// <summary>
	/// Same as OpenGallery, but calls galleryManager.Initialize with 1 instead of 0.
	/// </summary>
	public void OpenGalleryDLC()
	{
		TG_GameStateManager.Instance.currentState = TG_GameStateManager.State.TWEENING;
		blackCoverPanel.gameObject.SetActive(true);
		blackCoverPanel.DOFade(1.0f, 0.5f).SetUpdate(true).SetEase(Ease.Linear).OnComplete((() =>
		{
			extrasMenuPanel.galleryManager.galleryCanvasPanel.SetActive(true);
			extrasMenuPanel.galleryManager.Initialize(1);
			blackCoverPanel.DOFade(0.0f, 0.5f).SetUpdate(true).SetEase(Ease.Linear).OnComplete((() =>
			{
				blackCoverPanel.gameObject.SetActive(false);
			}));
		}));
	}

	public void InitOpenComicButton()
	{
	}

	/// <summary>
	/// Same cover pattern as the gallery; the comic canvas is enabled and initialized while black.
	/// </summary>
	public void OpenComic()
	{
		TG_GameStateManager.Instance.currentState = TG_GameStateManager.State.TWEENING;
		blackCoverPanel.gameObject.SetActive(true);
		blackCoverPanel.DOFade(1.0f, 0.5f).SetUpdate(true).SetEase(Ease.Linear).OnComplete((() =>
		{
			extrasMenuPanel.comicMenuManager.comicCanvasPanel.SetActive(true);
			extrasMenuPanel.comicMenuManager.Initialize();
			blackCoverPanel.DOFade(0.0f, 0.5f).SetUpdate(true).SetEase(Ease.Linear).OnComplete((() =>
			{
				blackCoverPanel.gameObject.SetActive(false);
			}));
		}));
	}

	public void InitOpenAchievementButton()
	{
		
		TG_MainMenuButton achievementButton = extrasMenuPanel.GetButton(TG_ExtrasMenuPanelUI.ExtraButton.ACIEVEMENTS);

		if (achievementButton)
		{
			achievementButton.InitButton((() =>
			{
				OpenAchievement();
			}));
		}
	}
	
	/// <summary>
	/// Init runs before the fade, the panel is enabled while the screen is black, and its first
	/// button is selected only after the reveal finishes.
	/// </summary>
	public void OpenAchievement()
	{
		TG_GameStateManager.Instance.currentState = TG_GameStateManager.State.TWEENING;
		extrasMenuPanel.achievementMenuManager.Init();
		blackCoverPanel.gameObject.SetActive(true);
		blackCoverPanel.DOFade(1.0f, 0.5f).SetUpdate(true).SetEase(Ease.Linear).OnComplete((() =>
		{
			extrasMenuPanel.achievementMenuManager.gameObject.SetActive(true);
			blackCoverPanel.DOFade(0.0f, 0.5f).SetUpdate(true).SetEase(Ease.Linear).OnComplete((() =>
			{
				blackCoverPanel.gameObject.SetActive(false);
				extrasMenuPanel.achievementMenuManager.SelectFirstButton();
			}));
		}));
	}
	
	public void InitSwitchEpisodeButton()
	{
		// Wires the switch-episode button only when it is assigned and no expo manager is present.
		if (switchEpisodeButton != null && TG_ExpoBuildManager.Instance == null)
		{
			switchEpisodeButton.AddButtonOnClick(OpenSwitchEpisode, false);
			switchEpisodeUI.InitEpisodeButton();
		}
	}

	/// <summary>
	/// Same cover pattern; the first episode button is selected after the reveal.
	/// </summary>
	public void OpenSwitchEpisode()
	{
		TG_GameStateManager.Instance.currentState = TG_GameStateManager.State.TWEENING;
		blackCoverPanel.gameObject.SetActive(true);
		blackCoverPanel.DOFade(1.0f, 0.5f).SetUpdate(true).SetEase(Ease.Linear).OnComplete((() =>
		{
			switchEpisodeUI.switchEpisodeCanvasPanel.gameObject.SetActive(true);
			blackCoverPanel.DOFade(0.0f, 0.5f).SetUpdate(true).SetEase(Ease.Linear).OnComplete((() =>
			{
				blackCoverPanel.gameObject.SetActive(false);
				switchEpisodeUI.SelectFirstButton();
			}));
		}));
	}

	public void InitOpenModButton()
	{
		// When mods are inactive the button is hidden. When they are active, OpenModUI is attached
		// if the button is assigned.
		if (TG_ModsManager.Instance.active)
		{
			if (openModMenuButton)
			{
				openModMenuButton.AddButtonOnClick(OpenModUI, true);
			}
		}
		else
		{
			openModMenuButton?.gameObject.SetActive(false);
		}
	}

	public void SetActiveModButton(bool isActive)
	{
		// isActive takes effect only while mods are active; otherwise the button is forced hidden.
		if (TG_ModsManager.Instance.active)
		{
			openModMenuButton?.gameObject.SetActive(isActive);
		}
		else
		{
			openModMenuButton?.gameObject.SetActive(false);
		}
	}
	
	public void OpenModUI()
	{
		// Sets TWEENING through the controller input manager's state manager reference, not
		// through TG_GameStateManager.Instance. modMenuPanel.Open runs while the screen is black.
		TG_ControllerInputManager.Instance.gameStateManager.currentState = TG_GameStateManager.State.TWEENING;
		blackCoverPanel.gameObject.SetActive(true);
		blackCoverPanel.DOFade(1.0f, 0.5f).SetUpdate(true).SetEase(Ease.Linear).OnComplete((() =>
		{
			modMenuPanel.Open();
			blackCoverPanel.DOFade(0.0f, 0.5f).SetUpdate(true).SetEase(Ease.Linear).OnComplete((() =>
			{
				blackCoverPanel.gameObject.SetActive(false);
			}));
		}));
	}

	public void InitBackExtrasButton()
	{
		// The extras back button uses CloseMenu, the same close path as the options close button.
		TG_MainMenuButton backButton = extrasMenuPanel.GetButton(TG_ExtrasMenuPanelUI.ExtraButton.BACK);

		if (backButton)
		{
			backButton.InitButton((() =>
			{
				CloseMenu();
			}));
		}
	}

	#endregion


	#region Panel Movement

	/// <summary>
	/// Passes 100, which equals MAIN_MENU_IDX, so DoMoveButtonPanel takes its close path and slides
	/// the buttons back to the x recorded in Initialize.
	/// </summary>
	public void CloseMenu()
	{
		TG_GameStateManager.Instance.currentState = TG_GameStateManager.State.TWEENING;
		MoveButtonPanel(defaultButtonPanelPosition, 100);
		TG_ProfileUIManager.Instance.UpdateProfileNameUI();
	}

	public void DisableOtherMainMenu(int except)
	{
		// Fades and disables every button except the one at except; passing -1 matches no index
		// and disables all of them.
		for (int i = 0; i < buttonList.Count; i++)
		{
			if (i != except)
			{
				buttonList[i].SetAlphaButtonGroup(0.0f);
				buttonList[i].button.interactable = false;
			}
		}
	}
	
	/// <summary>
	/// With an index, only that button's alpha returns to 1 and it stays non-interactable; the
	/// close path uses this while the state is still TWEENING. With no index, every button is
	/// restored, MAIN_MENU is set, the options/extras cursor resets to 0, the profile menu
	/// reappears and the continue button is checked again.
	/// </summary>
	public void EnableMainMenu(int only = -1)
	{
		ClearArrows();
		
		if (only >= 0)
		{
			buttonList[only].SetAlphaButtonGroup(1.0f);
		}
		else
		{
			TG_GameStateManager.Instance.currentState = TG_GameStateManager.State.MAIN_MENU;
			cursorMenuIdx = 0;
			for (int i = 0; i < buttonList.Count; i++)
			{
				buttonList[i].SetAlphaButtonGroup(1.0f);
				buttonList[i].button.interactable = true;
			}

			TG_ProfileUIManager.Instance.ShowProfileMenu();
			SetContinueButton();
			
		}
	}


	public void MoveButtonPanel(float goal, int menuIdx)
	{
		StartCoroutine(DoMoveButtonPanel(goal, menuIdx));
	}
	
	public void ClearOptionArrow()
	{
		for (int i = 0; i < optionButtonList.Count; i++)
		{
			optionButtonList[i].EventExitMouse();
		}
	}
	
	/// <summary>
	/// Highlights the first option only for a joystick; with a mouse no option is highlighted until
	/// hovered.
	/// </summary>
	public void InitOptionArrow()
	{
		ClearOptionArrow();
		if (TG_ControllerInputManager.Instance.CurrentTypeControllerState == TG_ControllerInputManager.ControllerType.JOYSTICK)
		{
			optionButtonList[0].EventHoverMouse();
		}
	}

	/// <summary>
	/// Redraws the highlight at cursorMenuIdx, which must be within optionButtonList.
	/// </summary>
	public void ResetOptionArrow()
	{
		ClearOptionArrow();
		optionButtonList[cursorMenuIdx].EventHoverMouse();
	}
	/// <summary>
	/// menuIdx selects the path, and the branches are tested in the order MAIN_MENU_IDX,
	/// OPTION_IDX, EXTRAS_IDX, so when the last two are equal (expo build) the options path wins.
	/// Each path leaves the state at TWEENING until its last step sets MAIN_MENU, OPTION_MAIN_MENU
	/// or EXTRAS_MAIN_MENU.
	/// </summary>
	private IEnumerator DoMoveButtonPanel(float goal, int menuIdx)
	{
		if (menuIdx == MAIN_MENU_IDX)
		{
			ClearOptionArrow();
			coverPanel.SetActive(true);
			if (openOption)
			{
				// Settings are saved before the options panel retracts. Content and line fade out
				// together, but only the content fade is awaited. After a 0.1 s pause the panel
				// slides back to its start y, and its callback restores only the options button's
				// alpha.
				TG_SaveLoadManager.SaveSettingData();
				lineOption.DOFade(0.0f, FADE_DURATION).SetEase(Ease.Linear);
				yield return optionsContent.DOFade(0.0f, FADE_DURATION).SetEase(Ease.Linear).WaitForCompletion();
				yield return new WaitForSeconds(0.1f); 
				yield return optionPanelRect.DOAnchorPosY(startPositionOptionsPanel.y, 0.6f).OnComplete(() =>
				{
					coverPanel.SetActive(false);
					optionCanvasPanel.SetActive(false);
					openOption = false;
					EnableMainMenu(OPTION_IDX);
				}).WaitForCompletion();
			} 
			else if (openExtras)
			{
				// The extras close mirrors the options close, sliding the extras panel to
				// DEFAULT_EXTRAS_MENU_POSITION; no settings are saved.
				extrasMenuPanel.lineExtras.DOFade(0.0f, FADE_DURATION).SetEase(Ease.Linear);
				yield return extrasMenuPanel.extrasContent.DOFade(0.0f, FADE_DURATION).SetEase(Ease.Linear).WaitForCompletion();
				yield return new WaitForSeconds(0.1f); 
				yield return extrasMenuPanel.extrasPanelRect.DOAnchorPosY(DEFAULT_EXTRAS_MENU_POSITION, 0.6f).OnComplete(() =>
				{
					coverPanel.SetActive(false);
					extrasMenuPanel.extrasPanelRect.gameObject.SetActive(false);
					openExtras = false;
					EnableMainMenu(EXTRAS_IDX);
				}).WaitForCompletion();
			}
			
			
			
			// With neither sub-panel open, only this part runs. The cover fades out while the
			// button group slides back along anchored x. After that the quit button returns on
			// desktop, and EnableMainMenu restores every button and MAIN_MENU.
			DOTweenModuleUI.DOFade(currentMainMenuGamePanel.backgroundCoverPanel, 0.0f, 0.9f);
			buttonsPanelGroup.SetActive(true);
			yield return buttonsPanelRect.DOAnchorPosX(goal, 0.9f).WaitForCompletion();
			ShowCloseGameButton();
			EnableMainMenu();
			if (TG_ControllerInputManager.Instance.CurrentTypeControllerState == TG_ControllerInputManager.ControllerType.JOYSTICK)
			{
				buttonList[cursorIdx].MouseHover();
			}
		}
		else if (menuIdx == OPTION_IDX)
		{
			// Contents start invisible so they can fade in after the slide. The button panel moves
			// in world space to stopPositionPanel's x, while closing uses anchored x, so the
			// return depends on defaultButtonPanelPosition and not on this point.
			optionsContent.alpha = 0.0f;
			lineOption.alpha = 0.0f;
			DOTweenModuleUI.DOFade(currentMainMenuGamePanel.backgroundCoverPanel, 1.0f, 0.9f);
			yield return buttonsPanelRect.DOMoveX(stopPositionPanel.transform.position.x, 0.9f).OnComplete(() =>
			{
				DisableOtherMainMenu(-1);
				buttonsPanelGroup.SetActive(false);
			}).WaitForCompletion();
			InitOptionArrow();
			coverPanel.SetActive(true);
			// The options slide is shortened by OPTION_SIZE per removed entry: with 2 entries
			// removed the target is 648 - 2 * 50 = 548.
			float yOptionGoal = OPEN_OPTION_POSITION - removedOptionCount * OPTION_SIZE;
			// This tween is not awaited, so optionCanvasPanel is enabled in the same frame the
			// slide starts. openOption and OPTION_MAIN_MENU are set only when the slide completes.
			optionPanelRect.DOAnchorPosY(yOptionGoal, 0.6f).OnComplete(() =>
			{
				optionMainMenuManager.RefreshLanguageContentUI();
				coverPanel.SetActive(false);
				
				optionsContent.DOFade(1.0f, FADE_DURATION).SetEase(Ease.Linear);
				lineOption.DOFade(1.0f, FADE_DURATION).SetEase(Ease.Linear);
				openOption = true;
				TG_GameStateManager.Instance.currentState = TG_GameStateManager.State.OPTION_MAIN_MENU;
			});
			optionCanvasPanel.SetActive(true);
		}
		else if (menuIdx == EXTRAS_IDX)
		{
			// Same sequence for extras, except that the y target is goal
			// (OPEN_EXTRAS_MENU_POSITION from OpenExtras) and extrasMenuPanel places its own first
			// highlight.
			extrasMenuPanel.extrasContent.alpha = 0.0f;
			extrasMenuPanel.lineExtras.alpha = 0.0f;
			DOTweenModuleUI.DOFade(currentMainMenuGamePanel.backgroundCoverPanel, 1.0f, 0.9f);
			yield return buttonsPanelRect.DOMoveX(stopPositionPanel.transform.position.x, 0.9f).OnComplete(() =>
			{
				DisableOtherMainMenu(-1);
				buttonsPanelGroup.SetActive(false);
			}).WaitForCompletion();
			extrasMenuPanel.InitOptionArrow();
			coverPanel.SetActive(true);
			extrasMenuPanel.extrasPanelRect.DOAnchorPosY(goal, 0.6f).OnComplete(() =>
			{
				coverPanel.SetActive(false);
				
				extrasMenuPanel.extrasContent.DOFade(1.0f, FADE_DURATION).SetEase(Ease.Linear);
				extrasMenuPanel.lineExtras.DOFade(1.0f, FADE_DURATION).SetEase(Ease.Linear);
				openExtras = true;
				TG_GameStateManager.Instance.currentState = TG_GameStateManager.State.EXTRAS_MAIN_MENU;
			});
			extrasMenuPanel.extrasPanelRect.gameObject.SetActive(true);
		}
	}




	#endregion
}
