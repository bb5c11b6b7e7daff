/*
 * Shows a scrollable list of hashtag rows in a social-media phone tab and handles controller
 * navigation and notification counts for it. The useOsa flag picks one of two back ends. In one,
 * rows are StoriesModel entries held by osaAdapter. In the other, prefab rows are instantiated
 * into storiesUIs and linked with explicit Button navigation. AddNewHashtagUI builds a model per
 * hashtag and feeds it to whichever back end is active. Selection, scrolling, notification and
 * reset methods each branch on useOsa the same way. On the prefab path, SetNavigation must rerun
 * after rows are added or shown or hidden, or the up and down links in ButtonInput will point at
 * stale rows.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using InControl;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using CoffeeTalk2 = _TorroVia.CoffeeTalk2;

public class TG_SocialMediaStoriesHashtagsUI : TG_SocialMediaTabUI
{
    [SerializeField]
    private TG_SocialMediaStoriesDetailUI socialMediaStoriesDetailUI;

    [SerializeField]
    private List<TG_SocialMediaStoriesListUI> storiesUIs = new List<TG_SocialMediaStoriesListUI>();

    [HideInInspector]
    public List<string> hashtags = new List<string>();

    [HideInInspector]
    public Dictionary<string, bool> hashtagsNotification = new Dictionary<string, bool>();

    [Header("UI Settings")]
    [SerializeField] bool useOsa;
    [SerializeField] CoffeeTalk2.SosmedStoriesListAdapter osaAdapter;
    [SerializeField] ScrollRect scrollRect;
    [SerializeField] RectTransform socialMediaStoriesContentContainer;
    [SerializeField] TG_SocialMediaStoriesListUI storiesListPrefab;
    /// <summary>
    /// The row last resolved from selectedButton. ButtonInput and OnChangedControllerSelectButton
    /// overwrite it.
    /// </summary>
    [SerializeField] TG_SocialMediaStoriesListUI selectedUI;

    /// <summary>
    /// Subscribes only on the adapter path. Refresh re-lays out items that already exist when the
    /// tab is re-enabled, and is skipped when the list is empty.
    /// </summary>
    private void OnEnable()
    {
        if (!useOsa) return;
        
        osaAdapter.MainButtonClickEvent += OsaAdapter_OnMainButtonClickEvent;
        if (osaAdapter.Data != null && osaAdapter.Data.Count > 0)
        {
            osaAdapter.Refresh();
        }
    }

    /// <summary>
    /// Mirrors the subscription in OnEnable, so the next enable does not add a second handler.
    /// </summary>
    private void OnDisable()
    {
        if (!useOsa) return;
        
        osaAdapter.MainButtonClickEvent -= OsaAdapter_OnMainButtonClickEvent;
    }

    /// <summary>
    /// Clicks are ignored while the game state is TWEENING. AddNewHashtagUI leaves storiesDataSo
    /// null, so hashtag rows take this branch and invoke their action with their single hashtag.
    /// Rows carrying stories data do nothing here.
    /// </summary>
    private void OsaAdapter_OnMainButtonClickEvent(CoffeeTalk2.StoriesViewsHolder storiesViewsHolder, CoffeeTalk2.StoriesModel storiesModel)
    {
        if (TG_GameStateManager.Instance.currentState == TG_GameStateManager.State.TWEENING)
            return;
        
        if (storiesModel.storiesDataSo == null)
        {
            storiesModel.hashtagAction?.Invoke(storiesModel.hashtags[0]);
            return;
        }
    }

    private string currentDay = string.Empty;

    /// <summary>
    /// Hides the tab and starts at LAYER1. On the prefab path it also destroys any rows left from
    /// before, so hashtags added afterwards start from an empty list.
    /// </summary>
    public override void Init()
    {
        base.Init();
        gameObject.SetActive(false);
        _tabState = TabState.LAYER1;
        tabButton?.onClick.AddListener(OpenTab);
        
        if (useOsa) return;
        
        ResetStoriesUI();
    }

    public void InitDetailBackButton(System.Action action)
    {
    }
    
    public override void UpdateFunction(float elapsedTime)
    {
        if (TG_GameStateManager.Instance.currentState == TG_GameStateManager.State.PHONE_SOCMED &&
            controllerInputManager.CurrentTypeControllerState == TG_ControllerInputManager.ControllerType.JOYSTICK)
        {
            switch (_tabState)
            {
                case TabState.LAYER1:
                    if (controllerInputManager.playerActions.XButton.WasPressed)
                    {
                        
                    }
                    break;
                case TabState.LAYER2:
                    if (controllerInputManager.playerActions.XButton.WasPressed)
                    {
                    }
                    break;
                default:
                    break;
            }
        }
        
        base.UpdateFunction(elapsedTime);
    }

    /// <summary>
    /// On the adapter path, index 0 is scrolled with zero offsets so the list rests at its start,
    /// and any other index with 0.5 offsets. On the prefab path, index must lie inside storiesUIs.
    /// OnSelect(null) and Select() both run so the highlight is applied at once. IndexOf returns
    /// index again unless the row's button belongs to another list entry.
    /// </summary>
    protected override void OnChangedControllerSelectButton(int index)
    {
        if (useOsa)
        {
            if (index == 0)
                osaAdapter.ScrollTo(index, 0, 0);
            else
                osaAdapter.ScrollTo(index, 0.5f, 0);
            
            return;
        }
        
        if (storiesUIs.Count <= 0)
            return;
        
        selectedButton = storiesUIs[index].StoriesListButton.gameObject;
        storiesUIs[index].StoriesListButton.OnSelect(null);
        storiesUIs[index].StoriesListButton.Select();
        selectedUI = selectedButton.GetComponent<TG_SocialMediaStoriesListUI>();
        indexButtonSelected = storiesUIs.IndexOf(selectedUI);
    }

    /// <summary>
    /// Acts only on LAYER1. On the adapter path, selection wraps. With 5 items, up from index 0
    /// gives -1, which becomes 4. Down from index 4 gives 5, which equals Count and becomes 0.
    /// </summary>
    public override void ButtonInput(bool isUp = false)
    {
        if (_tabState != TabState.LAYER1)
        {
            return;
        }

        if (useOsa)
        {
            EventSystem.current.SetSelectedGameObject(null);
            if (isUp)
            {
                int index = osaAdapter.SelectedIndex - 1;
                if (index < 0) index = osaAdapter.Data.Count - 1;
                 
                osaAdapter.SmoothScrollTo(index, 0.15f, 0.5f, 0.5f);
            }
            else
            {
                int index = osaAdapter.SelectedIndex + 1;
                if (index == osaAdapter.Data.Count) index = 0;
                
                osaAdapter.SmoothScrollTo(index, 0.15f, 0.5f, 0.5f);
            }
            
            indexButtonSelected = osaAdapter.SelectedIndex;
            return;
        }
        
        // On the prefab path, movement follows the explicit links built by SetNavigation. Only
        // selectedButton and indexButtonSelected change here; the EventSystem selection itself is
        // not moved.
        GameObject currentSelectedGameObject = EventSystem.current.currentSelectedGameObject;
        selectedButton = currentSelectedGameObject != null ? currentSelectedGameObject : null;
        // With nothing selected, FindSelectableObject picks the first active row before stepping.
        if (selectedButton == null)
        {
            if (storiesUIs.Count > 0)
            {
                FindSelectableObject();
            }
            else
            {
                return;
            }
        }

        selectedUI = selectedButton.GetComponent<TG_SocialMediaStoriesListUI>();
        if (selectedUI == null)
        {
            return;
        }
        
        // A missing link (null selectOnUp or selectOnDown) leaves selectedButton on the current
        // row.
        if (isUp)
        {
            if (selectedUI.StoriesListButton.navigation.selectOnUp)
                selectedButton = selectedUI.StoriesListButton.navigation.selectOnUp.gameObject;
        }
        else
        {
            if (selectedUI.StoriesListButton.navigation.selectOnDown)
                selectedButton = selectedUI.StoriesListButton.navigation.selectOnDown.gameObject;
        }

        selectedUI = selectedButton.GetComponent<TG_SocialMediaStoriesListUI>();
        indexButtonSelected = storiesUIs.IndexOf(selectedUI);
    }

    /// <summary>
    /// Counts active notifications into _newNotificationCounter and passes whether any exist to
    /// SetNotification. Example: three adapter items are active, and one of them has a false entry
    /// in hashtagsNotification. The counter ends at 2 and the result is true.
    /// </summary>
    public override bool CheckNotification()
    {
        bool result = false;

        if (useOsa)
        {
            _newNotificationCounter = 0;
            for (int i = 0; i < osaAdapter.Data.Count; i++)
            {
                var data = osaAdapter.Data[i];
                if (!data.IsNotificationActive) continue;

                if (hashtagsNotification.ContainsKey(data.hashtags[0]) && !hashtagsNotification[data.hashtags[0]])
                {
                    continue;
                }

                _newNotificationCounter++;
                result = true;
            }
        } 
        else
        {
            _newNotificationCounter = 0;

            for (int i = 0; i < storiesUIs.Count; i++)
            {
                if (storiesUIs[i].GetActiveNotification())
                {
                    _newNotificationCounter++;
                    result = true;
                }
            }
        }
        
        SetNotification(result);

        return result;
    }

    /// <summary>
    /// For each row, steps backward and forward with wraparound to the nearest row whose GameObject
    /// is active. A search ends when it comes back to the row itself, leaving that link null.
    /// Example: rows 0 to 3 with row 2 inactive. Row 1's down link is row 3, and row 3's down link
    /// wraps to row 0. A lone active row gets null both ways. Inactive rows also get links.
    /// </summary>
    protected override void SetNavigation()
    {
        for (int i = 0; i < storiesUIs.Count; i++)
        {
            TG_SocialMediaStoriesListUI up = storiesUIs[i];
            UnityEngine.UI.Navigation navigation = new UnityEngine.UI.Navigation();
            navigation.mode = UnityEngine.UI.Navigation.Mode.Explicit;

            int beforeIndex;
            int nextIndex;

            beforeIndex = nextIndex = i;
            bool findBefore = true;
            UnityEngine.UI.Button beforeButton = null;
            bool findNext = true;
            UnityEngine.UI.Button nextButton = null;
            do
            {
                if (findBefore)
                {
                    beforeIndex = beforeIndex - 1;
                    if (beforeIndex < 0)
                    {
                        beforeIndex = storiesUIs.Count - 1;
                    }
                    if (beforeIndex == i)
                    {
                        findBefore = false;
                    }
                    else
                    {
                        var uiComp = storiesUIs[beforeIndex];
                        if (uiComp.gameObject.activeSelf)
                        {
                            beforeButton = uiComp.StoriesListButton;
                            findBefore = false;
                        }
                    }
                }
                
                if (findNext)
                {
                    nextIndex = nextIndex + 1;
                    if (nextIndex >= storiesUIs.Count)
                    {
                        nextIndex = 0;
                    }
                    if (nextIndex == i)
                    {
                        findNext = false;
                    }
                    else
                    {
                        var uiComp = storiesUIs[nextIndex];
                        if (uiComp.gameObject.activeSelf)
                        {
                            nextButton = uiComp.StoriesListButton;
                            findNext = false;
                        }
                    }
                }
            }
            while(findNext || findBefore);
            
            navigation.selectOnUp = beforeButton;
            navigation.selectOnDown = nextButton;
            up.StoriesListButton.navigation = navigation;
        }
    }

    /// <summary>
    /// The object is activated before the base call runs. Clearing selectedButton makes later input
    /// look up the selection again instead of reusing one from the previous opening.
    /// </summary>
    protected override void OnOpenApps()
    {
        gameObject.SetActive(true);
        selectedButton = null;
        base.OnOpenApps();
        SetSelectFirstData();
    }

    /// <summary>
    /// Rebuilds only the prefab-path navigation links. Call it after rows are shown or hidden.
    /// </summary>
    public void RefreshDataAndUI()
    {
        SetNavigation();
    }

    /// <summary>
    /// A hashtag without a saved flag starts with its notification active. On the prefab path, the
    /// click closure captures hashtag and navigation is rebuilt to include the new row. The adapter
    /// path inserts the model and returns without touching storiesUIs.
    /// </summary>
    public void AddNewHashtagUI(string hashtag, Dictionary<string, bool> hashtagsSaveData, Action<string> action, bool insertStart = true)
    {
        var model = new CoffeeTalk2.StoriesModel();
        model.StoriesKey = null;
        model.PhotoSprite = null;
        model.ProfileName = TG_SocialMediaStoriesDataSO.HashtagText(hashtag);
        model.Stories = null;
        model.StoriesSprite = null;
        model.LikeDesc = null;
        model.IsNotificationActive = hashtagsSaveData.ContainsKey(hashtag) ? hashtagsSaveData[hashtag] : true;
        model.LikeStatus = false;
        model.HasPendingSizeChange = true;
        model.storiesDataSo = null;
        model.hashtags = new List<string> { hashtag };
        model.hashtagAction = action;
        
        if (useOsa)
        {
            if (insertStart)
                osaAdapter.Data.InsertOneAtStart(model, true);
            else 
                osaAdapter.Data.InsertOneAtEnd(model, true);

            return;
        }
        
        var storiesUI = CreatStoriesUI(insertStart);
        storiesUI.InitStoriesListUI(model, () => action(hashtag));
        SetNavigation();
    }
    
    /// <summary>
    /// Inserting at the start moves the new child to the first sibling and index 0. Otherwise
    /// Instantiate's default last-child position matches appending at Count.
    /// </summary>
    TG_SocialMediaStoriesListUI CreatStoriesUI(bool insertStart = true)
    {
        TG_SocialMediaStoriesListUI storiesUI = Instantiate(storiesListPrefab, socialMediaStoriesContentContainer);
        if (insertStart)
        {
            storiesUI.transform.SetAsFirstSibling();
        }

        if (insertStart)
        {
            storiesUIs.Insert(0, storiesUI);
        }
        else
        {
            storiesUIs.Insert(storiesUIs.Count, storiesUI);
        }
        return storiesUI;
    }

    /// <summary>
    /// Destroy only takes effect at the end of the frame, so Clear is what drops the references
    /// right away. The loop bound is captured once, before the loop runs.
    /// </summary>
    public void ResetStoriesUI()
    {
        if (useOsa)
        {
            if (osaAdapter.Data != null && osaAdapter.Data.Count > 0)
            {
                osaAdapter.Data.RemoveItems(0, osaAdapter.Data.Count);
            }
            return;
        }
        
        for (int i = storiesUIs.Count, j = 0; j < i; j++)
        {
            Destroy(storiesUIs[j].gameObject);
        }
        storiesUIs.Clear();
    }

    /// <summary>
    /// Selects the first active row in list order, and stops at the first match. If no row is
    /// active, selectedButton is left as it was.
    /// </summary>
    protected override void FindSelectableObject()
    {
        for (int i = storiesUIs.Count, j = 0; j < i; j++)
        {
            if (storiesUIs[j].gameObject.activeSelf)
            {
                selectedButton = storiesUIs[j].StoriesListButton.gameObject;
                EventSystem.current.SetSelectedGameObject(selectedButton);
                break;
            }
        }
    }

    /// <summary>
    /// With a joystick the first row is selected. Otherwise the list is scrolled back to its start;
    /// on the prefab path that is a 0.3 s tween to normalized position 1, the top.
    /// </summary>
    protected override void SetSelectFirstData()
    {
        if (controllerInputManager.CurrentTypeControllerState == TG_ControllerInputManager.ControllerType.JOYSTICK)
        {
            OnChangedControllerSelectButton(0);
        }
        else
        {
            if (useOsa)
            {
                osaAdapter.ScrollTo(0, 0, 0);
            }
            else
            {
                scrollRect.DOVerticalNormalizedPos(1f, 0.3f);
            }
        }
    }

    /// <summary>
    /// On the prefab path, indexButtonSelected must still be a valid index into storiesUIs at the
    /// time this runs.
    /// </summary>
    public override void SelectLastSelected()
    {
        base.SelectLastSelected();

        if (useOsa)
        {
            osaAdapter.SmoothScrollTo(osaAdapter.SelectedIndex, 0.15f, 0.5f, 0.5f);
        }
        else
        {
            storiesUIs[indexButtonSelected].StoriesListButton.Select();
        }
    }

}
