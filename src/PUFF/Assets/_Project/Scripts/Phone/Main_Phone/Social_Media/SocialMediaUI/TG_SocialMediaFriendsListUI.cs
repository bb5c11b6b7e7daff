/*
 * Builds and drives the friends tab of the phone's social media app, with one instantiated entry
 * per unlocked character that resolves to a social media character asset. It provides wrap-around
 * up/down navigation that skips inactive entries, notification counting, and a detail profile view
 * opened by clicking an entry. Init and OnOpenApps both run InitFriendList, which appends new
 * entries, refreshes them, rebuilds navigation and affection bars, then refreshes the detail
 * profile. A click sets the detail profile, switches the game state to TWEENING and starts a
 * coroutine that lays out the hidden detail panel before opening it as LAYER2. Closing the panel
 * restores the last selection and LAYER1.
 */
using System.Collections.Generic;
using _Project.Scripts.ScriptableObject.CharacterProfile;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class TG_SocialMediaFriendsListUI : TG_SocialMediaTabUI
{
    [Header("UI")]
    [SerializeField] private RectTransform socialMediaFriendsContentContainer;
    [SerializeField] private TG_SocialMediaDetailProfileUI socialMediaDetailProfileUI;
    [SerializeField] private GameObject friendsListPrefab;

    [SerializeField] private Color greyTint = new Color32(0, 0, 0, 132);
    [SerializeField] private Color blueTint = new Color32(0, 116, 177, 255);

    /// <summary>
    /// Entries in creation order, indexed by indexButtonSelected. AddNewContactUI uses its count as
    /// the resume point into the unlocked character list, so each entry is also paired with a key
    /// in _friendListPrefabUiDictionary.
    /// </summary>
    [SerializeField] private List<TG_FriendListPrefabUI> friendListCharacterUIs = new List<TG_FriendListPrefabUI>();

    /// <summary>
    /// Start index of the most recent AddNewContactUI scan; reset to 0 in Init and overwritten
    /// before every scan.
    /// </summary>
    private int lastIndexCharacter;


    private TG_FriendListPrefabUI _selectedUI;

    /// <summary>
    /// Handle of the running detail-open coroutine, kept so a repeated click stops the earlier run
    /// before starting a new one.
    /// </summary>
    private Coroutine _coroutineRefreshDetailContentApps;

    /// <summary>
    /// Character key to entry map; it stops a rescan of already handled indices from creating a
    /// second entry for the same key.
    /// </summary>
    private readonly Dictionary<string, TG_FriendListPrefabUI> _friendListPrefabUiDictionary = new();

    private RectTransform _socialMediaDetailProfileUIRectTransform;

    /// <summary>
    /// Starts the tab hidden with its detail panel hidden and at LAYER1, wires the tab button to
    /// OpenTab, then builds the initial entries.
    /// </summary>
    public override void Init()
    {
        base.Init();

        gameObject.SetActive(false);
        socialMediaDetailProfileUI.gameObject.SetActive(false);

        _tabState = TabState.LAYER1;
        tabButton.onClick.AddListener(OpenTab);

        lastIndexCharacter = 0;
        InitFriendList();
    }

    /// <summary>
    /// The parent app passes its own BackButton here, so leaving the detail profile goes through
    /// the app's back handling.
    /// </summary>
    public void InitDetailBackButton(System.Action action)
    {
        socialMediaDetailProfileUI.InitBackButton(action, true);
    }

    /// <summary>
    /// Joystick scrolling applies only to the open detail view (LAYER2) while the game is in
    /// PHONE_SOCMED. Up takes precedence over Down, and the base update runs in every case.
    /// </summary>
    public override void UpdateFunction(float elapsedTime)
    {
        if (TG_GenericSingelton<TG_GameStateManager>.Instance.currentState == TG_GameStateManager.State.PHONE_SOCMED
            && controllerInputManager.CurrentTypeControllerState == TG_ControllerInputManager.ControllerType.JOYSTICK
            && _tabState == TabState.LAYER2)
        {
            if (controllerInputManager.playerActions.Up.IsPressed)
            {
                // Step is input value × deltaTime × 20; full tilt (1) at 60 fps gives 1 × 0.0167 ×
                // 20 ≈ 0.33 per frame, and Down uses the negated value.
                socialMediaDetailProfileUI.AdjustScrollBarValue(controllerInputManager.playerActions.Up.Value * Time.deltaTime * 20);
            }
            else if (controllerInputManager.playerActions.Down.IsPressed)
            {
                socialMediaDetailProfileUI.AdjustScrollBarValue(-controllerInputManager.playerActions.Down.Value * Time.deltaTime * 20);
            }
        }

        base.UpdateFunction(elapsedTime);
    }

    /// <summary>
    /// Selects the entry at index, or the first active one after it; if none is active from index
    /// to the end, the selection is left as it was. index must be within the list bounds.
    /// </summary>
    protected override void OnChangedControllerSelectButton(int index)
    {
        if (friendListCharacterUIs.Count > 0)
        {
            var ui = friendListCharacterUIs[index];
            var i = index;
            while (!ui.gameObject.activeSelf)
            {
                if (i + 1 >= friendListCharacterUIs.Count) return;
                ui = friendListCharacterUIs[++i];
            }

            selectedButton = ui.FriendListButton.gameObject;
            // OnSelect applies the selected visual state directly, and Select then makes the
            // button the EventSystem's current selection.
            ui.FriendListButton.OnSelect(null);
            ui.FriendListButton.Select();

            _selectedUI = selectedButton.GetComponent<TG_FriendListPrefabUI>();

            // The index is read back from the chosen entry, so if entry 2 is hidden and entry 3 is
            // picked, indexButtonSelected becomes 3.
            indexButtonSelected = friendListCharacterUIs.IndexOf(_selectedUI);
        }
    }

    /// <summary>
    /// Only acts in LAYER1. It takes the EventSystem's current selection, or falls back to the
    /// first active entry, then moves selectedButton along that entry's explicit up/down link from
    /// SetNavigation and records its index. If there is no link in that direction, selectedButton
    /// stays put.
    /// </summary>
    public override void ButtonInput(bool isUp = false)
    {
        if (_tabState == TabState.LAYER1)
        {
            var selectedUiButton = EventSystem.current.currentSelectedGameObject;
            if (selectedUiButton != null)
            {
                selectedButton = selectedUiButton;
            }
            else
            {
                selectedButton = null;
            }

            if (selectedButton == null)
            {
                if (friendListCharacterUIs.Count > 0)
                {
                    FindSelectableObject();
                    if (selectedButton == null) return;
                }
                else
                {
                    return;
                }
            }

            // When the selected object is not a friend entry, GetComponent returns null and
            // nothing moves.
            _selectedUI = selectedButton.GetComponent<TG_FriendListPrefabUI>();

            if (_selectedUI != null)
            {
                if (isUp)
                {
                    if (_selectedUI.FriendListButton.navigation.selectOnUp)
                        selectedButton = _selectedUI.FriendListButton.navigation.selectOnUp.gameObject;
                }
                else
                {
                    if (_selectedUI.FriendListButton.navigation.selectOnDown)
                        selectedButton = _selectedUI.FriendListButton.navigation.selectOnDown.gameObject;
                }

                _selectedUI = selectedButton.GetComponent<TG_FriendListPrefabUI>();
                indexButtonSelected = friendListCharacterUIs.IndexOf(_selectedUI);
            }
        }
    }

    /// <summary>
    /// Picks the first active entry in list order and makes it the EventSystem selection; if every
    /// entry is inactive, selectedButton is left unchanged.
    /// </summary>
    protected override void FindSelectableObject()
    {
        for (int i = 0, length = friendListCharacterUIs.Count; i < length; i++)
        {
            var ui = friendListCharacterUIs[i];

            if (ui.gameObject.activeSelf)
            {
                selectedButton = (ui.FriendListButton).gameObject;

                EventSystem.current.SetSelectedGameObject(selectedButton);
                return;
            }
        }
    }

    /// <summary>
    /// A character counts only if it has an asset, hasSocialMedia, has introduced itself and
    /// carries a pending notification. With three such characters the counter ends at 3 and the
    /// result is true.
    /// </summary>
    public override bool CheckNotification()
    {
        bool anyNotif = false;

        // Reset first so that repeated calls recount instead of accumulating; the parent app sums
        // this counter with the other tabs' counters.
        _newNotificationCounter = 0;
        var unlockedCharaData = TG_Static.profileData.UnlockedCharacterDataList;
        for (int i = 0; i < unlockedCharaData.Count; i++)
        {
            var tgCharacterUnlockedData = unlockedCharaData[i];
            var characterDataSo = tgCharacterUnlockedData.GetCharacterDataSO();

            if (characterDataSo && characterDataSo.hasSocialMedia && tgCharacterUnlockedData.IntroducedSelf &&
                tgCharacterUnlockedData.Notification)
            {
                _newNotificationCounter++;
                anyNotif = true;
            }
        }

        SetNotification(anyNotif);

        return anyNotif;
    }

    /// <summary>
    /// For each entry, walks backward and forward with wrap-around to the nearest active entry and
    /// stops when a walk returns to the entry itself. With four entries and entry 1 inactive, entry
    /// 0 gets up = 3 and down = 2, and entry 2 gets up = 0. With a single active entry both links
    /// stay null. Inactive entries get links too.
    /// </summary>
    protected override void SetNavigation()
    {
        for (int i = 0; i < friendListCharacterUIs.Count; i++)
        {
            var ui = friendListCharacterUIs[i];
            Navigation uiNavigation = new Navigation();
            uiNavigation.mode = Navigation.Mode.Explicit;

            bool canGoUp = true;
            bool canGoDown = true;
            int j = i, k = i;
            Button selectOnUpValue = null;
            Button selectOnDownValue = null;

            do
            {
                if (canGoUp)
                {
                    // Stepping back from 0 wraps to the last index.
                    j = j > 0 ? j - 1 : friendListCharacterUIs.Count - 1;
                    if (j == i)
                    {
                        canGoUp = false;
                    }
                    else
                    {
                        if (j < 0)
                        {
                            j = friendListCharacterUIs.Count - 1;
                        }

                        var friendListPrefabUI = friendListCharacterUIs[j];

                        if (friendListPrefabUI.gameObject.activeSelf)
                        {
                            selectOnUpValue = friendListPrefabUI.FriendListButton;
                            canGoUp = false;
                        }
                    }
                }

                if (canGoDown)
                {
                    // Stepping forward from the last index wraps to 0.
                    k = k < friendListCharacterUIs.Count - 1 ? k + 1 : 0;
                    if (k == i)
                    {
                        canGoDown = false;
                    }
                    else
                    {
                        if (k >= friendListCharacterUIs.Count)
                        {
                            k = 0;
                        }

                        var friendListPrefabUI = friendListCharacterUIs[k];

                        if (friendListPrefabUI.gameObject.activeSelf)
                        {
                            selectOnDownValue = friendListPrefabUI.FriendListButton;
                            canGoDown = false;
                        }
                    }
                }
            }
            while (canGoDown || canGoUp);

            uiNavigation.selectOnUp = selectOnUpValue;
            uiNavigation.selectOnDown = selectOnDownValue;
            ui.FriendListButton.navigation = uiNavigation;
        }
    }

    /// <summary>
    /// Clears selectedButton so a selection from a previous session is not reused, and rebuilds the
    /// list so characters unlocked since the last open get entries before the first one is
    /// selected.
    /// </summary>
    protected override void OnOpenApps()
    {
        base.OnOpenApps();
        gameObject.SetActive(true);
        selectedButton = null;
        InitFriendList();
        SetSelectFirstData();
    }

    public void RefreshFriendListCharacter()
    {
        for (int i = 0; i < friendListCharacterUIs.Count; i++)
        {
            friendListCharacterUIs[i].UpdateUI();
        }
    }

    /// <summary>
    /// SetNavigation runs after the refresh so the up/down links read each entry's active state as
    /// the refresh leaves it.
    /// </summary>
    public void RefreshDataAndUI()
    {
        RefreshFriendListCharacter();
        SetNavigation();
    }

    /// <summary>
    /// Scans unlocked characters from the current entry count onward. With 5 unlocked, 3 entries,
    /// and index 3 lacking a social media asset, only index 4 gets an entry, leaving a count of 4.
    /// The next scan starts at 4, finds that key in the dictionary and adds nothing.
    /// </summary>
    private void AddNewContactUI()
    {
        lastIndexCharacter = friendListCharacterUIs.Count;
        for (int i = lastIndexCharacter; i < TG_Static.profileData.UnlockedCharacterDataList.Count; i++)
        {
            var tgCharacterUnlockedData = TG_Static.profileData.UnlockedCharacterDataList[i];

            if (!_friendListPrefabUiDictionary.ContainsKey(tgCharacterUnlockedData.Key))
            {
                TG_ScriptableCharacterData characterDataSO = TG_Static.GetCharacterDataSocialMediaScriptableObject(
                    tgCharacterUnlockedData.Key);
                if (characterDataSO)
                {
                    TG_FriendListPrefabUI friendListPrefabUI =
                        Instantiate(friendsListPrefab, socialMediaFriendsContentContainer)
                            .GetComponent<TG_FriendListPrefabUI>();

                    friendListPrefabUI.UpdateNewUI(characterDataSO);
                    // Each loop pass declares its own data and asset variables, so every listener
                    // acts on its own character. A pending notification is cleared on the unlocked
                    // data itself, and then the badge and the tab count are updated.
                    friendListPrefabUI.FriendListButton.onClick.AddListener(() =>
                    {
                        FriendListButtonClick(characterDataSO);

                        if (tgCharacterUnlockedData.Notification)
                        {
                            tgCharacterUnlockedData.Notification = false;
                            friendListPrefabUI.SetActiveNotification(tgCharacterUnlockedData.Notification);
                            CheckNotification();
                        }
                    });

                    friendListCharacterUIs.Add(friendListPrefabUI);

                    _friendListPrefabUiDictionary.Add(tgCharacterUnlockedData.Key, friendListPrefabUI);
                }
            }
        }
    }

    /// <summary>
    /// Ignored while the controller input manager reports that input is blocked. The TWEENING state
    /// also stops the PHONE_SOCMED-gated update logic until the coroutine restores the app state.
    /// </summary>
    private void FriendListButtonClick(TG_ScriptableCharacterData scriptableCharacterData)
    {
        if (!TG_GenericSingelton<TG_ControllerInputManager>.Instance.IsControllerCanReceiveInput())
        {
            return;
        }

        socialMediaDetailProfileUI.SetDetailProfile(scriptableCharacterData);
        TG_GenericSingelton<TG_GameStateManager>.Instance.currentState = TG_GameStateManager.State.TWEENING;

        EventSystem.current.SetSelectedGameObject(null);

        OpenAndRefreshDetailContentUIApps();
    }

    private void OpenAndRefreshDetailContentUIApps()
    {
        if (_coroutineRefreshDetailContentApps != null)
        {
            StopCoroutine(_coroutineRefreshDetailContentApps);
            _coroutineRefreshDetailContentApps = null;
        }

        _coroutineRefreshDetailContentApps = StartCoroutine(DoRefreshDetailContent());
    }

    /// <summary>
    /// The panel sits at alpha 0 while it is toggled active across end-of-frame waits, so its
    /// components run before it is shown. It ends inactive, has its layout rebuilt, then is made
    /// visible and opened through OpenItemApps as LAYER2.
    /// </summary>
    private System.Collections.IEnumerator DoRefreshDetailContent()
    {
        if (socialMediaDetailProfileUI.canvasGroup == null)
        {
            // The CanvasGroup is added on first use, so the alpha fade works even if none was
            // assigned.
            socialMediaDetailProfileUI.canvasGroup = socialMediaDetailProfileUI.gameObject.AddComponent<CanvasGroup>();
        }

        socialMediaDetailProfileUI.canvasGroup.alpha = 0;

        yield return new WaitForEndOfFrame();

        socialMediaDetailProfileUI.gameObject.SetActive(true);
        socialMediaDetailProfileUI.gameObject.SetActive(false);

        yield return new WaitForEndOfFrame();

        socialMediaDetailProfileUI.gameObject.SetActive(true);

        yield return new WaitForEndOfFrame();

        socialMediaDetailProfileUI.gameObject.SetActive(false);

        if (_socialMediaDetailProfileUIRectTransform == null)
        {
            _socialMediaDetailProfileUIRectTransform = socialMediaDetailProfileUI.GetComponent<RectTransform>();
        }

        LayoutRebuilder.ForceRebuildLayoutImmediate(_socialMediaDetailProfileUIRectTransform);

        socialMediaDetailProfileUI.canvasGroup.alpha = 1;

        ChangeGameState(GameState.SMART_PHONE_SOCMED);
        // The close callback restores the previously selected entry and returns the tab to LAYER1.
        OpenItemApps(socialMediaDetailProfileUI.gameObject, gameStateManager.currentState, TabState.LAYER2, () =>
        {
            SetLastSelectData();
            _tabState = TabState.LAYER1;
        });

        // The scrollbar is reset on every open, so a profile does not inherit the scroll position
        // of the previous one.
        socialMediaDetailProfileUI.scrollbar.value = 1;
    }

    private void UpdateAffectionBar()
    {
        for (int i = 0, length = friendListCharacterUIs.Count; i < length; i++)
        {
            var friendListCharacterUI = friendListCharacterUIs[i];

            friendListCharacterUI.UpdateAffectionBar();
        }
    }

    /// <summary>
    /// New entries are created first, so the refresh, navigation and affection bar passes cover
    /// them; navigation follows the refresh because it depends on active states.
    /// </summary>
    private void InitFriendList()
    {
        AddNewContactUI();

        RefreshFriendListCharacter();

        SetNavigation();

        UpdateAffectionBar();

        socialMediaDetailProfileUI.RefreshDetailProfile();
    }

    /// <summary>
    /// indexButtonSelected must be a valid list index here, which holds after a selection has been
    /// recorded from a list entry.
    /// </summary>
    public override void SelectLastSelected()
    {
        base.SelectLastSelected();

        friendListCharacterUIs[indexButtonSelected].FriendListButton.Select();
    }
}
