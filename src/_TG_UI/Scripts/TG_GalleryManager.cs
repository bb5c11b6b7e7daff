/*
 * Drives a paged image gallery menu. Initialize builds six reusable slot objects from one of two
 * static gallery lists. UpdateItems refills those slots when the page changes. The CurrentIdx
 * property moves selection across the whole list, switching pages as needed and mirroring the
 * chosen slot into a large preview and a full-screen view. While the full-screen view is open,
 * OnGUI runs ListenInput, which hides the overlay buttons after a period with no input. Call
 * InitStart before Initialize, because InitStart caches the controller manager that ListenInput
 * reads.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using InControl;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;

public class TG_GalleryManager : MonoBehaviour
{
    // PUBLIC
    public GameObject galleryCanvasPanel;
    public Button backMainMenuButton;
    public Image blackCoverPanel;
    public Text pageNumberText;
    public Button leftButton;
    public Button rightButton;


    [Header("Large Image Attribute")]
    [SerializeField] private Transform galleryContentContainer;
	[SerializeField] private GameObject prefabGalleryItem;
    public Image largeImage;
    public Button largeImageButton;
    public List<TG_GalleryDisplay> galleryContentList = new List<TG_GalleryDisplay>();

    [Header("Biggest Image Attribute")]
    public GameObject biggestImageCanvasPanel;
    public CanvasGroup biggestButtonUICanvasGroup;
    public Image biggestImage;
    public Text biggestGalleryDescriptionText;
    public Text biggestGalleryPageText;
    public Button biggestImageLeftButton;
    public Button biggestImageRightButton;
    public Button closeBiggestImageButton;

    public GameObject infoControllerPanel;

    //PRIVATE
    private bool initComplete = false;
    /// <summary>
    /// Zero-based page shown in the slot grid; it is kept in the range 0 to maxpage-1 by wrapping.
    /// </summary>
    private int page = 0;
    private int maxpage;
    /// <summary>
    /// Absolute index into galleryDataList, not a slot index; -1 means nothing is selected yet.
    /// </summary>
    private int currentIdx = 0;
    /// <summary>
    /// Number of visible slots on the current page; SetNavigation only links this many buttons.
    /// </summary>
    private int activeButtons;
    public bool hideUI = true;
    /// <summary>
    /// Seconds left before the full-screen overlay buttons fade out; it is reset to
    /// DEFAULT_HIDE_TIME on any input.
    /// </summary>
    public float counter = DEFAULT_HIDE_TIME;
    private int galleryCount = 0;

    /// <summary>
    /// Size of the slot pool: only six display objects ever exist, and every page reuses them.
    /// </summary>
    const int DISPLAY_PER_PAGE = 6;
    private const float DEFAULT_HIDE_TIME = 6f;

    /// <summary>
    /// Entry shown in place of any item the profile has not unlocked, with its viewed flag forced
    /// to true.
    /// </summary>
    [SerializeField] private TG_ScriptableGalleryData galleryLockData = null;
    private List<TG_ScriptableGalleryData> galleryDataList;

    public int CurrentIdx
    {
        get
        {
            return currentIdx;
        }

        // Wraps out-of-range values: with 14 items, -1 becomes 13 and 14 becomes 0. CheckPage then
        // moves to the matching page before the slot is looked up. Index 13 lands on page 2, slot
        // 13 % 6 = 1.
        set
        {
            currentIdx = value;
            if (currentIdx < 0)
            {
                currentIdx = galleryCount - 1;
            }
            else if (currentIdx >= galleryCount)
            {
                currentIdx = 0;
            }
                
            CheckPage();
            int idx = ConvertCurrentIndexDataToButtonIndex(currentIdx);
            SetLargeImage(galleryContentList[idx]);
            // The full-screen image is refreshed only while its panel is open, so arrow presses
            // there update both views together.
            if (biggestImageCanvasPanel.activeSelf)
            {
                SetBiggestImage(galleryContentList[idx]);
            }
        }
    }

    /// <summary>
    /// Maps an absolute data index to its slot in the six-item pool, for example 13 to 1. This
    /// holds only while the item's page is the one shown.
    /// </summary>
    public int ConvertCurrentIndexDataToButtonIndex(int index)
    {
        return index % DISPLAY_PER_PAGE;
    }

    /// <summary>
    /// Resets selection and page, and raises the black cover that Initialize later fades out. It
    /// subscribes to controller changes so the controller hint panel follows the active device.
    /// </summary>
    public void InitStart()
    {
        page = 0;
        currentIdx = -1;
        initComplete = false;

        if (blackCoverPanel != null)
        {
            blackCoverPanel.gameObject.SetActive(true);
        }

        TG_GenericSingelton<TG_ControllerInputManager>.Instance.InputChangedFunction += (device) =>
        {
            SetInfoControllerPanel();
        };
        SetInfoControllerPanel();

        if (controllerInputManager == null)
        {
            controllerInputManager = TG_GenericSingelton<TG_ControllerInputManager>.Instance;
        }
    }

    /// <summary>
    /// Shows the controller hint panel only while the active input type is a joystick.
    /// </summary>
    public void SetInfoControllerPanel()
    {
        if (TG_GenericSingelton<TG_ControllerInputManager>.Instance.CurrentTypeControllerState == TG_ControllerInputManager.ControllerType.JOYSTICK)
        {
            infoControllerPanel.gameObject.SetActive(true);
        }
        else
        {
            infoControllerPanel.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// An index of 0 loads the main gallery, and any other value loads the extra gallery. Page
    /// count is rounded up, so 14 items at six per page gives 3 pages.
    /// </summary>
    public void Initialize(int index = 0)
    {
        if(index == 0)
        {
            galleryDataList = TG_Static.allGalleryList.Values.ToList<TG_ScriptableGalleryData>();
        }
        else
        {
            galleryDataList = TG_Static.allExGalleryList.Values.ToList<TG_ScriptableGalleryData>();
        }

        galleryCount = galleryDataList.Count;

        maxpage = Mathf.CeilToInt(galleryCount / (float)DISPLAY_PER_PAGE);

        // The state stays TWEENING until the cover fade completes, and only then switches to
        // GALLERY.
        TG_GenericSingelton<TG_GameStateManager>.Instance.currentState = TG_GameStateManager.State.TWEENING;
        largeImage.gameObject.SetActive(false);
        biggestImageCanvasPanel.gameObject.SetActive(false);

        // Old slots are cleared before DisplayItems creates six new ones, so galleryContentList
        // always holds exactly the current pool.
        DeleteGalleryContent();
        DisplayItems(false);

        page = 0;

        // Button listeners are added only while initComplete is false, so repeated Initialize
        // calls after the first do not stack handlers.
        if (!initComplete)
        {
            backMainMenuButton.onClick.AddListener(() =>
            {
				BackToMainMenu();
                TG_SaveLoadManager.SaveProfileData();
            });

            largeImageButton.onClick.AddListener(() =>
            {
                ShowBiggestImage();
                // Uses the slot of the currently selected item, so the large preview button opens
                // whatever CurrentIdx points at.
                SetBiggestImage(galleryContentList[ConvertCurrentIndexDataToButtonIndex(currentIdx)]);
            });

            closeBiggestImageButton.onClick.AddListener(() =>
            {
                HideBiggestImage();
            });

            biggestImageRightButton.onClick.AddListener(() =>
            {
                // These go through the CurrentIdx setter, so stepping past either end wraps around
                // the whole gallery and changes page when needed.
                ++CurrentIdx;
            });

            biggestImageLeftButton.onClick.AddListener(() =>
            {
                --CurrentIdx;
            });

            leftButton.onClick.AddListener(() =>
            {
                ChangePage(false);
            });

            rightButton.onClick.AddListener(() =>
            {
                ChangePage(true);
            });

            initComplete = true;
        }


		// Navigation and first-button selection wait until the fade finishes, so controller focus
		// is not set while the cover is still animating.
		blackCoverPanel.DOFade(0, 0.5f).SetEase(Ease.Linear).OnComplete(() =>
		{
			blackCoverPanel.gameObject.SetActive(false);
            SetNavigation();
            TG_GenericSingelton<TG_GameStateManager>.Instance.currentState = TG_GameStateManager.State.GALLERY;
        });

		// Both localized strings are read here. SetBiggestImage and the page label depend on them
		// being filled.
		ARTBY_LOC = TG_Static.localizer.DirectLocalization("generalUI/artByGallery");
		PAGE_LOC = TG_Static.localizer.DirectLocalization("generalUI/page");

		pageNumberText.text = PAGE_LOC + " " + (page + 1) + "/" + maxpage;
    }

    public void BackToMainMenu()
    {
        currentIdx = -1;
        EventSystem.current.SetSelectedGameObject(null);
        TG_GenericSingelton<TG_GameStateManager>.Instance.currentState = TG_GameStateManager.State.TWEENING;

        TG_GenericSingelton<TG_MainMenuManager>.Instance.BackToMainMenuToExtrasMenu();

        blackCoverPanel.gameObject.SetActive(true);
        // A default Color has zero alpha, so the cover starts fully transparent and then fades to
        // opaque over half a second.
        blackCoverPanel.color = new Color();
        blackCoverPanel.DOFade(1, 0.5f).SetEase(Ease.Linear);
    }

    /// <summary>
    /// Creates the six-slot pool and fills it with the first page. Slots beyond the item count are
    /// created but hidden. For example, with 4 items, slots 4 and 5 are inactive and activeButtons
    /// is 4.
    /// </summary>
    public void DisplayItems(bool setNavigation = true)
    {
        int maxGalleryData = galleryCount;
        int loopSize = Mathf.Max(DISPLAY_PER_PAGE, maxGalleryData);
        activeButtons = 0;
        for (int i = 0; i < loopSize; i++)
        {
            TG_ScriptableGalleryData galleryData = null;
            TG_GalleryDisplay galleryDisplay = null;

            if (i < DISPLAY_PER_PAGE)
            {
                // Each iteration gets its own copy of the index, so every click handler opens its
                // own slot rather than the final loop value.
                int indexGalleryContent = i;
                
                TG_GalleryDisplay galleryItemDisplayScript = Instantiate(prefabGalleryItem, galleryContentContainer).GetComponent<TG_GalleryDisplay>();
                galleryContentList.Add(galleryItemDisplayScript);
                
                galleryDisplay = galleryContentList[indexGalleryContent];

                galleryContentList[indexGalleryContent].AddButtonOnClick(() =>
                {
                    SetBiggestImage(galleryContentList[indexGalleryContent]);
                    ShowBiggestImage();
                }, false);
                if (i < maxGalleryData)
                {
                    activeButtons++;
                }
                else
                {
                    galleryItemDisplayScript.gameObject.SetActive(false);
                }
            }

            // If the index is less than the max data for gallery
            if (i < maxGalleryData)
            {
                // Only indices below DISPLAY_PER_PAGE are written into slots here. Later pages are
                // filled by UpdateItems.
                galleryData = galleryDataList[i];

                bool unlocked = TG_Static.profileData.CheckGalleryUnlocked(galleryData.galleryItemKey);
                if (i < DISPLAY_PER_PAGE)
                {
                    if (unlocked)
                    {
                        // An unlocked item with no save record is treated as not yet viewed.
                        TG_GallerySaveData saveData = TG_Static.profileData.GetGalleyUnlockData(galleryData.galleryItemKey);
                        if (saveData != null)
                        {
                            galleryDisplay.SetValues(galleryData, unlocked, saveData.Viewed);
                        }
                        else
                        {
                            galleryDisplay.SetValues(galleryData, unlocked, false);
                        }

                        galleryDisplay.SetMenuIndex(i);
                    }
                    else
                    {
                        galleryDisplay.SetValues(galleryLockData, unlocked, true);
                        galleryDisplay.SetMenuIndex(i);
                    }
                }

            }
        }


        if (setNavigation)
        {
            SetNavigation();
        }
    }

    /// <summary>
    /// Links the visible buttons left and right in a ring. With 4 active buttons, slot 0's left
    /// goes to slot 3 and slot 3's right goes to slot 0. With none active, the loop is skipped.
    /// </summary>
    public void SetNavigation()
    {
        for (int i = 0; i < activeButtons; i++)
        {
            int leftIndex = i - 1;
            int rightIndex = i + 1;

            Navigation customNav = new Navigation();
            customNav.mode = Navigation.Mode.Explicit;

            if (leftIndex < 0)
            {
                customNav.selectOnLeft = galleryContentList[activeButtons - 1].button;
            }
            else
            {
                customNav.selectOnLeft = galleryContentList[leftIndex].button;
            }

            if (rightIndex >= activeButtons)
            {
                customNav.selectOnRight = galleryContentList[0].button;
            }
            else
            {
                customNav.selectOnRight = galleryContentList[rightIndex].button;
            }

            galleryContentList[i].button.navigation = customNav;

            // Clears any hover look left from the previous page before focus is reassigned.
            galleryContentList[i].MouseUnHoverEvent();
        }

        SelectFirstIdxButton();
    }

    /// <summary>
    /// Receives the frame time from OnGUI. The countdown starts only after the overlay has been
    /// shown by input, because hideUI begins true.
    /// </summary>
    private void ListenInput(float elapsedTime)
    {
        if (!hideUI && !changeUIAnimationProgress)
        {
            if (counter <= 0)
            {
                counter = DEFAULT_HIDE_TIME;
                // This flag blocks the countdown from starting another fade while the 0.3-second
                // fade-out is running; the fade's completion clears it.
                changeUIAnimationProgress = true;
                hideUI = true;
                // Any earlier tween on the group is stopped first, so two fades never fight over
                // its alpha.
                biggestButtonUICanvasGroup.DOKill();
                biggestButtonUICanvasGroup.DOFade(0, 0.3f).OnComplete(() =>
                {
                    changeUIAnimationProgress = false;
                });
            }
            else
            {
                counter -= elapsedTime;
            }
        }

        if (controllerInputManager.CurrentTypeControllerState == TG_ControllerInputManager.ControllerType.JOYSTICK)
        {
            input = controllerInputManager.ListenControllers();
        }
        else
        {
            input = controllerInputManager.ListenKeyboard();
        }

        // Any key or controller input shows the overlay at once, cancels a fade in progress and
        // restarts the six-second timer.
        if (input)
        {

            counter = DEFAULT_HIDE_TIME;
            biggestButtonUICanvasGroup.alpha = 1;
            changeUIAnimationProgress = false;
            hideUI = false;
        }

    }

    /// <summary>
    /// Refills the same six slots for the current page. On page 2 of 14 items, i runs from 12 to
    /// 17. Slots 0 and 1 get items 12 and 13, and slots 2 to 5 are hidden.
    /// </summary>
    public void UpdateItems()
    {
        int endSize = (page + 1) * DISPLAY_PER_PAGE;
        int beginIndex = page * DISPLAY_PER_PAGE;
        activeButtons = 0;

        for (int i = beginIndex; i < endSize; i++)
        {
            int idx = i % DISPLAY_PER_PAGE;
            TG_GalleryDisplay galleryDisplay = galleryContentList[idx];
            int cnt = galleryCount;
            TG_ScriptableGalleryData galleryData = null;

            if (i < cnt)
            {
                galleryData = galleryDataList[i];
                galleryDisplay.gameObject.SetActive(true);
                activeButtons++;
            }
            else
            {
                galleryDisplay.gameObject.SetActive(false);
                continue;
            }

            bool unlocked = TG_Static.profileData.CheckGalleryUnlocked(galleryData.galleryItemKey);

            if (unlocked)
            {
                TG_GallerySaveData saveData = TG_Static.profileData.GetGalleyUnlockData(galleryData.galleryItemKey);
                if(saveData != null)
                {
                    galleryDisplay.SetValues(galleryData, unlocked, saveData.Viewed);
                }
                else
                {
                    galleryDisplay.SetValues(galleryData, unlocked, false);
                }
                
                // The menu index passed here is the absolute data index i, not the slot number.
                galleryDisplay.SetMenuIndex(i);
            }
            else
            {
                galleryDisplay.SetValues(galleryLockData, unlocked, true);
                galleryDisplay.SetMenuIndex(i);
            }
        }

        SetNavigation();
    }

	/// <summary>
	/// Unlocked art is stretched to fill its parent. The locked placeholder is centred at three
	/// times its native size.
	/// </summary>
	public void SetLargeImage(TG_GalleryDisplay galleryDisplay)
	{
		largeImage.gameObject.SetActive(true);
		largeImage.sprite = galleryDisplay.image.sprite;
        if (galleryDisplay.isUnlocked)
        {
            largeImage.rectTransform.anchorMin = new Vector2(0f, 0f);
            largeImage.rectTransform.anchorMax = new Vector2(1f, 1f);
            largeImage.rectTransform.offsetMax = new Vector2(0f, 0f);
            largeImage.rectTransform.offsetMin = new Vector2(0f, 0f);
        }
        else
        {
            largeImage.rectTransform.anchorMin = new Vector2(0.5f, 0.5f);
            largeImage.rectTransform.anchorMax = new Vector2(0.5f, 0.5f);
            largeImage.SetNativeSize();
            largeImage.rectTransform.sizeDelta *= 3f;
        }

    }

    /// <summary>
    /// Mirrors a slot into the full-screen view. Locked placeholders here are centred at six times
    /// native size.
    /// </summary>
    public void SetBiggestImage(TG_GalleryDisplay galleryDisplay)
	{
		biggestImage.sprite = galleryDisplay.image.sprite;

        if (galleryDisplay.isUnlocked)
        {
            biggestImage.rectTransform.anchorMin = new Vector2(0f, 0f);
            biggestImage.rectTransform.anchorMax = new Vector2(1f, 1f);
            biggestImage.rectTransform.offsetMax = new Vector2(0f, 0f);
            biggestImage.rectTransform.offsetMin = new Vector2(0f, 0f);
        }
        else
        {
            biggestImage.rectTransform.anchorMin = new Vector2(0.5f, 0.5f);
            biggestImage.rectTransform.anchorMax = new Vector2(0.5f, 0.5f);
            biggestImage.SetNativeSize();
            biggestImage.rectTransform.sizeDelta *= 6f;
        }
        
        if (string.IsNullOrEmpty(galleryDisplay.description))
        {
            biggestGalleryDescriptionText.text = "";
            biggestGalleryDescriptionText.gameObject.SetActive(false);
        }
        else
        {
            // The localized credit line holds a [VALUE] marker that is replaced with the item's
            // description.
            string artBy = ARTBY_LOC.Replace("[VALUE]", galleryDisplay.description);
            biggestGalleryDescriptionText.text = artBy;
            biggestGalleryDescriptionText.gameObject.SetActive(true);
        }

        // An active notification mark means the item is still unviewed. Opening it records the
        // view in the profile and hides the mark.
        if (galleryDisplay.notifImage.gameObject.activeSelf)
        {
            TG_Static.profileData.SetGalleyUnlockDataViewed(galleryDisplay.galleryKey, true);
            galleryDisplay.notifImage.gameObject.SetActive(false);
        }

        // Shows a one-based position across the whole gallery. For example, item index 13 of 14
        // reads 14/14.
        biggestGalleryPageText.text = (currentIdx+1) + "/" + galleryCount;
	}

    /// <summary>
    /// Clears UI focus so controller navigation does not move the grid behind the panel. It also
    /// installs ListenInput as the per-call handler for OnGUI.
    /// </summary>
    public void ShowBiggestImage()
    {
        EventSystem.current.SetSelectedGameObject(null);
        TG_GenericSingelton<TG_GameStateManager>.Instance.ChangeGameState(TG_GameStateManager.State.GALLERY_BIG_IMAGE);
        biggestImageCanvasPanel.SetActive(true);

        UpdateFunctionManager = ListenInput;
    }

    public void HideBiggestImage()
    {
        TG_GenericSingelton<TG_GameStateManager>.Instance.ChangeGameState(TG_GameStateManager.State.GALLERY);
        biggestImageCanvasPanel.SetActive(false);

        // Returns controller focus to the grid slot of the item that was open, then stops input
        // polling.
        SelectCurrentIdxButton();
        UpdateFunctionManager = null;
    }


    /// <summary>
    /// Unity's Destroy takes effect at the end of the frame. The list is replaced right away, so
    /// later code only sees the new slots.
    /// </summary>
    public void DeleteGalleryContent()
    {
        foreach (Transform child in galleryContentContainer.transform)
        {
            GameObject.Destroy(child.gameObject);
        }
        galleryContentList = new List<TG_GalleryDisplay>();
    }
    /// <summary>
    /// Indexes all six slots, so it needs the pool built by DisplayItems first.
    /// </summary>
    public void DeactivateAllItem()
    {
        for (int i = 0; i < DISPLAY_PER_PAGE; ++i)
        {
            galleryContentList[i].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Recomputes the page from the absolute index. For example, 13 / 6 gives page 2. With a single
    /// page, the grid and label are left alone.
    /// </summary>
    public void CheckPage()
    {
        int idx = CurrentIdx;

        if (maxpage > 1)
        {
            page = idx / DISPLAY_PER_PAGE;
            if (page < 0)
            {
                page = maxpage - 1;
            }
            else if (page >= maxpage)
            {
                page = 0;
            }

            UpdateItems();

            pageNumberText.text = PAGE_LOC + " " + (page + 1) + "/" + maxpage;
        }
    }

	public void SelectFirstIdxButton()
	{
        
		// Auto-focus applies only to joystick users, and not while the full-screen view is open.
		if ( TG_GenericSingelton<TG_ControllerInputManager>.Instance.CurrentTypeControllerState == TG_ControllerInputManager.ControllerType.JOYSTICK && TG_GenericSingelton<TG_GameStateManager>.Instance.currentState != TG_GameStateManager.State.GALLERY_BIG_IMAGE)
		{
			SelectIdxButton(0);
		}
	}

    private Coroutine selectIdxButtonCorutine = null;

    /// <summary>
    /// Any pending selection coroutine is stopped, so only the most recent request takes effect.
    /// </summary>
    private void SelectIdxButton(int index)
    {


        if (selectIdxButtonCorutine != null)
        {

            StopCoroutine(selectIdxButtonCorutine);

            selectIdxButtonCorutine = null;
        }
        selectIdxButtonCorutine = StartCoroutine(DoSelectIdxButton(index));
    }

    IEnumerator DoSelectIdxButton(int index)
    {


        // Selection is cleared and then set one frame-end later. The EventSystem ignores selecting
        // the object that is already selected, so clearing first makes the select register even
        // for the same button.
        EventSystem.current.SetSelectedGameObject(null);

        yield return new WaitForEndOfFrame();

        EventSystem.current.SetSelectedGameObject(galleryContentList[index].button.gameObject);
    }

    public void SelectCurrentIdxButton()
    {
        if (TG_GenericSingelton<TG_ControllerInputManager>.Instance.CurrentTypeControllerState == TG_ControllerInputManager.ControllerType.JOYSTICK)
        {
            int index = CurrentIdx % DISPLAY_PER_PAGE;
            SelectIdxButton(index);
        }
    }

    /// <summary>
    /// Moves the grid one page with wraparound, for example from page 0 back to maxpage-1.
    /// CurrentIdx is not changed.
    /// </summary>
    public void ChangePage(bool plus)
    {
        if (maxpage > 1)
        {
            if (plus)
            {
                ++page;
                if (page >= maxpage)
                {
                    page = 0;
                }
                UpdateItems();

            }
            else
            {
                --page;
                if (page < 0)
                {
                    page = maxpage - 1;
                }
                UpdateItems();
            }
            pageNumberText.text = PAGE_LOC + " " + (page + 1) + "/" + maxpage;
        }
    }

    protected delegate void UpdateFunction(float elapsedTime);
    protected UpdateFunction UpdateFunctionManager = null;

    /// <summary>
    /// OnGUI can run more than once per frame, once per GUI event, so the handler may be called
    /// several times in one frame with the same deltaTime.
    /// </summary>
    void OnGUI()
    {
        if (UpdateFunctionManager != null) UpdateFunctionManager(Time.deltaTime);

    }

    private TG_ControllerInputManager controllerInputManager = null;

    private string ARTBY_LOC = "";
    private string PAGE_LOC = "";

    public bool changeUIAnimationProgress = false;
    public bool input = false;

    /// <summary>
    /// Writes the backing field directly, skipping the setter's wrap and page logic. The large
    /// preview changes only when a different item is focused.
    /// </summary>
    public void SetCurrentSelectItem(TG_GalleryDisplay galleryDisplay)
    {
        if(currentIdx != galleryDisplay.indexButton)
        {
            SetLargeImage(galleryDisplay);
            currentIdx = galleryDisplay.indexButton;
        }
    }
}
