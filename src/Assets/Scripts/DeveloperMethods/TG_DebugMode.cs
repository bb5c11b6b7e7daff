/*
 * Runs a developer debug panel that edits the current profile, unlocks content, jumps between days
 * and drives endless-mode and scene flow from inside a running game. Start hides the canvas, and
 * InitDebugMode must then be called to cache the content data and wire every listener; until it
 * sets initialized, Update does not try to open the panel. Update opens the panel when the J key
 * is held for three seconds or the circle gesture completes. Opening it runs SetUIMenuDebugMode,
 * which hides every control and then shows only those that fit the current scene. Most actions
 * write to TG_Static.profileData and then call TG_SaveLoadManager.SaveProfileData, and actions
 * that leave the scene close the panel first.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class TG_DebugMode : TG_GenericSingelton<TG_DebugMode>
{
    public GameObject debugModeCanvas;
    public GameObject homeWindow;
    public GameObject customBranchWindow;
    public GameObject brewWindow;

    public Button unlockAllCharButton;
    public Button unlockAllDrinkButton;
    public Button maxAffection;
    public Button resetData;
    public Button closeDebug;
    public Button clearBrewData;
    public Button unlockAllGalleryButton;
    public Button unlockAchievementButton;
    public Button resetAllAchievementButton;
    public Button flagGameCompletedButton;
    public Button flagGameNotCompletedButton;
    public Button drmFreeLoadButton;
    public Button drmLoadButton;

    //Barista Point
    public GameObject baristaPointPanel;
    public InputField baristaPointInputField;
    public Button enterBaristaPoint;
    public Text baristaPointValueText;

    //Affection
    public Button currentDayAffectionButton;
    public GameObject characterAffectionPanel;
    public TMP_Dropdown characterAffectionDropdown;
    public InputField characterAffectionInputField;
    public Button characterAffectionButton;
    public Text characterAffectionValueText;
    public GameObject characterAffectionDayPanel;
    public Text characterAffectionDayValueText;

    //StoryArc
    public GameObject storyArcPanel;
    public TMP_Dropdown storyArcDropdown, storyArcValueDropdown;
    public Button storyArcButton;
    public Text storyArcValueText;

    //Inventory
    public GameObject inventoryPanel;
    public TMP_Dropdown inventoryDropDown;
    public Button inventoryAddButton;
    public Button inventoryRemoveButton;
    
    [Header("Ingame Debug")]
    public Button showIngameUIButton;
    public Button hideIngameUIButton;
    public Button skipOpeningButton;
    public Button endDayButton;
    public Button endGameButton;
    public Button tobeContinuedButton;

    const int MAX_DAY = 14;
    [SerializeField] private Button dayButtonPrefab;
    [SerializeField] private Transform jumpDayButtonContentPanel;
    public GameObject jumpDayPanel;

    [SerializeField] private Toggle dialoguelocalizationToggle;

    const int ADD_TIME = 1000;
    [SerializeField] private GameObject endlessModePanel;
    [SerializeField] private Button endlessModeAddTime;
    [SerializeField] private Button endlessModeAddCorrect;
    [SerializeField] private Button endlessModeAddWrong;
    [SerializeField] private Button endlessModeNextLevel;
    [SerializeField] private Button endlessModePreviousLevel;
    [SerializeField] private Button endlessModeNewDrinkRequestLevel;
    [SerializeField] private Button endlessModeTimeUp;
    [SerializeField] private float _timeScaleOverride = 1f;
    
    public Button customBranchButton;
    public Button brewWindowButton;
    public Button homeWindowButton;

    public TG_DebugModeBrew debugModeBrew;

    public TG_DebugModeCustomBranch debugModeCustomBranch;

    /// <summary>
    /// Key of the character picked in the affection dropdown and key of the arc picked in the story
    /// arc dropdown; both stay null until a selection handler runs.
    /// </summary>
    private string characterChoice, storyArcChoice;
    /// <summary>
    /// Cached total affection of characterChoice, refreshed after any change that can alter it.
    /// </summary>
    private int characterChoiceAffection;
    /// <summary>
    /// Ending status that SetStoryArcButton writes; set either from the stored value of the picked
    /// arc or from the value dropdown.
    /// </summary>
    private ArcEndingStatus storyArcChoiceValue;

    /// <summary>
    /// Seconds the J key has been held without release; reset to zero on release or once the
    /// threshold is reached.
    /// </summary>
    private float holdDuration = 0f;
    private const float HOLD_DURATION_THRESHOLD = 3f;
    /// <summary>
    /// True from ActivateCheatMode until CloseDebugMode.
    /// </summary>
    private bool debugOpen = false;

    [SerializeField] private CircleGesture circleGesture;

    /// <summary>
    /// Snapshot of every loaded content data, taken in InitDebugMode; InitJumpDayButton and
    /// TestAllDayRoutine read it, so it must be filled before InitButtons runs.
    /// </summary>
    TG_GameContentDataScriptableObject[] gameContentDatas;
    /// <summary>
    /// Stays false until InitButtons has finished, so Update does not open the panel before its
    /// listeners exist.
    /// </summary>
    bool initialized = false;
    /// <summary>
    /// Handle of the running new-drink coroutine, kept so that a second request can stop the first.
    /// </summary>
    Coroutine requestNewDrinkCorutine;

    //for test all day
    Coroutine testAllDayRoutine = null; 
    /// <summary>
    /// Set by OverrideTimeScale; while true, CheckTimeOverrideMode keeps putting Time.timeScale
    /// back to _timeScaleOverride.
    /// </summary>
    bool _inOverrideTimeMode = false;
    private void Start()
    {
        // The panel starts hidden and only appears through ActivateCheatMode.
        debugModeCanvas.SetActive(false);
    }
    public void InitDebugMode()
    {
        // Copies the dictionary values into an array so the jump-day buttons and the all-day test
        // can index content in a fixed order.
        gameContentDatas = TG_Static.gameContentDatas.Values.ToArray();
        
        InitButtons();
        debugOpen = false;
    }
    public void DestroyDebugMode()
    {
        // Destroys the host GameObject, which also ends this component's Update polling and any
        // coroutines it started.
        Destroy(this.gameObject);
    }
    /// <summary>
    /// Adds every listener once. Panel visibility is handled later, per scene, by
    /// SetUIMenuDebugMode.
    /// </summary>
    void InitButtons()
    {
        closeDebug.onClick.AddListener(CloseDebugMode);

        // The three tab buttons each turn off the other two windows and show their own, so only
        // one window is visible at a time.
        customBranchButton.onClick.AddListener(() =>
        {
            homeWindow.SetActive(false);
            brewWindow.SetActive(false);
            customBranchWindow.SetActive(true);
        });

        homeWindowButton.onClick.AddListener(() =>
        {
            brewWindow.SetActive(false);
            customBranchWindow.SetActive(false);
            homeWindow.SetActive(true);
        });

        brewWindowButton.onClick.AddListener(() =>
        {
            customBranchWindow.SetActive(false);
            homeWindow.SetActive(false);
            brewWindow.SetActive(true);
        });

        endDayButton.onClick.AddListener(EndDay);
        endGameButton.onClick.AddListener(EndGame);
        tobeContinuedButton.onClick.AddListener(ToBeContinued);
        unlockAllCharButton.onClick.AddListener(UnlockAllCharacter);
        unlockAllDrinkButton.onClick.AddListener(UnlockAllDrinks);
        skipOpeningButton.onClick.AddListener(SkipOpening);
        enterBaristaPoint.onClick.AddListener(BaristaPointButton);
        characterAffectionButton.onClick.AddListener(SetAffectionButton);
        resetData.onClick.AddListener(ResetData);
        maxAffection.onClick.AddListener(MaximizeAllCharacterAffection);
        clearBrewData.onClick.AddListener(ClearBrewData);
        unlockAllGalleryButton.onClick.AddListener(UnlockAllGallery);
        unlockAchievementButton.onClick.AddListener(UnlockAllAchivement);
        resetAllAchievementButton.onClick.AddListener(ResetAchivement);
        flagGameCompletedButton.onClick.AddListener(() => { SetAllSroryArcData(ArcEndingStatus.GOOD); });
        flagGameNotCompletedButton.onClick.AddListener(() => { SetAllSroryArcData(ArcEndingStatus.NORMAL); });
        currentDayAffectionButton.onClick.AddListener(GetCurrentAffection);
        storyArcButton.onClick.AddListener(SetStoryArcButton);

        // The DRM load buttons and the localization toggle below get listeners but are then
        // hidden, so only code that reactivates them can reach them.
        drmFreeLoadButton.onClick.AddListener(() => { TG_Static.drmFreeLoad = true; });
        drmLoadButton.onClick.AddListener(() => { TG_Static.drmFreeLoad = false; });

        drmFreeLoadButton.gameObject.SetActive(false);
        drmLoadButton.gameObject.SetActive(false);

        showIngameUIButton.onClick.AddListener(() => { SetActiveIngameUI(true); });
        hideIngameUIButton.onClick.AddListener(() => { SetActiveIngameUI(false); });

        // Must run after gameContentDatas is filled, because it builds one button per day from
        // that array.
        InitJumpDayButton();

        endlessModeAddTime.onClick.AddListener(AddTimeEndlessMode);
        endlessModeAddCorrect.onClick.AddListener(AddCorrectEndlessMode);
        endlessModeAddWrong.onClick.AddListener(AddWrongEndlessMode);
        endlessModeNextLevel.onClick.AddListener(() => { AddLevelEndlessMode(1); });
        endlessModePreviousLevel.onClick.AddListener(() => { AddLevelEndlessMode(-1); });
        endlessModeNewDrinkRequestLevel.onClick.AddListener(RequestNewDrinkEndlessMode);
        endlessModeTimeUp.onClick.AddListener(TimeUpEndlessMode);

        dialoguelocalizationToggle.onValueChanged.AddListener(OnToggleDialogueLocalizationChanged);
        dialoguelocalizationToggle.gameObject.SetActive(false);

        inventoryAddButton.onClick.AddListener(OnClickInventoryAddButton);
        inventoryRemoveButton.onClick.AddListener(OnClickInventoryRemoveButton);

        // Set last, so Update can only open the panel once every listener above is attached.
        initialized = true;
    }
    /// <summary>
    /// Chooses which controls the open panel shows for TG_Static.currentScene. Each branch only
    /// switches things on, so it relies on HideAllGameObjects clearing the last scene's controls
    /// first. It also refreshes the dropdowns and fields that read profile data.
    /// </summary>
    void SetUIMenuDebugMode()
    {
        HideAllGameObjects();

        // The init and splash scenes get an empty panel; Update also refuses to open it there.
        if (TG_Static.currentScene == TG_Static.SCENE_INITSCENE || TG_Static.currentScene == TG_Static.SCENE_SPLASHSCENE)
        {
            return;
        }
        else if (TG_Static.currentScene == TG_Static.SCENE_INGAME || TG_Static.currentScene == TG_Static.SCENE_INGAMEDEMOSCENE)
        {
            showIngameUIButton.gameObject.SetActive(true);
            hideIngameUIButton.gameObject.SetActive(true);

            endDayButton.gameObject.SetActive(true);
            endGameButton.gameObject.SetActive(true);
            tobeContinuedButton.gameObject.SetActive(true);
            unlockAllCharButton.gameObject.SetActive(true);
            unlockAllDrinkButton.gameObject.SetActive(true);
            maxAffection.gameObject.SetActive(true);
            resetData.gameObject.SetActive(true);
            flagGameCompletedButton.gameObject.SetActive(true);
            flagGameNotCompletedButton.gameObject.SetActive(true);
            jumpDayPanel.SetActive(true);
            baristaPointPanel.SetActive(true);
            characterAffectionPanel.SetActive(true);
            characterAffectionDayPanel.SetActive(true);
            inventoryPanel.SetActive(false);
            InitCharaDropdown();
            InitDropdownStoryArc();
            InitBaristaPoint();
            InitInventory();

            debugModeBrew.InitBrewDebug();
            debugModeCustomBranch.InitCustomBranch();
        }
        else if (TG_Static.currentScene == TG_Static.SCENE_DAILYCUTSCENE_SCENE)
        {
            unlockAllCharButton.gameObject.SetActive(true);
            unlockAllDrinkButton.gameObject.SetActive(true);
            maxAffection.gameObject.SetActive(true);
            resetData.gameObject.SetActive(true);
            flagGameCompletedButton.gameObject.SetActive(true);
            flagGameNotCompletedButton.gameObject.SetActive(true);
            jumpDayPanel.SetActive(true);
            baristaPointPanel.SetActive(true);
            characterAffectionPanel.SetActive(true);
            InitCharaDropdown();
            InitDropdownStoryArc();
            InitBaristaPoint();
        }
        else if (TG_Static.currentScene == TG_Static.SCENE_OPENING_SCENE)
        {
            skipOpeningButton.gameObject.SetActive(true);
            unlockAllCharButton.gameObject.SetActive(true);
            unlockAllDrinkButton.gameObject.SetActive(true);
            maxAffection.gameObject.SetActive(true);
            resetData.gameObject.SetActive(true);
            jumpDayPanel.SetActive(true);
            baristaPointPanel.SetActive(true);
            characterAffectionPanel.SetActive(true);
            InitCharaDropdown();
            InitDropdownStoryArc();
            InitBaristaPoint();
        }
        else if (TG_Static.currentScene == TG_Static.SCENE_MAIN_MENU)
        {
            unlockAllCharButton.gameObject.SetActive(true);
            unlockAllDrinkButton.gameObject.SetActive(true);
            maxAffection.gameObject.SetActive(true);
            resetData.gameObject.SetActive(true);
            flagGameCompletedButton.gameObject.SetActive(true);
            flagGameNotCompletedButton.gameObject.SetActive(true);
            jumpDayPanel.SetActive(true);
            baristaPointPanel.SetActive(true);
            characterAffectionPanel.SetActive(true);
            InitCharaDropdown();
            InitDropdownStoryArc();
            InitBaristaPoint();
        }
        else if(TG_Static.currentScene == TG_Static.SCENE_ENDLESS_MODE_SCENE)
        {
            showIngameUIButton.gameObject.SetActive(true);
            hideIngameUIButton.gameObject.SetActive(true);

            unlockAllCharButton.gameObject.SetActive(true);
            unlockAllDrinkButton.gameObject.SetActive(true);
            maxAffection.gameObject.SetActive(true);
            resetData.gameObject.SetActive(true);
            flagGameCompletedButton.gameObject.SetActive(true);
            flagGameNotCompletedButton.gameObject.SetActive(true);
            jumpDayPanel.SetActive(true);
            baristaPointPanel.SetActive(true);
            characterAffectionPanel.SetActive(true);
            InitCharaDropdown();
            InitBaristaPoint();
            endlessModePanel.SetActive(true);
        }
        else
        {
            unlockAllCharButton.gameObject.SetActive(true);
            unlockAllDrinkButton.gameObject.SetActive(true);
            maxAffection.gameObject.SetActive(true);
            resetData.gameObject.SetActive(true);
            flagGameCompletedButton.gameObject.SetActive(true);
            flagGameNotCompletedButton.gameObject.SetActive(true);
            jumpDayPanel.SetActive(true);
            baristaPointPanel.SetActive(true);
            characterAffectionPanel.SetActive(true);
            InitCharaDropdown();
            InitBaristaPoint();
        }

    }

    /// <summary>
    /// Sets every scene-dependent control inactive; the tab windows and the close button are not
    /// touched.
    /// </summary>
    void HideAllGameObjects()
    {
        skipOpeningButton.gameObject.SetActive(false);
        endDayButton.gameObject.SetActive(false);
        tobeContinuedButton.gameObject.SetActive(false);
        endGameButton.gameObject.SetActive(false);
        unlockAllCharButton.gameObject.SetActive(false);
        unlockAllDrinkButton.gameObject.SetActive(false);
        maxAffection.gameObject.SetActive(false);
        resetData.gameObject.SetActive(false);
        flagGameCompletedButton.gameObject.SetActive(false);
        flagGameNotCompletedButton.gameObject.SetActive(false);
        characterAffectionDayPanel.SetActive(false);
        jumpDayPanel.SetActive(false);
        baristaPointPanel.SetActive(false);
        characterAffectionPanel.SetActive(false);
        showIngameUIButton.gameObject.SetActive(false);
        hideIngameUIButton.gameObject.SetActive(false);
        endlessModePanel.SetActive(false);
        inventoryPanel.SetActive(false);
    }

    /// <summary>
    /// Rebuilds the affection dropdown from the keys of the profile's unlocked characters, in list
    /// order. RemoveAllListeners stops repeated calls from stacking handlers.
    /// </summary>
    void InitCharaDropdown()
    {
        List<string> characterUnlockedKeyList = new List<string>();
        characterAffectionDropdown.ClearOptions();
        int totalCharacter = TG_Static.profileData.UnlockedCharacterDataList.Count;
        for (int i = 0; i < totalCharacter; i++)
        {
            TG_CharacterUnlockedData uncharacterUnlockedData = TG_Static.profileData.UnlockedCharacterDataList[i];
            characterUnlockedKeyList.Add(uncharacterUnlockedData.Key);
        }
        characterAffectionDropdown.AddOptions(characterUnlockedKeyList);
        characterAffectionDropdown.onValueChanged.RemoveAllListeners();
        characterAffectionDropdown.onValueChanged.AddListener((int val) =>
        {
            HandleCharaDropdown();
        });

        // HandleCharaDropdown indexes options[value], so it is only called when at least one
        // option exists.
        if (totalCharacter > 0)
            HandleCharaDropdown();
    }

    /// <summary>
    /// Fills the arc dropdown with every arc key and the value dropdown with the ArcEndingStatus
    /// names. InitStoryArcData runs first so the profile can answer GetStoryArcData for the keys
    /// listed.
    /// </summary>
    void InitDropdownStoryArc()
    {
        storyArcDropdown.ClearOptions();
        storyArcValueDropdown.ClearOptions();
        TG_Static.profileData.InitStoryArcData();
        storyArcDropdown.AddOptions(TG_Static.allStoryArcKeyList);
        List<string> storyArcValueDropOptions = System.Enum.GetNames(typeof(ArcEndingStatus)).ToList();
        storyArcValueDropdown.AddOptions(storyArcValueDropOptions);
        
        storyArcDropdown.onValueChanged.AddListener((int val) =>
        {
            HandleStoryArcDropdown();
        });
        storyArcValueDropdown.onValueChanged.AddListener((int val) =>
        {
            HandleStoryArcValueDropdown();
        });

    }

    /// <summary>
    /// Reads the stored status of the picked arc and moves the value dropdown to it. This uses the
    /// enum value as the option index, which matches GetNames only while the enum values run 0, 1,
    /// 2 and so on.
    /// </summary>
    void HandleStoryArcDropdown()
    {
        int valDropdown = storyArcDropdown.value;
        storyArcChoice = storyArcDropdown.options[valDropdown].text;

        storyArcChoiceValue = TG_Static.profileData.GetStoryArcData(storyArcChoice).EndingStatus;
        storyArcValueDropdown.value = (int)storyArcChoiceValue;
        storyArcValueText.text = "Current Value : " + (storyArcChoiceValue).ToString();
    }

    void HandleStoryArcValueDropdown()
    {
        storyArcChoiceValue = (ArcEndingStatus)storyArcValueDropdown.value;
    }

    public void SetStoryArcButton()
    {
        // No change event may have fired yet, so the arc currently shown in the dropdown is used
        // as a fallback.
        if (string.IsNullOrEmpty(storyArcChoice) && storyArcDropdown.options.Count > 0)
            storyArcChoice = storyArcDropdown.options[storyArcDropdown.value].text;
        // Looks the arc up by key in the profile's StoryArcList, then writes storyArcChoiceValue,
        // refreshes the label and saves.
        TG_StoryArcData storyArcData = TG_Static.profileData.StoryArcList[storyArcChoice];
        if(storyArcData != null)
        {
            storyArcData.EndingStatus = storyArcChoiceValue;
            storyArcValueText.text = "Current Value : " + (storyArcChoiceValue).ToString();
            TG_SaveLoadManager.SaveProfileData();
        }
    }

    /// <summary>
    /// Fills the barista point field only when the profile already holds chapter data for the
    /// current content key; otherwise the field keeps its previous text.
    /// </summary>
    void InitBaristaPoint()
    {
        if (TG_Static.profileData.SpesificChapterProfileData.ContainsKey(TG_Static.currentContentData.key))
        {
            baristaPointInputField.text = TG_Static.profileData.SpesificChapterProfileData[TG_Static.currentContentData.key].BaristaPoint.ToString();
        }
    }

    /// <summary>
    /// Loads the picked character's affection into the UI. An empty key shows zero. Otherwise the
    /// field shows the value GetCharacterAffection returns for -1, and the label shows the all-time
    /// total next to the value up to the current ingame day.
    /// </summary>
    void HandleCharaDropdown()
    {
        int valDropdown = characterAffectionDropdown.value;
        characterChoice = characterAffectionDropdown.options[valDropdown].text;

        if(string.IsNullOrEmpty(characterChoice))
        {
            characterChoiceAffection = 0;
            characterAffectionInputField.text = 0.ToString();
            characterAffectionValueText.text = "Total Value : " + (0).ToString();
        }
        else
        {
            characterChoiceAffection = TG_Static.GetCharacterAllAffection(characterChoice);
            characterAffectionInputField.text = TG_Static.GetCharacterAffection(-1, characterChoice, "").ToString();
            characterAffectionValueText.text = "Total:" + characterChoiceAffection.ToString() + "(up to today:" + TG_Static.GetCharacterAffection(TG_Static.CurrentDay.ingameDayKey, characterChoice, "").ToString() +")";
        }

    }

    
    /// <summary>
    /// Lists every key of the inventory item dictionary; the add and remove handlers look items up
    /// by the selected option's text.
    /// </summary>
    void InitInventory()
    {
        inventoryDropDown.ClearOptions();
        inventoryDropDown.AddOptions(TG_Static.inventoryItemDictionary.Keys.ToList());
    }

    void OnClickInventoryAddButton()
    {
        TG_InventoryItem itemReturned = TG_Static.GetInventoryItemSO(inventoryDropDown.options[inventoryDropDown.value].text);
        // Uses the Unity object truth test, so an item that is missing or destroyed is skipped.
        if (itemReturned)
        {
            TG_InventoryManager.Instance.AddItem(itemReturned, true);
        }
    }
    void OnClickInventoryRemoveButton()
    {
        TG_InventoryItem itemReturned = TG_Static.GetInventoryItemSO(inventoryDropDown.options[inventoryDropDown.value].text);
        if (itemReturned)
        {
            TG_InventoryManager.Instance.RemoveItem(itemReturned);
        }
    }

    /// <summary>
    /// Polls on every frame for the open gesture, but only after initialization.
    /// CheckTimeOverrideMode runs whether or not the panel is initialized.
    /// </summary>
    void Update()
    {
        if (initialized)
        {
            if (!debugOpen && characterAffectionValueText.text != characterChoiceAffection.ToString())
            {
                characterAffectionValueText.text = "Current Value : " + characterChoiceAffection.ToString();
            }

            if (CheckKeyHoldToOpenDebugMode(Time.deltaTime) || circleGesture.isGestureDone())
            {
                // Opens only if the panel is not already showing and the scene is neither init nor
                // splash. In ingame scenes it stays closed during the latte art state.
                if (!debugModeCanvas.activeSelf && TG_Static.currentScene != TG_Static.SCENE_INITSCENE && TG_Static.currentScene != TG_Static.SCENE_SPLASHSCENE)
                {
                    if (TG_Static.currentScene == TG_Static.SCENE_INGAME || TG_Static.currentScene == TG_Static.SCENE_INGAMEDEMOSCENE)
                    {
                        if (TG_GameManager.Instance.GetGameState() != GameState.LATTEART)
                            ActivateCheatMode();
                    }
                    else
                    {
                        ActivateCheatMode();
                    }
                }

            }
        }

        CheckTimeOverrideMode();
    }

    /// <summary>
    /// Adds the frame's deltaTime while J is down and returns true once the sum reaches three
    /// seconds. For example, at 60 fps each frame adds about 0.0167, so the panel opens after about
    /// 180 frames. The reset on success means that holding J longer fires again every three
    /// seconds.
    /// </summary>
    bool CheckKeyHoldToOpenDebugMode(float elapsedTime)
    {
        if (InControl.InputUtils.GetKeyLegacy(KeyCode.J))
        {
            // Accumulate the elapsed time
            holdDuration += elapsedTime;

            if (holdDuration >= HOLD_DURATION_THRESHOLD)
            {
                holdDuration = 0f; // Reset timer for next check
                return true;
            }

            return false;
        }
        else
        {
            holdDuration = 0f; // Reset timer if the key is released
        }

        return false;
    }

    /// <summary>
    /// Hides the panel and clears debugOpen; the scene-changing actions call this before they leave
    /// the scene.
    /// </summary>
    public void CloseDebugMode()
    {
        debugOpen = false;
        debugModeCanvas.SetActive(false);
    }

    /// <summary>
    /// Sets up the controls before the canvas turns on, so the panel never shows the previous
    /// scene's layout.
    /// </summary>
    public void ActivateCheatMode()
    {
        debugOpen = true;

        SetUIMenuDebugMode();

        debugModeCanvas.SetActive(true);
    }

    public void SkipOpening()
    {
        CloseDebugMode();

        // Skips the opening by loading the daily cutscene scene directly.
        TG_GenericSingelton<TG_ChangeScreen>.Instance.ChangeScreen(TG_Static.SCENE_DAILYCUTSCENE_SCENE, false, false, false, false);
    }

    /// <summary>
    /// These three handlers close the panel and hand off to the game manager. When no game manager
    /// exists, they only close the panel.
    /// </summary>
    public void EndDay()
    {
        CloseDebugMode();

        if (TG_GameManager.Instance != null)
        {
            TG_GameManager.Instance.SetEndOfDayFlowChart();
        }
    }

    public void EndGame()
    {
        CloseDebugMode();

        if (TG_GameManager.Instance != null)
        {
            TG_GameManager.Instance.ShowEndGame();
        }
    }

    public void ToBeContinued()
    {
        CloseDebugMode();

        if (TG_GameManager.Instance != null)
        {
            TG_GameManager.Instance.ShowToBeContinued();
        }
    }

    /// <summary>
    /// Unlocks every character in allSosmedCharacterDataList and saves. It then rebuilds the menu
    /// so the affection dropdown lists the characters that were just unlocked.
    /// </summary>
    public void UnlockAllCharacter()
    {
        foreach (KeyValuePair<string, TG_ScriptableCharacterData> globalChara in TG_Static.allSosmedCharacterDataList)
        {
            TG_Static.UnlockCharacter(globalChara.Key, new List<int>(),true);
        }

        TG_SaveLoadManager.SaveProfileData();

        SetUIMenuDebugMode();
    }

    /// <summary>
    /// Adds the drinkID of every predefined drink to the profile's unlocked drinks, then saves
    /// once.
    /// </summary>
    public void UnlockAllDrinks()
    {
        foreach (KeyValuePair<string, TG_ScriptablePredefinedDrink> drink in TG_Static.allPredefinedDrinkList)
        {
            TG_ScriptablePredefinedDrink predefinedDrinkData = drink.Value;
            TG_Static.profileData.AddDrinkUnlocked(predefinedDrinkData.drinkID);
        }

        TG_SaveLoadManager.SaveProfileData();
    }

    /// <summary>
    /// Sets each unlocked character's affection to 99999, then recomputes the cached total for the
    /// selected character.
    /// </summary>
    public void MaximizeAllCharacterAffection()
    {
        int max = TG_Static.profileData.UnlockedCharacterDataList.Count;
        for (int i = 0; i < max; i++)
        {
            TG_Static.profileData.UnlockedCharacterDataList[i].SetAffection(99999);
        }
        characterChoiceAffection = TG_Static.GetCharacterAllAffection(characterChoice);
        TG_SaveLoadManager.SaveProfileData();
    }

    /// <summary>
    /// int.Parse throws a FormatException on empty or non-numeric text, and then SetBaristaPoint is
    /// not reached.
    /// </summary>
    public void BaristaPointButton()
    {
        int barPoint = int.Parse(baristaPointInputField.text);
        SetBaristaPoint(barPoint);
    }
    /// <summary>
    /// Writes the point to the chapter data keyed by the current content and saves; nothing happens
    /// when there is no current content data.
    /// </summary>
    public void SetBaristaPoint(int point)
    {
        TG_GameContentDataScriptableObject targetContentData = TG_Static.currentContentData;
        if (targetContentData)
        {
            TG_Static.profileData.GetSpecificChapterData(targetContentData.key).BaristaPoint = point;
            TG_SaveLoadManager.SaveProfileData();
        }
    }
    /// <summary>
    /// Same parsing rule as BaristaPointButton: text that does not parse leaves the affection
    /// unchanged.
    /// </summary>
    public void SetAffectionButton()
    {
        int value = int.Parse(characterAffectionInputField.text);
        SetCharacterAffection(value);
    }

    /// <summary>
    /// Finds the selected character's index in UnlockedCharacterDataList, using the call's unlock
    /// flag; a negative index skips the update. The profile is saved in both cases.
    /// </summary>
    void SetCharacterAffection(int value)
    {
        int checkChara = TG_Static.CheckContainsUnlockedCharacterDataAndUnlock(characterChoice, true);
        if (checkChara >= 0)
        {
            TG_Static.profileData.UnlockedCharacterDataList[checkChara].SetAffection(value);
            characterChoiceAffection = TG_Static.GetCharacterAllAffection(characterChoice);
            characterAffectionValueText.text = "Total Value : " + characterChoiceAffection.ToString();
        }

        TG_SaveLoadManager.SaveProfileData();
    }

    /// <summary>
    /// Shows the selected character's affection for the current ingame day, limited by the dialogue
    /// manager's bound key; this needs TG_GameManager.Instance and its dialogueManager.
    /// </summary>
    void GetCurrentAffection()
    {
        int checkChara = TG_Static.CheckContainsUnlockedCharacterDataAndUnlock(characterChoice, true);
        if (checkChara >= 0)
        {
            int currentAffection = TG_Static.GetCharacterAffection(TG_Static.CurrentDay.ingameDayKey, characterChoice, TG_GameManager.Instance.dialogueManager.affectionCalculationBoundKey);
            characterAffectionDayValueText.text = "Current Value : " + currentAffection.ToString();
        }
    }

    /// <summary>
    /// Replaces the profile with a new one that keeps the name and the id parsed as int.
    /// Achievements are reset after the swap, so they act on the new profile. The panel then closes
    /// and the main menu loads.
    /// </summary>
    public void ResetData()
    {
        TG_Static.profileData = TG_SaveLoadManager.CreateNewProfileData(TG_Static.profileData.ProfileName, int.Parse(TG_Static.profileData.IdProfileData), true);
        ResetAchivement();
        CloseDebugMode();

        TG_GenericSingelton<TG_ChangeScreen>.Instance.ChangeScreen(TG_Static.SCENE_MAIN_MENU, false, false, false, false);
    }

    /// <summary>
    /// Adds one button per day of every content data, labelled one-based (ingameDayKey 0 shows
    /// "1"). The loop variables are declared inside the loop body, so each click handler gets its
    /// own content and day.
    /// </summary>
    void InitJumpDayButton()
    {
        for (int i = 0; i < gameContentDatas.Length; i++)
        {
            TG_GameContentDataScriptableObject gameContentDataScriptableObject = gameContentDatas[i];
            TG_ScriptableDailyData[] dailyDatas = gameContentDataScriptableObject.scriptableDailyDatas;

            for (int j = 0; j < dailyDatas.Length; j++)
            {
                TG_ScriptableDailyData dailyData = dailyDatas[j];
                var days = Instantiate(dayButtonPrefab, jumpDayButtonContentPanel);
                days.GetComponentInChildren<Text>().text = (dailyData.ingameDayKey + 1).ToString();
                days.onClick.AddListener(() => { JumpDay(gameContentDataScriptableObject, dailyData); });
            }
        }
    }

    /// <summary>
    /// Stores the target content and day in TG_Static before the ingame scene loads, so the scene
    /// can read them on start.
    /// </summary>
    public void JumpDay(TG_GameContentDataScriptableObject gameContentDataScriptableObject, TG_ScriptableDailyData dailyData)
    {
        CloseDebugMode();

        TG_Static.SetGameContentData(gameContentDataScriptableObject);
        TG_Static.SetScriptableDailyData(dailyData);
        TG_GenericSingelton<TG_ChangeScreen>.Instance.ChangeScreenAsync(TG_Static.SCENE_INGAME, false, true, false, true, 0.6f, 0.3f, 0f);
    }

    /// <summary>
    /// Swaps in an empty brew dictionary and saves, which removes all stored brew data.
    /// </summary>
    public void ClearBrewData()
    {
        TG_Static.profileData.BrewData = new TG_Dictionary_string_TG_BrewData();
        TG_SaveLoadManager.SaveProfileData();
    }

    /// <summary>
    /// Calls Unlock on every gallery entry, then saves once after the loop.
    /// </summary>
    public void UnlockAllGallery()
    {
        foreach (KeyValuePair<string, TG_ScriptableGalleryData> gallery in TG_Static.allGalleryList)
        {
            gallery.Value.Unlock();
        }

        TG_SaveLoadManager.SaveProfileData();
    }

    /// <summary>
    /// For each unlock condition of each achievement, adds the target value (parsed as float) to
    /// the matching statistic. A statistic at 0 with target "5" ends at 5, which meets the
    /// condition. float.Parse follows the current culture.
    /// </summary>
    public void UnlockAllAchivement()
    {
        foreach (TG_AchievementData achievementData in TG_AchievementManager.achievementDataList)
        {
            foreach (TG_AchievementConditionUnlockData unlockCondition in achievementData.unlockCondition)
            {
                TG_Static.profileData.AddGameStatisticProgress(TG_GameStatisticData.ConvertToKey(unlockCondition.gameStatisticData.GameStatisticType, unlockCondition.gameStatisticData.TargetAdditionalVarKey), float.Parse(unlockCondition.TargetVarValue));
            }
        }

        TG_SaveLoadManager.SaveProfileData();
    }

    /// <summary>
    /// Clears the profile's statistics and achievement records when a profile exists. The platform
    /// reset runs even when the profile is null.
    /// </summary>
    public void ResetAchivement()
    {
        if (TG_Static.profileData != null)
        {
            TG_Static.profileData.GameStatisticSaveDataDictionary = new TG_Dictionary_string_TG_GameStatisticSaveData();
            TG_Static.profileData.AchievementSaveDataDictionary = new TG_Dictionary_string_TG_AchievementSaveData();

            TG_AchievementManager.UpdateAchievementCurrentProfileData();
        }

        TG_AchievementManager.ResetAchievementFromPlatform();
    }

    /// <summary>
    /// Sets every known arc to the given status; the completed and not-completed buttons pass GOOD
    /// and NORMAL.
    /// </summary>
    public void SetAllSroryArcData(ArcEndingStatus flag = ArcEndingStatus.NORMAL)
    {
        foreach (string storyArcKey in TG_Static.allStoryArcKeyList)
        {
            TG_Static.profileData.SetGetStoryArcData(storyArcKey, flag);
        }
    }

    void SetGameClearedFlag(bool value)
    {
        TG_GameContentDataScriptableObject targetContentData = TG_Static.currentContentData;
        if (targetContentData)
        {
            TG_Static.profileData.GetSpecificChapterData(targetContentData.key).GameCleared = value;
            TG_SaveLoadManager.SaveProfileData();
        }
    }

    /// <summary>
    /// Each scoring or level change is followed by a new drink request, so the endless round moves
    /// on right away.
    /// </summary>
    void AddCorrectEndlessMode()
    {
        TG_EndlessModeManager.Instance.AddCorrectOrder();
        RequestNewDrinkEndlessMode();
    }

    void AddWrongEndlessMode()
    {
        TG_EndlessModeManager.Instance.AddWrongOrder();
        RequestNewDrinkEndlessMode();
    }

    void AddTimeEndlessMode()
    {
        // Passes the fixed ADD_TIME amount to the endless mode manager.
        TG_EndlessModeManager.Instance.AddTime(ADD_TIME);
    }

    void AddLevelEndlessMode(int addLevel)
    {
        TG_EndlessModeManager.Instance.AddLevel(addLevel);
        RequestNewDrinkEndlessMode();
    }

    void TimeUpEndlessMode()
    {
        TG_EndlessModeManager.Instance.ForceTimeUp();
    }

    /// <summary>
    /// Stores the inverse as HideUICurrentDay and toggles the ingame buttons when a canvas UI
    /// manager exists. In endless mode it also toggles the status panel.
    /// </summary>
    void SetActiveIngameUI(bool setActive)
    {
        if (TG_CanvasUIManager.Instance)
        {
            TG_GameManager.Instance.HideUICurrentDay = !setActive;
            TG_CanvasUIManager.Instance.SetActiveIngameButtonUIGlassMode(setActive);
        }

        if (TG_Static.currentScene == TG_Static.SCENE_ENDLESS_MODE_SCENE)
        {
            TG_EndlessModeManager.Instance.endlessModeUIManager.inGameStatusPanel.SetActiveUI(setActive);
        }

    }

    /// <summary>
    /// Stops any earlier request before starting a new one, so only one drink-result coroutine runs
    /// at a time. The coroutine runs on this component, so it ends if this object is destroyed.
    /// </summary>
    void RequestNewDrinkEndlessMode()
    {
        if (requestNewDrinkCorutine != null)
        {
            StopCoroutine(requestNewDrinkCorutine);
            requestNewDrinkCorutine = null;
        }

        requestNewDrinkCorutine = StartCoroutine(TG_EndlessModeManager.Instance.drinkManager.OnCompleteResultDrinkChallengeMode());
    }

    void OnToggleDialogueLocalizationChanged(bool state)
    {
        TG_Static.loadDialogueLocalizationFromFile = state;
    }

    /// <summary>
    /// Sets Time.timeScale to the serialized override and flags override mode, which
    /// CheckTimeOverrideMode then keeps in place.
    /// </summary>
    void OverrideTimeScale()
    {
        if (!Application.isPlaying)
            return;

        Time.timeScale = _timeScaleOverride;
        _inOverrideTimeMode = true;
    }

    void ResetTimeScale()
    {
        if (!Application.isPlaying)
            return;

        Time.timeScale = 1f;
        _inOverrideTimeMode = false;
    }

    /// <summary>
    /// Puts the override back when something else has moved the time scale by more than 0.1. With
    /// an override of 1, a scale of 0.5 is reset to 1, but a scale of 0 (paused) is left alone.
    /// </summary>
    void CheckTimeOverrideMode()
    {
        if (!Application.isPlaying)
            return;

        if (!_inOverrideTimeMode)
            return;

        if (
            Time.timeScale > 0f &&
            System.Math.Abs(Time.timeScale - _timeScaleOverride) > 0.1f
        )
        {
            OverrideTimeScale();
        }
    }

    /// <summary>
    /// Starts the all-day run unless one is already running.
    /// </summary>
    public void TestAllDay()
    {
        if (testAllDayRoutine != null)
            return;

        testAllDayRoutine = StartCoroutine(TestAllDayRoutine());
    }

    /// <summary>
    /// Walks through each day of the first content data only, jumping to a day and then waiting 10
    /// seconds of scaled time before the next one. Five days take about 50 seconds at a time scale
    /// of 1. The handle is cleared at the end so TestAllDay can run again.
    /// </summary>
    IEnumerator TestAllDayRoutine()
    {

        TG_GameContentDataScriptableObject gameContentDataScriptableObject = gameContentDatas[0];
        TG_ScriptableDailyData[] dailyDatas = gameContentDataScriptableObject.scriptableDailyDatas;
        JumpDay(gameContentDataScriptableObject, dailyDatas[0]);
        yield return new WaitForSeconds(10f);
        for (int i = 1; i < dailyDatas.Length; i++)
        {
            JumpDay(gameContentDataScriptableObject, dailyDatas[i]);
            yield return new WaitForSeconds(10f);
        }

        testAllDayRoutine = null;
    }

}
