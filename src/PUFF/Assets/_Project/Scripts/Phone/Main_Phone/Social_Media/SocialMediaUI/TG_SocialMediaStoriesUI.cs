/*
 * Init wires the tab button and empties the list, and the Init setters hand in the callbacks and
 * the parent list. Posts come in through InitStoriesList for a loaded save, AddNewStoriesHyperUI
 * for a new post, and AddNewStoriesUI for hashtag lists and replies, and all of them go through
 * AddStoriesModel. That method grows the caller's hashtag list and takes the new and like state
 * from the parent's copy of the post. Clicks arrive through the adapter events subscribed in
 * OnEnable, copy the state back to the parent, recount the notifications and open the detail. Set
 * the parent and hashtag action before adding posts, because both are read when a model is made.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using _TorroVia.CoffeeTalk2;

/// <summary>
/// A list of posts of the social media app, in an OSA list: the stories tab (newest on top, its hashtags linked),
/// the stories of one hashtag (its parent is the stories tab, whose posts it reads and updates),
/// and the replies under a post in the post's detail.
/// Clicking a post opens its detail; a post's new mark and like are kept for the save.
/// </summary>
public class TG_SocialMediaStoriesUI : TG_SocialMediaTabUI
{
    /// <summary>
    /// Its Data holds the StoriesModel items, and the adapter raises the click events this list
    /// handles.
    /// </summary>
    [SerializeField] private SosmedStoriesListAdapter osaAdapter;
    [SerializeField] private TG_SocialMediaStoriesDetailUI socialMediaStoriesDetailUI;

    /// <summary>
    /// Null on the stories tab itself, so every parent lookup there gives null and no state is
    /// copied.
    /// </summary>
    private TG_SocialMediaStoriesUI parentSocialMediaStoriesUI;
    /// <summary>
    /// Copied into each model as it is made, so posts added before InitNewStoriesHyperUI keep the
    /// old action.
    /// </summary>
    private Action<string> hashtagAction;
    private Action checkNotificationAction;

    /// <summary>
    /// Refresh redraws the views from their models, whose like and new state a hashtag list can
    /// change while this list is hidden.
    /// </summary>
    private void OnEnable()
    {
        osaAdapter.MainButtonClickEvent += OsaAdapter_OnMainButtonClickEvent;
        osaAdapter.LikeButtonClickEvent += OsaAdapter_OnLikeButtonClickEvent;
        if (osaAdapter.Data != null && osaAdapter.Data.Count > 0)
        {
            osaAdapter.Refresh();
        }
    }

    /// <summary>
    /// Unsubscribing here, to match OnEnable, keeps the handlers from piling up over enable cycles.
    /// </summary>
    private void OnDisable()
    {
        osaAdapter.MainButtonClickEvent -= OsaAdapter_OnMainButtonClickEvent;
        osaAdapter.LikeButtonClickEvent -= OsaAdapter_OnLikeButtonClickEvent;
    }

    /// <summary>
    /// The listener is removed before it is added, so calling Init again leaves one listener.
    /// </summary>
    public override void Init()
    {
        base.Init();
        gameObject.SetActive(false);
        _tabState = TabState.LAYER1;
        tabButton?.onClick.RemoveListener(OpenTab);
        tabButton?.onClick.AddListener(OpenTab);

        ResetStoriesUI();
    }

    public void InitDetailBackButton(Action action)
    {
        socialMediaStoriesDetailUI?.InitBackButton(action);
    }

    public void InitNewStoriesHyperUI(Action<string> action)
    {
        hashtagAction = action;
        socialMediaStoriesDetailUI?.InitStoriesHyperUI(action);
    }

    public void InitCheckNotificationAction(Action action)
    {
        checkNotificationAction = action;
    }

    public void InitParentSocialMediaStoriesUI(TG_SocialMediaStoriesUI parentStoriesUI)
    {
        parentSocialMediaStoriesUI = parentStoriesUI;
    }

    /// <summary>
    /// The stories of a loaded save, in the order they were listed.
    /// </summary>
    public IEnumerator InitStoriesList(List<TG_StoriesSaveData> storiesSaveDatas, List<string> hashtags)
    {
        // The list is emptied first, so loading a second save replaces the posts instead of
        // appending to them.
        ResetStoriesUI();

        for (int i = 0; i < storiesSaveDatas.Count; i++)
        {
            TG_SocialMediaStoriesDataSO storiesDataSo;
            // Keys missing from allStoriesDatas are skipped, and the other posts keep their saved
            // order.
            if (TG_Static.allStoriesDatas.TryGetValue(storiesSaveDatas[i].StoriesKey, out storiesDataSo))
            {
                AddStoriesModel(storiesDataSo, hashtags, storiesSaveDatas[i], null, false, true, true);
            }
        }

        // Every post is added before this single yield.
        yield return null;
    }

    /// <param name="hashtag">Only the posts of this hashtag; null for all.</param>
    public List<TG_StoriesSaveData> GetStoriesSaveDatas(string hashtag)
    {
        List<TG_StoriesSaveData> storiesSaveDatas = new List<TG_StoriesSaveData>();
        if (osaAdapter.Data == null)
        {
            return storiesSaveDatas;
        }

        foreach (StoriesModel model in osaAdapter.Data)
        {
            // Models without stories data are left out. With a hashtag, a post with null Hashtags
            // counts as no match.
            if (model.storiesDataSo != null && (hashtag == null || (model.storiesDataSo.Hashtags?.Contains(hashtag) ?? false)))
            {
                storiesSaveDatas.Add(new TG_StoriesSaveData
                {
                    StoriesKey = model.StoriesKey,
                    LikeStatus = model.LikeStatus,
                    NewStatus = model.IsNotificationActive
                });
            }
        }

        return storiesSaveDatas;
    }

    /// <summary>
    /// A post that has just come: on top, new unless its save says otherwise, its hashtags linked.
    /// </summary>
    public void AddNewStoriesHyperUI(TG_SocialMediaStoriesDataSO storiesDataSo, List<string> hashtags, TG_StoriesSaveData storiesSaveData)
    {
        AddStoriesModel(storiesDataSo, hashtags, storiesSaveData, null, true, true, true);
        checkNotificationAction?.Invoke();
    }

    /// <summary>
    /// A post of a hashtag's list, or a reply (not new unless its save says so).
    /// </summary>
    public void AddNewStoriesUI(TG_SocialMediaStoriesDataSO storiesDataSo, List<string> hashtags = null, TG_StoriesSaveData storiesSaveData = null, string hashtag = null, bool insertStart = false)
    {
        AddStoriesModel(storiesDataSo, hashtags, storiesSaveData, hashtag, insertStart, false, false);
    }

    private void AddStoriesModel(TG_SocialMediaStoriesDataSO storiesDataSo, List<string> hashtags, TG_StoriesSaveData storiesSaveData, string hashtag, bool insertStart, bool newByDefault, bool hyperLinkText)
    {
        // The caller's list is changed in place and gains no duplicates: a list of [a] and a post
        // tagged [a, b] leave [a, b].
        if (hashtags != null && storiesDataSo.Hashtags != null)
        {
            foreach (string storiesHashtag in storiesDataSo.Hashtags)
            {
                if (!hashtags.Contains(storiesHashtag))
                {
                    hashtags.Add(storiesHashtag);
                }
            }
        }

        // In a hashtag list, this finds the same post in the stories tab, the first model with
        // that key, so both lists show one like and new state.
        StoriesModel parentModel = parentSocialMediaStoriesUI?.FindStoriesModel(storiesDataSo.StoriesKey);

        var model = new StoriesModel();
        model.StoriesKey = storiesDataSo.StoriesKey;
        model.PhotoSprite = storiesDataSo.StoriesCharacterPhoto;
        model.ProfileName = storiesDataSo.StoriesCharacterName;
        // Hyperlinked text is used only when it is asked for and the post has hashtags.
        model.Stories = hyperLinkText && storiesDataSo.Hashtags != null ? storiesDataSo.StoriesHyperLinkText : storiesDataSo.StoriesText;
        model.StoriesSprite = storiesDataSo.StoriesSprite;
        model.LikeDesc = storiesDataSo.LikeDescription;
        // The parent's model comes first, then the save, then the default. With no parent and a
        // save whose NewStatus is false, the result is false. With neither, a hyper post is new
        // and a hashtag post or reply is not.
        model.IsNotificationActive = parentModel?.IsNotificationActive ?? storiesSaveData?.NewStatus ?? newByDefault;
        // Like state follows the same order and defaults to false.
        model.LikeStatus = parentModel?.LikeStatus ?? storiesSaveData?.LikeStatus ?? false;
        model.HasPendingSizeChange = true;
        model.storiesDataSo = storiesDataSo;
        model.hashtags = hashtag == null ? new List<string>() : new List<string> { hashtag };
        model.hashtagAction = hashtagAction;

        if (insertStart)
            osaAdapter.Data.InsertOneAtStart(model, true);
        else
            osaAdapter.Data.InsertOneAtEnd(model, true);
    }

    /// <summary>
    /// A linear search that returns the first model with the key, or null when there is no data or
    /// no match.
    /// </summary>
    private StoriesModel FindStoriesModel(string storiesKey)
    {
        if (osaAdapter.Data == null)
        {
            return null;
        }

        foreach (StoriesModel model in osaAdapter.Data)
        {
            if (model.StoriesKey == storiesKey)
            {
                return model;
            }
        }

        return null;
    }

    public void ResetStoriesUI()
    {
        if (osaAdapter.Data != null && osaAdapter.Data.Count > 0)
        {
            osaAdapter.Data.RemoveItems(0, osaAdapter.Data.Count);
        }
    }

    private void OsaAdapter_OnMainButtonClickEvent(StoriesViewsHolder storiesViewsHolder, StoriesModel storiesModel)
    {
        // Clicks are ignored while a tween runs.
        if (TG_GameStateManager.Instance.currentState == TG_GameStateManager.State.TWEENING)
            return;

        // A model without post data stands for a hashtag: its click runs the hashtag action with
        // its first hashtag and opens no detail.
        if (storiesModel.storiesDataSo == null)
        {
            storiesModel.hashtagAction?.Invoke(storiesModel.hashtags[0]);
            return;
        }

        // The parent is updated and the notifications recounted even when no detail UI is set.
        UpdateParentStories(storiesModel);
        CheckNotification();
        checkNotificationAction?.Invoke();

        if (socialMediaStoriesDetailUI == null)
            return;

        indexButtonSelected = storiesViewsHolder.ItemIndex;
        socialMediaStoriesDetailUI.SetStoriesDetailUI(storiesViewsHolder, storiesModel);
        socialMediaStoriesDetailUI.ResetScrollBarValueDetail();

        ChangeGameState(GameState.SMART_PHONE_SOCMED);
        // When OpenItemApps runs the callback, the last selection comes back and the tab state
        // returns to LAYER1, so ButtonInput drives this list again.
        OpenItemApps(socialMediaStoriesDetailUI.gameObject, gameStateManager.currentState, TabState.LAYER2, () =>
        {
            SetLastSelectData();
            _tabState = TabState.LAYER1;
        });
    }

    private void OsaAdapter_OnLikeButtonClickEvent(StoriesViewsHolder storiesViewsHolder, StoriesModel storiesModel)
    {
        // The story arc command runs only when the model is liked at this point. An unliked post
        // runs nothing but still syncs with the parent.
        if (storiesModel.LikeStatus)
        {
            storiesModel.storiesDataSo?.ExecuteStoryArcCommand(isPushLike: true);
        }

        UpdateParentStories(storiesModel);
    }

    /// <summary>
    /// Does nothing on the stories tab, because there is no parent there.
    /// </summary>
    private void UpdateParentStories(StoriesModel storiesModel)
    {
        StoriesModel parentModel = parentSocialMediaStoriesUI?.FindStoriesModel(storiesModel.StoriesKey);
        if (parentModel != null)
        {
            parentModel.IsNotificationActive = storiesModel.IsNotificationActive;
            parentModel.LikeStatus = storiesModel.LikeStatus;
        }
    }

    public override bool CheckNotification()
    {
        bool result = false;
        // The counter is reset on each call, so with 3 models of which 2 are new it ends at 2 and
        // the result is true.
        _newNotificationCounter = 0;

        if (osaAdapter.Data != null)
        {
            foreach (StoriesModel model in osaAdapter.Data)
            {
                if (model.IsNotificationActive)
                {
                    _newNotificationCounter++;
                    result = true;
                }
            }
        }

        SetNotification(result);

        return result;
    }

    public override void ButtonInput(bool isUp = false)
    {
        if (_tabState == TabState.LAYER2)
        {
            socialMediaStoriesDetailUI?.ButtonInputDetail(isUp);
            return;
        }

        if (osaAdapter.Data == null || osaAdapter.Data.Count == 0)
            return;

        // The EventSystem selection is cleared so focus does not stay on a button of the old item.
        EventSystem.current.SetSelectedGameObject(null);
        // The index wraps at both ends. With 5 posts, going down from 4 gives 5, which becomes 0.
        // Going up from 0 gives -1, which becomes 4.
        int index = osaAdapter.SelectedIndex + (isUp ? -1 : 1);
        if (index < 0) index = osaAdapter.Data.Count - 1;
        if (index >= osaAdapter.Data.Count) index = 0;

        osaAdapter.SmoothScrollTo(index, 0.15f, 0.5f, 0.5f);
        indexButtonSelected = osaAdapter.SelectedIndex;
    }

    /// <summary>
    /// Scrolls the list by value (a part of its whole height, up when positive).
    /// </summary>
    public void AddActiveScrollbar(float value)
    {
        if (myScrollRect)
        {
            // Clamped to 0..1, so 0.9 plus 0.2 gives 1.
            myScrollRect.verticalNormalizedPosition = Mathf.Clamp01(myScrollRect.verticalNormalizedPosition + value);
        }
    }

    public void SetActiveScrollbar(float value)
    {
        if (myScrollRect)
        {
            myScrollRect.verticalNormalizedPosition = Mathf.Clamp01(value);
        }
    }

    protected override void OnChangedControllerSelectButton(int index)
    {
        // The first item gets 0 as its second argument, and every other item gets 0.5.
        osaAdapter.ScrollTo(index, index == 0 ? 0 : 0.5f, 0);
    }

    protected override void OnOpenApps()
    {
        // The object is activated before base.OnOpenApps runs. selectedButton is cleared so that
        // the first item is selected.
        gameObject.SetActive(true);
        selectedButton = null;
        base.OnOpenApps();
        SetSelectFirstData();
    }

    public override void SelectLastSelected()
    {
        base.SelectLastSelected();

        osaAdapter.SmoothScrollTo(osaAdapter.SelectedIndex, 0.15f, 0.5f, 0.5f);
    }
}
