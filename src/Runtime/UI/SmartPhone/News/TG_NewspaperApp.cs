/*
 * Shows one newspaper page per in-game day, with left and right arrows, a row of page-bar buttons
 * and controller scrolling. Init builds one page bar per daily data entry, up to the last day the
 * player may read, and stores that index in maxDay. Open then fills the page for maxDay through
 * SetNewsOnApp. Every navigation path (arrows and page bars) goes through SetNewsOnApp, which
 * keeps displayday, the page-bar highlight and the arrow visibility in step. When the expo build
 * manager exists, Init stops after showing the subscribe prompt and builds no bars, so
 * SetNewsOnApp does nothing.
 */
using DG.Tweening;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class TG_NewspaperApp : TG_SmartPhoneApps
{
    [Header("UI")]
    [SerializeField]
    private RectTransform newsContentContainer;
    [SerializeField]
    private GameObject newsContentPrefab;
    public TG_NewsDetailContentUI newsDetailContentUI;

    public Button leftButton;
    public Button rightButton;

    public Text dateText;
    public GameObject pleaseSubscribeObject;
    public ScrollRect scrollViewNews;

    /// <summary>
    /// displayday is the index of the page shown and maxDay is the last index that may be shown;
    /// both are indices into pageBarImageList.
    /// </summary>
    private int displayday;
    private int maxDay;

    private const string NEWS_DETAIL_CONST = "Detail";
    private const string TITLE_CONST = "newspaperApp/title";
    private const string CONTENT_CONST = "newspaperApp/content";

    [Header("Page Bar UI")]
    [SerializeField]
    Transform pageBarContinerTransform;
    [SerializeField]
    TG_NewspaperAppsPageBarUI pageBarPrefab;

    [SerializeField]
    Color currentPageColor = new Color32(241, 117, 34, 255);
    [SerializeField]
    private Color defaultPageColor = new Color32(0, 0, 0, 255);

    bool initPageBar;
    int pageBarCount;
    /// <summary>
    /// A value of -1 means no page bar is highlighted yet.
    /// </summary>
    int lastSelectIndex = -1;

    /// <summary>
    /// Holds one bar per created day, in scriptableDailyDatas order, so a list index equals a day
    /// index.
    /// </summary>
    List<TG_NewspaperAppsPageBarUI> pageBarImageList = new List<TG_NewspaperAppsPageBarUI>();

    public override void Init()
    {
        base.Init();

        controllerInputManager = TG_GenericSingelton<TG_ControllerInputManager>.Instance;
        gameStateManager = TG_GenericSingelton<TG_GameStateManager>.Instance;
        TG_ScriptableDailyData[] scriptableDailyDatas = TG_Static.currentContentData.scriptableDailyDatas;

        var expoBuildManager = TG_GenericSingelton<TG_ExpoBuildManager>.Instance;
        // With the expo build manager present, only the subscribe prompt shows. Returning here
        // leaves initPageBar false, so later SetNewsOnApp calls do nothing.
        if (expoBuildManager != null)
        {
            pleaseSubscribeObject.SetActive(true);
            return;
        }
        else
        {
            pleaseSubscribeObject.SetActive(false);
        }

        leftButton.onClick.AddListener(() => { LeftButtonClick(); });
        rightButton.onClick.AddListener(() => { RightButtonClick(); });

        if (TG_Static.currentScene == "EndlessModeScene")
        {
            string contentGameplayDataKey = TG_Static.currentContentData.key;
            TG_SpecificChapterProfileData specificChapterData = TG_Static.profileData.GetSpecificChapterData(contentGameplayDataKey);

            // A MaxDayReached of 1 or less yields only the first day's page.
            if (specificChapterData.MaxDayReached - 1 <= 0)
            {
                CreateNewsPaperAppsPageBarUI(scriptableDailyDatas[0], 0);

                displayday = maxDay = 0;
            }
            else
            {
                int index = 0;
                // Bars are created up to and including the day whose key is MaxDayReached - 1; for
                // example, a MaxDayReached of 4 stops at the entry keyed 3. If no key matches,
                // every day gets a bar and index stays 0.
                for (int i = 0; i < scriptableDailyDatas.Length; i++)
                {
                    CreateNewsPaperAppsPageBarUI(scriptableDailyDatas[i], i);
                    if (scriptableDailyDatas[i].ingameDayKey == specificChapterData.MaxDayReached - 1)
                    {
                        index = i;
                        break;
                    }
                }

                displayday = maxDay = index;
            }

        }
        else
        {
            int index = 0;
            // Same scan as above, but it ends at the current in-game day.
            for (int i = 0; i < scriptableDailyDatas.Length; i++)
            {
                CreateNewsPaperAppsPageBarUI(scriptableDailyDatas[i], i);
                if (scriptableDailyDatas[i].ingameDayKey == TG_Static.CurrentDay.ingameDayKey)
                {
                    index = i;
                    break;
                }
            }

            displayday = maxDay = index;
        }

        pageBarCount = pageBarImageList.Count;
        // initPageBar is still false here, so this call returns at once; the page is filled later,
        // when Open passes maxDay.
        SetNewsOnApp();

        initPageBar = true;
    }

    public override bool UpdateFunction(float elapsedTime)
    {
        // Up takes priority over Down. The axis value is scaled by frame time, so the scroll speed
        // does not depend on frame rate.
        if (controllerInputManager.playerActions.Up.IsPressed)
        {
            ScrollNews(controllerInputManager.playerActions.Up.Value * Time.deltaTime);
        }
        else if (controllerInputManager.playerActions.Down.IsPressed)
        {
            ScrollNews(-controllerInputManager.playerActions.Down.Value * Time.deltaTime);
        }

        return base.UpdateFunction(elapsedTime);
    }

    public void ScrollNews(float value)
    {
        // Adds directly to the scrollbar's normalized value, which Unity clamps to the 0 to 1
        // range.
        scrollViewNews.verticalScrollbar.value += value;
    }

    public override void Open(TG_GameStateManager.State state, System.Action onComplete = null)
    {
        // Each opening jumps back to the latest readable day rather than to the last page viewed.
        SetNewsOnApp(maxDay);
        base.Open(state, onComplete);
    }

    public void SetNewsOnApp(int index = -1)
    {
        if (!initPageBar)
        {
            return;
        }

        // Out-of-range requests, including arrow clicks past either end, are ignored and leave
        // displayday unchanged.
        if (index < 0 || index > maxDay)
        {
            return;
        }

        displayday = index;

        TG_ScriptableDailyData data = pageBarImageList[index].scriptableDailyData;
        dateText.text = TG_Static.GetLongDateWithoutDay(data.InGameDateTime);
        string content = TG_Static.localizer.DirectLocalization(data.contentNewsPaperAppsTerms);
        string title = TG_Static.localizer.DirectLocalization(data.titleNewsPaperAppsTerms);
        // An empty localization falls back to the generic entry whose term is the constant with 1
        // appended.
        if (content == "")
        {
            content = TG_Static.localizer.DirectLocalization(CONTENT_CONST + 1.ToString());
        }
        if (title == "")
        {
            title = TG_Static.localizer.DirectLocalization(TITLE_CONST + 1.ToString());
        }

        newsDetailContentUI.newsTitleText.text = title;
        newsDetailContentUI.newsContentText.text = "\n" + content;

        SetCurrentPageBar(index);
        RefreshLeftRightButtons();

        // Tweens the scroll view back to the top over 0.3 seconds for each new page.
        scrollViewNews.DOVerticalNormalizedPos(1, 0.3f);
    }

    public void RightButtonClick()
    {
        SetNewsOnApp(displayday + 1);
    }

    public void LeftButtonClick()
    {
        SetNewsOnApp(displayday - 1);
    }

    private void RefreshLeftRightButtons()
    {
        // With one bar or none there is nowhere to go, so both arrows hide. Otherwise the arrow
        // that would lead past the first or the last readable page is hidden.
        if (pageBarCount <= 1)
        {
            leftButton.gameObject.SetActive(false);
            rightButton.gameObject.SetActive(false);

            return;
        }
        if (displayday == 0)
        {
            leftButton.gameObject.SetActive(false);
            rightButton.gameObject.SetActive(true);

            return;
        }
        if (displayday == maxDay)
        {
            leftButton.gameObject.SetActive(true);
            rightButton.gameObject.SetActive(false);

            return;
        }

        leftButton.gameObject.SetActive(true);
        rightButton.gameObject.SetActive(true);
    }

    private void DeleteNewsContent()
    {
        // Only children carrying TG_NewsItemUI are removed. Destroy takes effect after the current
        // update, so destroying children while iterating the transform is allowed.
        foreach (Transform child in newsContentContainer.transform)
        {
            if (child.GetComponent<TG_NewsItemUI>() == null)
            {
                continue;
            }
            Destroy(child.gameObject);
        }
    }

    public void OpenNewsDetail()
    {
        ChangeGameState(GameState.SMART_PHONE_NEWS_DETAIL);
        OpenItem(newsDetailContentUI.gameObject, TG_GenericSingelton<TG_GameStateManager>.Instance.currentState, null);
        // Clearing the selection stops the previously focused button from keeping controller focus
        // behind the detail view.
        UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(null);
    }

    public void SetNewsDetail(string term)
    {
        // The term for the detail body is the title term with "Detail" appended.
        string content = term + NEWS_DETAIL_CONST;
        newsDetailContentUI.newsTitleText.text = TG_Static.localizer.DirectLocalization(term);
        newsDetailContentUI.newsContentText.text = TG_Static.localizer.DirectLocalization(content);
    }

    private void SetCurrentPageBar(int page)
    {
        // Pages outside the built bars are ignored. Otherwise the previous bar is reset to the
        // default colour before the new one is tinted.
        if (page >= 0 && page < pageBarCount)
        {
            if (lastSelectIndex >= 0 && lastSelectIndex < pageBarCount)
            {
                pageBarImageList[lastSelectIndex].SetImageColor(defaultPageColor);
            }
            pageBarImageList[page].SetImageColor(currentPageColor);

            lastSelectIndex = page;
        }
    }

    public void CreateNewsPaperAppsPageBarUI(TG_ScriptableDailyData scriptableDailyData, int index)
    {
        TG_NewspaperAppsPageBarUI newspaperAppsPageBarUI = Instantiate(pageBarPrefab, pageBarContinerTransform);
        newspaperAppsPageBarUI.scriptableDailyData = scriptableDailyData;
        newspaperAppsPageBarUI.SetImageColor(defaultPageColor);
        // index is captured separately for each bar, so each bar opens its own day through the
        // same guarded path as the arrows.
        newspaperAppsPageBarUI.AddButtonOnClick(() =>
        {
            SetNewsOnApp(index);
            displayday = index;
        }, true);
        pageBarImageList.Add(newspaperAppsPageBarUI);
    }

    public override bool CheckNotification()
    {
        // Every notification kind is cleared and false is returned, so this app never raises a
        // notification.
        SetNotification(false);
        SetNotificationPost(false, -1);
        SetNotificationTag(false, -1);
        SetNotificationFriend(false, -1);
        SetNotificationRecipe(false, -1);
        SetNotificationMusic(false, -1);

        return false;
    }
}
