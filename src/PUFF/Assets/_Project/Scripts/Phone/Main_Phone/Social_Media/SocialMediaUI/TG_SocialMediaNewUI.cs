/*
 * Hosts the social media phone app and routes input, opening and notifications among four tabs:
 * friends, stories, a hashtag list, and stories filtered by one hashtag. Each tab's before-open
 * event calls OpenTabHandle, which closes the previously active tab and records the new one in
 * lastActiveTab and _tabState. That recorded state decides which tab receives joystick updates,
 * D-pad tab switches and ButtonInput. Picking a hashtag marks it as seen, rebuilds the filtered
 * list from the current in-game day's stories and opens it. CheckNotification asks every tab
 * except the filtered list to recount and combines the results into the app badge and per-tab
 * badges.
 */
using System.Collections;
using System.Collections.Generic;
using _Project.Scripts.ScriptableObject.CharacterProfile;
using TG.SerializableDictionary;
using UnityEngine;

public class TG_SocialMediaNewApp : TG_SmartPhoneApps
{
    /// <summary>
    /// StoriesHashtag is the second stories list instance, filled with stories that carry one
    /// chosen hashtag.
    /// </summary>
    public enum SocialMediaState
    {
        FriendsListTab,
        Stories,
        Hashtags,
        StoriesHashtag
    }

    [SerializeField] private TG_SocialMediaFriendsListUI socialMediaFriendsListUI;
    [SerializeField] private TG_SocialMediaStoriesUI socialMediaStoriesListUI;
    [SerializeField] private TG_SocialMediaStoriesUI socialMediaStoriesHashtagListUI;
    [SerializeField] private TG_SocialMediaStoriesHashtagsUI socialMediaStoriesHashtagsUI;
    /// <summary>
    /// Set by OpenTabHandle; when it is empty at the first Open, the friends tab is opened instead.
    /// </summary>
    [SerializeField] private TG_SocialMediaTabUI lastActiveTab;

    /// <summary>
    /// Defaults to FriendsListTab, the enum's first value.
    /// </summary>
    private SocialMediaState _tabState;
    private System.Action<bool> tabUpdateFunction;

    /// <summary>
    /// Each tab is initialised before its handlers are attached and is then closed, so every tab
    /// starts shut. Every detail view's back button is routed to this app's BackButton.
    /// </summary>
    public override void Init()
    {
        base.Init();
        controllerInputManager = TG_GenericSingelton<TG_ControllerInputManager>.Instance;
        gameStateManager = TG_GenericSingelton<TG_GameStateManager>.Instance;

        socialMediaFriendsListUI.Init();
        socialMediaFriendsListUI.InitDetailBackButton(() => BackButton());
        socialMediaFriendsListUI.OnBeforeOpenAppsEvent =
            () => { OpenTabHandle(SocialMediaState.FriendsListTab); };
        socialMediaFriendsListUI.OnOpenItemAppsEvent = OpenItem;
        socialMediaFriendsListUI.CloseTab();

        // init Stories
        socialMediaStoriesListUI.Init();
        socialMediaStoriesListUI.InitDetailBackButton(() => BackButton());
        socialMediaStoriesListUI.InitNewStoriesHyperUI(BackAndRefreshHashtagStories);
        socialMediaStoriesListUI.InitCheckNotificationAction(RefreshHashtagList);
        socialMediaStoriesListUI.OnBeforeOpenAppsEvent =
            () => { OpenTabHandle(SocialMediaState.Stories); };
        socialMediaStoriesListUI.OnOpenItemAppsEvent = OpenItem;
        socialMediaStoriesListUI.CloseTab();

        // init Stories on Hashtag
        socialMediaStoriesHashtagListUI.Init();
        socialMediaStoriesHashtagListUI.InitDetailBackButton(() => BackButton());
        socialMediaStoriesHashtagListUI.InitNewStoriesHyperUI(BackAndRefreshHashtagStories);
        socialMediaStoriesHashtagListUI.InitCheckNotificationAction(RefreshHashtagList);
        socialMediaStoriesHashtagListUI.OnBeforeOpenAppsEvent =
            () => { OpenTabHandle(SocialMediaState.StoriesHashtag); };
        socialMediaStoriesHashtagListUI.OnOpenItemAppsEvent = OpenItem;
        socialMediaStoriesHashtagListUI.CloseTab();
        // The filtered list is linked to the main stories list instance.
        socialMediaStoriesHashtagListUI.InitParentSocialMediaStoriesUI(socialMediaStoriesListUI);

        CheckNotification();

        // init hashtags
        socialMediaStoriesHashtagsUI.Init();
        // Opening the hashtag tab also rebuilds its entries, so the list and its badges are
        // current.
        socialMediaStoriesHashtagsUI.OnBeforeOpenAppsEvent = () =>
        {
            OpenTabHandle(SocialMediaState.Hashtags);
            RefreshHashtagList();
        };
        socialMediaStoriesHashtagsUI.OnOpenItemAppsEvent = OpenItem;
        socialMediaStoriesHashtagsUI.CloseTab();
    }

    /// <summary>
    /// Coroutine that waits for the stories list to be rebuilt from the saved keys and the hashtag
    /// list, recounts notifications, then signals completion.
    /// </summary>
    public IEnumerator InitLoadGame(TG_SaveStateData saveStateData, System.Action onComplete)
    {
        yield return socialMediaStoriesListUI.InitStoriesList(saveStateData.StoriesKeyList,
            socialMediaStoriesHashtagsUI.hashtags);

        CheckNotification();

        onComplete?.Invoke();
    }

    /// <summary>
    /// Reopens the tab the player last used, or the friends tab the first time, before the base
    /// open runs.
    /// </summary>
    public override void Open(TG_GameStateManager.State state, System.Action onComplete = null)
    {
        if (lastActiveTab == null)
        {
            socialMediaFriendsListUI.OpenTab();
            lastActiveTab = socialMediaFriendsListUI;
        }
        else
        {
            lastActiveTab.OpenTab();
        }

        base.Open(state, onComplete);
    }


    /// <summary>
    /// In the filtered stories view, back returns to the hashtag tab instead of leaving the app,
    /// when the current tab allows changing; otherwise the base back handling runs.
    /// </summary>
    public override void BackButton()
    {
        if (_tabState == SocialMediaState.StoriesHashtag && lastActiveTab.CanChangeTab())
        {
            socialMediaStoriesHashtagsUI.OpenTab();
            return;
        }

        base.BackButton();
    }

    /// <summary>
    /// Acts only in PHONE_SOCMED with a joystick. The active tab keeps its selected button scrolled
    /// into view and gets its update, and the D-pad switches tabs in the order friends, stories,
    /// hashtags, each switch gated by CanChangeTab. The base update always runs and supplies the
    /// result.
    /// </summary>
    public override bool UpdateFunction(float elapsedTime)
    {
        if (gameStateManager.currentState == TG_GameStateManager.State.PHONE_SOCMED)
        {
            if (_tabState == SocialMediaState.FriendsListTab)
            {
                if (controllerInputManager.CurrentTypeControllerState == TG_ControllerInputManager.ControllerType.JOYSTICK)
                {
                    ScrollerAdjuster(socialMediaFriendsListUI.myScrollRect, socialMediaFriendsListUI.selectedButton);

                    socialMediaFriendsListUI.UpdateFunction(elapsedTime);

                    if (controllerInputManager.playerActions.DRight.WasPressed && lastActiveTab.CanChangeTab())
                    {
                        socialMediaStoriesListUI.OpenTab();
                    }
                }
            }
            else if (_tabState == SocialMediaState.Stories)
            {
                if (controllerInputManager.CurrentTypeControllerState == TG_ControllerInputManager.ControllerType.JOYSTICK)
                {
                    ScrollerAdjuster(socialMediaStoriesListUI.myScrollRect, socialMediaStoriesListUI.selectedButton);

                    socialMediaStoriesListUI.UpdateFunction(elapsedTime);

                    if (controllerInputManager.playerActions.DRight.WasPressed && lastActiveTab.CanChangeTab())
                    {
                        socialMediaStoriesHashtagsUI.OpenTab();
                    }

                    if (controllerInputManager.playerActions.DLeft.WasPressed && lastActiveTab.CanChangeTab())
                    {
                        socialMediaFriendsListUI.OpenTab();
                    }
                }
            }
            else if (_tabState == SocialMediaState.Hashtags)
            {
                if (controllerInputManager.CurrentTypeControllerState == TG_ControllerInputManager.ControllerType.JOYSTICK)
                {
                    ScrollerAdjuster(socialMediaStoriesHashtagsUI.myScrollRect, socialMediaStoriesHashtagsUI.selectedButton);

                    socialMediaStoriesHashtagsUI.UpdateFunction(elapsedTime);

                    if (controllerInputManager.playerActions.DLeft.WasPressed && lastActiveTab.CanChangeTab())
                    {
                        socialMediaStoriesListUI.OpenTab();
                    }
                }
            }
            else if (_tabState == SocialMediaState.StoriesHashtag)
            {
                if (controllerInputManager.CurrentTypeControllerState == TG_ControllerInputManager.ControllerType.JOYSTICK)
                {
                    ScrollerAdjuster(socialMediaStoriesHashtagListUI.myScrollRect, socialMediaStoriesHashtagListUI.selectedButton);

                    socialMediaStoriesHashtagListUI.UpdateFunction(elapsedTime);

                    // From the filtered view both directions lead back to the main stories tab.
                    if (controllerInputManager.playerActions.DRight.WasPressed && lastActiveTab.CanChangeTab())
                    {
                        socialMediaStoriesListUI.OpenTab();
                    }

                    if (controllerInputManager.playerActions.DLeft.WasPressed && lastActiveTab.CanChangeTab())
                    {
                        socialMediaStoriesListUI.OpenTab();
                    }
                }
            }
        }

        return base.UpdateFunction(elapsedTime);
    }

    public List<TG_StoriesSaveData> GetStoriesSaveDatas() => socialMediaStoriesListUI.GetStoriesSaveDatas(null);

    /// <summary>
    /// Looks up the chapter data for the current content key and passes the story's existing save
    /// data, if any, with the new entry.
    /// </summary>
    public void AddStories(TG_SocialMediaStoriesDataSO storiesDataSo)
    {
        var key = TG_Static.currentContentData.key;
        var profileData = TG_Static.profileData.GetSpecificChapterData(key);

        socialMediaStoriesListUI.AddNewStoriesHyperUI(storiesDataSo, socialMediaStoriesHashtagsUI.hashtags,
            profileData.FindStoriesSaveData(storiesDataSo.StoriesKey));
    }

    /// <summary>
    /// Clears the hashtag tab and adds one entry per hashtag, each wired to RefreshHashtagStories,
    /// then recounts the tab's notifications.
    /// </summary>
    private void RefreshHashtagList()
    {
        socialMediaStoriesHashtagsUI.ResetStoriesUI();

        for (int i = 0; i < socialMediaStoriesHashtagsUI.hashtags.Count; i++)
        {
            socialMediaStoriesHashtagsUI.AddNewHashtagUI(socialMediaStoriesHashtagsUI.hashtags[i],
                socialMediaStoriesHashtagsUI.hashtagsNotification, RefreshHashtagStories, false);
        }

        socialMediaStoriesHashtagsUI.CheckNotification();
    }

    /// <summary>
    /// Marks the hashtag as seen by replacing its notification entry with false. It then refills
    /// the filtered list with the current in-game day's stories that carry the hashtag, and opens
    /// that list.
    /// </summary>
    private void RefreshHashtagStories(string hashtag = "#Thriller")
    {
        socialMediaStoriesHashtagsUI.hashtagsNotification.Remove(hashtag);
        socialMediaStoriesHashtagsUI.hashtagsNotification.Add(hashtag, false);

        var key = TG_Static.currentContentData.key;
        var profileData = TG_Static.profileData.GetSpecificChapterData(key);

        socialMediaStoriesHashtagListUI.ResetStoriesUI();

        for (int i = 0; i < TG_Static.allStoriesKeyList.Count; i++)
        {
            var storiesKey = TG_Static.allStoriesKeyList[i];

            var socialMediaStoriesDataSo = TG_Static.allStoriesDatas[storiesKey];
            // Stories without hashtags, or posted on another in-game day, are skipped.
            if (socialMediaStoriesDataSo.Hashtags != null && TG_Static.CurrentDay.ingameDayKey == socialMediaStoriesDataSo.Post_IngameDayKey)
            {
                for (int j = 0; j < socialMediaStoriesDataSo.Hashtags.Count; j++)
                {
                    // Quick save progress takes precedence; the chapter's own save data is used
                    // only when the quick save has none for this story.
                    TG_StoriesSaveData loadProgress = profileData.QuickSaveData?.FindStoriesSaveData(socialMediaStoriesDataSo.StoriesKey);
                    
                    if (loadProgress == null)
                    {
                        loadProgress = profileData.FindStoriesSaveData(socialMediaStoriesDataSo.StoriesKey);
                    }

                    // Matching ignores case, so a story tagged "#thriller" is listed under
                    // "#Thriller".
                    if (socialMediaStoriesDataSo.Hashtags[j].Equals(hashtag, System.StringComparison.OrdinalIgnoreCase))
                    {
                        socialMediaStoriesHashtagListUI.AddNewStoriesUI(socialMediaStoriesDataSo,
                            socialMediaStoriesHashtagsUI.hashtags, loadProgress, hashtag, true);
                    }
                }
            }
        }

        // Opening fires the filtered list's before-open event, which makes it the active tab.
        socialMediaStoriesHashtagListUI.OpenTab();

        socialMediaStoriesHashtagsUI.CheckNotification();
    }

    /// <summary>
    /// Called from a hashtag link inside a story: it leaves the current view through BackButton,
    /// then shows the stories for that hashtag.
    /// </summary>
    public void BackAndRefreshHashtagStories(string hashtag)
    {
        BackButton();
        RefreshHashtagStories(hashtag);
    }

    public void RefreshDataAndUI()
    {
    }

    /// <summary>
    /// Forwards to the active tab and does nothing when no tab has been opened yet.
    /// </summary>
    public void ButtonInput(bool isUp = false)
    {
        lastActiveTab?.ButtonInput(isUp);
    }

    /// <summary>
    /// Each tab recounts before its counter is read, because CheckNotification is what sets
    /// NewNotificationCounter. With 2 friend, 1 story and 0 hashtag notifications, the total is 3
    /// and the app badge is on.
    /// </summary>
    public override bool CheckNotification()
    {
        var anyFriendListNotif = socialMediaFriendsListUI.CheckNotification();
        var anyStoriesNotif = socialMediaStoriesListUI.CheckNotification();
        var anyHashtagsNotif = socialMediaStoriesHashtagsUI.CheckNotification();

        var anyNotif = anyStoriesNotif || anyFriendListNotif || anyHashtagsNotif;

        var friendListNotif = socialMediaFriendsListUI.NewNotificationCounter;
        var storiesNotif = socialMediaStoriesListUI.NewNotificationCounter;
        var hashtagsNotif = socialMediaStoriesHashtagsUI.NewNotificationCounter;

        newNotificationCounter = friendListNotif + storiesNotif + hashtagsNotif;
        SetNotification(anyNotif);
        SetNotificationFriend(anyFriendListNotif, friendListNotif);
        SetNotificationPost(anyStoriesNotif, storiesNotif);
        SetNotificationTag(anyHashtagsNotif, hashtagsNotif);

        return anyNotif;
    }

    /// <summary>
    /// The previous tab is closed only when the state actually changes, so reopening the current
    /// tab does not close it.
    /// </summary>
    private void OpenTabHandle(SocialMediaState tabstate)
    {
        if (lastActiveTab != null && _tabState != tabstate)
        {
            lastActiveTab.CloseTab();
        }

        _tabState = tabstate;
        if (tabstate == SocialMediaState.FriendsListTab)
        {
            lastActiveTab = socialMediaFriendsListUI;
        }
        else if (tabstate == SocialMediaState.Stories)
        {
            lastActiveTab = socialMediaStoriesListUI;
        }
        else if (tabstate == SocialMediaState.Hashtags)
        {
            lastActiveTab = socialMediaStoriesHashtagsUI;
        }
        else if (tabstate == SocialMediaState.StoriesHashtag)
        {
            lastActiveTab = socialMediaStoriesHashtagListUI;
        }
    }

    /// <summary>
    /// Restores the selection in the tab last used; lastActiveTab must already be set, which Open
    /// ensures.
    /// </summary>
    public override void SwitchToPhone()
    {
        base.SwitchToPhone();

        lastActiveTab.SelectLastSelected();
    }
}
