/*
 * Shows the achievement grid in pages, with a detail panel for the hovered icon and an overall
 * progress bar. Init does its setup once under a flag: it sizes a page as the grid's column count
 * times four rows, spawns icons up to that count and wires the page and back buttons. Every call
 * to Init then returns to page one, fills the icons, sets explicit controller navigation and fades
 * the black cover out. ChangePage wraps between pages and refills the same icon slots through
 * SetUIContent. Each icon's hover action feeds SetSelectedData, which masks the text of locked
 * entries.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using I2.Loc;
using UnityEngine.EventSystems;
using TMPro;

public class TG_AchievementMenuManager : MonoBehaviour
{
    /// <summary>
    /// Reusable page slots that may start with entries from the inspector; Init tops the list up to
    /// PAGE_SIZE, and slot i shows achievement i + page_number * PAGE_SIZE.
    /// </summary>
    [SerializeField] private List<TG_AchievementIconUI> achievementIconUIs = new List<TG_AchievementIconUI>();

    [SerializeField] private GameObject achievementIconContainer;
    [SerializeField] private TG_AchievementIconUI achievementIconPrefab;

    /// <summary>
    /// Shown for hidden locked entries, and also used as a marker: SetSelectedData masks the unlock
    /// hint whenever the selected icon shows this sprite.
    /// </summary>
    [SerializeField] private Sprite hiddenAchievementSprite;

    [Header("Achievement UI")]
    [SerializeField] private Text achievementText;
    [SerializeField] private Text achievementProgressText;
    [SerializeField] private Slider achievementProgressSlider;
    [SerializeField] private Text achievementProgressNumberText;

    [SerializeField] private Image achievementImage;

    [SerializeField] private TextMeshProUGUI achievementNameText;
    [SerializeField] private TextMeshProUGUI achievementDescriptionText;
    [SerializeField] private TextMeshProUGUI achievementHowToUnlockText;

    [SerializeField] private Button leftButton;
    [SerializeField] private Button rightButton;
    [SerializeField] private Text pageText;
    [SerializeField] private GridLayoutGroup gridLayoutGroup;

    public GameObject achievementCanvasPanel;
    public Button backButton;
    public Image blackCoverPanel;

    /// <summary>
    /// Re-read from TG_AchievementManager on every Init call.
    /// </summary>
    private TG_AchievementData[] achievementDatas;

    private const string ACHIEVEMENTS_PATH = "achievements/";
    private const string ACHIEVEMENTS_HIDDEN = "????";

    /// <summary>
    /// Keeps the listeners and spawned icons from being added a second time when the menu is opened
    /// again.
    /// </summary>
    private bool initialized;

    /// <summary>
    /// Named like a constant but read from the grid's constraint count at the first Init.
    /// </summary>
    private int GRIDHORIZONTALLENGTH;
    private const int GRIDVERTICALLENGTH = 4;
    private int PAGE_SIZE;

    private int page_number = 0;
    private int maxPage;

    private string PAGE_LOC;

    /// <summary>
    /// Held so that a new selection request can stop a pending one first.
    /// </summary>
    private Coroutine SelectButtonCoroutine = null;

    public void Init()
    {
        achievementDatas = TG_AchievementManager.achievementDataList;

        int totalIconMenu = achievementIconUIs.Count;
        int totalAchievement = achievementDatas.Length;

        // Clears the detail panel so that details from the last visit do not show on opening.
        ResetAchievementInformationUI();

        if (!initialized)
        {
            GRIDHORIZONTALLENGTH = gridLayoutGroup.constraintCount;
            // Example: a grid constrained to 5 columns gives 5 * 4 = 20 icons per page.
            PAGE_SIZE = GRIDHORIZONTALLENGTH * GRIDVERTICALLENGTH;

            backButton.onClick.AddListener(BackToExtrasMenu);
            // Only the missing slots are spawned, so icons placed in the inspector are reused.
            if (totalIconMenu < PAGE_SIZE)
            {
                for (int i = totalIconMenu; i < PAGE_SIZE; i++)
                {
                    TG_AchievementIconUI iconUI = Instantiate(achievementIconPrefab, achievementIconContainer.transform);
                    achievementIconUIs.Add(iconUI);
                }
            }

            leftButton.onClick.AddListener(() => ChangePage(false));
            rightButton.onClick.AddListener(() => ChangePage(true));

            // Integer division plus one, e.g. 30 achievements with 20 per page gives 30 / 20 + 1 =
            // 2 pages.
            maxPage = totalAchievement / PAGE_SIZE + 1;

            initialized = true;
        }

        // Every opening starts on the first page.
        page_number = 0;

        // Cached so that SetUIContent and ChangePage can rebuild the page label without looking it
        // up again.
        PAGE_LOC = TG_Static.localizer.DirectLocalization("generalUI/page");
        pageText.text = PAGE_LOC + " " + (page_number + 1).ToString() + "/" + maxPage.ToString();

        // Needs at least PAGE_SIZE icons, which the setup block above ensures on the first call.
        SetControllerNavigation();
        for (int i = 0; i < PAGE_SIZE; i++)
        {
            TG_AchievementIconUI achievementIconUI = achievementIconUIs[i];
            TG_AchievementData achievementData = achievementDatas[i];
            achievementIconUI.achievementData = achievementData;
            achievementIconUI.unclocked = TG_Static.profileData.GetAchievementStatusCompleted(achievementData.achievementId);

            // Unlocked entries show their achieved sprite; locked hidden entries show the hidden
            // sprite; locked visible entries show their unachieved sprite, or the hidden sprite if
            // none is assigned.
            Sprite achievementSprite = hiddenAchievementSprite;
            if (achievementIconUI.unclocked)
            {
                achievementSprite = achievementData.achievementAchievedSprite;
            }
            else
            {
                if (achievementData.hiddenAchievement)
                {
                    achievementSprite = hiddenAchievementSprite;
                }
                else
                {
                    achievementSprite = achievementData.achievementUnachievedSprite ? achievementData.achievementUnachievedSprite : hiddenAchievementSprite;
                }
            }

            achievementIconUI.achievementImage.sprite = achievementSprite;
            // The lambda captures the loop-local icon, so each icon reports itself when hovered.
            achievementIconUI.hoverAction = () =>
            {
                SetSelectedData(achievementIconUI);
            };
            achievementIconUI.hoverCursor.gameObject.SetActive(false);

            achievementIconUI.gameObject.SetActive(true);
        }

        achievementProgressSlider.value = TG_Static.profileData.CalculateGameProgression() / totalAchievement;
        achievementProgressNumberText.text = TG_Static.profileData.CalculateGameProgression().ToString() + "/" + totalAchievement.ToString();

        // Fades the cover out over 0.5 s; the state only becomes ACHIEVEMENT once the fade ends,
        // and the cover is then deactivated so it no longer sits over the menu.
        blackCoverPanel.DOFade(0.0f, 0.5f).SetEase(Ease.Linear).OnComplete(() =>
        {
            blackCoverPanel.gameObject.SetActive(false);
            TG_GenericSingelton<TG_GameStateManager>.Instance.currentState = TG_GameStateManager.State.ACHIEVEMENT;
        });
    }

    public void BackToExtrasMenu()
    {
        // Clears the selection so that no achievement icon stays selected while the menu is left.
        EventSystem.current.SetSelectedGameObject(null);
        // change the ui to the Extras UI
        TG_GenericSingelton<TG_GameStateManager>.Instance.currentState = TG_GameStateManager.State.TWEENING;
        TG_GenericSingelton<TG_MainMenuManager>.Instance.BackToMainMenuToExtrasMenu();
        // The cover is reactivated at zero alpha and faded to opaque over 0.5 s; Init fades it out
        // again on the next opening.
        blackCoverPanel.gameObject.SetActive(true);
        blackCoverPanel.color = new Color(0,0,0,0);
        blackCoverPanel.DOFade(1f, 0.5f).SetEase(Ease.Linear);
    }

    /// <summary>
    /// Locked entries show the mask text in place of their name and description. The unlock hint is
    /// localized from its key under the achievements path.
    /// </summary>
    public void SetSelectedData(TG_AchievementIconUI achievementIConUI)
    {
        TG_AchievementData achievementData = achievementIConUI.achievementData;
        if (achievementIConUI.unclocked)
        {
            achievementNameText.text = TG_Static.localizer.DirectLocalization(ACHIEVEMENTS_PATH + achievementData.achievementName);
            achievementDescriptionText.text = TG_Static.localizer.DirectLocalization(ACHIEVEMENTS_PATH + achievementData.achievementDescription);
        }
        else
        {
            achievementNameText.text = ACHIEVEMENTS_HIDDEN;
            achievementDescriptionText.text = ACHIEVEMENTS_HIDDEN;
        }

        achievementHowToUnlockText.text = TG_Static.localizer.DirectLocalization(ACHIEVEMENTS_PATH + achievementData.achievementDescriptionHowToUnlock);

        achievementImage.sprite = achievementIConUI.achievementImage.sprite;
        // Because the sprite is copied from the icon, this masks the hint for hidden locked
        // entries and, after Init, for locked entries that have no unachieved sprite.
        if (achievementImage.sprite == hiddenAchievementSprite)
        {
            achievementHowToUnlockText.text = ACHIEVEMENTS_HIDDEN;
        }
    }

    public void ResetAchievementInformationUI()
    {
        achievementNameText.text = "";
        achievementDescriptionText.text = "";
        achievementHowToUnlockText.text = "";
        achievementImage.sprite = hiddenAchievementSprite;
    }

    /// <summary>
    /// Stops any pending request first, so that only one selection is ever scheduled.
    /// </summary>
    public void SelectFirstButton()
    {
        if (SelectButtonCoroutine != null)
        {
            StopCoroutine(SelectButtonCoroutine);
            SelectButtonCoroutine = null;
        }
        SelectButtonCoroutine = StartCoroutine(DoSelectFirstButton());
    }

    private IEnumerator DoSelectFirstButton()
    {
        EventSystem.current.SetSelectedGameObject(null);
        // Selection is cleared, then set again only at the end of the frame.
        yield return new WaitForEndOfFrame();
        achievementIconUIs[0].SelectButton();
    }

    public void ChangeAchievementTextForPS4()
    {
        achievementText.GetComponent<Localize>().Term = "generalUI/achievements";
        achievementProgressText.GetComponent<Localize>().Term = "generalUI/achievementProgress";
    }

    /// <summary>
    /// Builds wrapping explicit navigation over the page slots. For example, with 5 columns and 20
    /// slots: left from 0 goes to 19 and right from 19 goes to 0. Up from slot 2 goes to 20 - (5 -
    /// 2) = 17, which is the same column in the bottom row. Down from 17 wraps to 17 % 5 = 2.
    /// </summary>
    private void SetControllerNavigation()
    {
        for (int i = 0; i < PAGE_SIZE; i++)
        {
            TG_AchievementIconUI iconButton = achievementIconUIs[i];

            Navigation navigation = new Navigation();
            navigation.mode = Navigation.Mode.Explicit;

            navigation.selectOnLeft = (i - 1 >= 0) ? achievementIconUIs[i - 1].button : achievementIconUIs[PAGE_SIZE - 1].button;
            navigation.selectOnRight = (i + 1 < PAGE_SIZE) ? achievementIconUIs[i + 1].button : achievementIconUIs[0].button;
            navigation.selectOnDown = (i + GRIDHORIZONTALLENGTH < PAGE_SIZE) ? achievementIconUIs[i + GRIDHORIZONTALLENGTH].button : achievementIconUIs[i % GRIDHORIZONTALLENGTH].button;
            navigation.selectOnUp = (i - GRIDHORIZONTALLENGTH >= 0) ? achievementIconUIs[i - GRIDHORIZONTALLENGTH].button : achievementIconUIs[PAGE_SIZE - (GRIDHORIZONTALLENGTH - (i % GRIDHORIZONTALLENGTH))].button;
            iconButton.button.navigation = navigation;
        }
    }

    private void SetUIContent()
    {
        int totalAchievement = achievementDatas.Length;

        for (int i = 0; i < PAGE_SIZE; i++)
        {
            // Example: with 20 per page, slot 3 on page 1 shows achievement 23.
            int achievementIndex = i + (page_number * PAGE_SIZE);

            TG_AchievementIconUI achievementIconUI = achievementIconUIs[i];

            // Slots past the end of the list are hidden, e.g. with 30 achievements, slots 10 to 19
            // on page 1.
            if (achievementIndex >= totalAchievement)
            {
                achievementIconUI.gameObject.SetActive(false);
            }
            else
            {
                TG_AchievementData achievementData = achievementDatas[achievementIndex];
                achievementIconUI.achievementData = achievementData;
                achievementIconUI.unclocked = TG_Static.profileData.GetAchievementStatusCompleted(achievementData.achievementId);

                // Uses the same unlocked, hidden and unachieved order as Init, but a locked
                // visible entry takes its unachieved sprite as is.
                achievementIconUI.achievementImage.sprite = achievementIconUI.unclocked ? achievementData.achievementAchievedSprite : (achievementData.hiddenAchievement ? hiddenAchievementSprite : achievementData.achievementUnachievedSprite);
                achievementIconUI.hoverAction = () =>
                {
                    SetSelectedData(achievementIconUI);
                };
                achievementIconUI.hoverCursor.gameObject.SetActive(false);

                achievementIconUI.gameObject.SetActive(true);
            }
        }

        pageText.text = PAGE_LOC + " " + (page_number + 1).ToString() + "/" + maxPage.ToString();
    }

    /// <summary>
    /// Wraps at both ends, e.g. with 2 pages, going forward from page 1 returns to 0 and going back
    /// from page 0 goes to 1.
    /// </summary>
    public void ChangePage(bool plus)
    {
        if (plus)
        {
            if ((page_number + 1) < maxPage)
            {
                page_number++;
            }
            else
            {
                page_number = 0;
            }
        }
        else
        {
            if ((page_number - 1) >= 0)
            {
                page_number--;
            }
            else
            {
                page_number = maxPage - 1;
            }
        }

        SetUIContent();
        pageText.text = PAGE_LOC + " " + (page_number + 1).ToString() + "/" + maxPage.ToString();
        // The first icon is only selected again for joystick input, since SelectButton needs a
        // focused element there.
        if (TG_GenericSingelton<TG_ControllerInputManager>.Instance.CurrentTypeControllerState == TG_ControllerInputManager.ControllerType.JOYSTICK)
        {
            SelectFirstButton();
        }
    }
}
