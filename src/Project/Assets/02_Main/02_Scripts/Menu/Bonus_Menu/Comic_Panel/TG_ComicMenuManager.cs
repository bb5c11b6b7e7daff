/*
 * Runs a paged comic gallery menu with three views: a row of six thumbnail buttons rebound to
 * whichever slice of comicDataList the current page covers, a large preview of the selected comic,
 * and a full-screen reader that stacks that comic's page pictures in a zoomable scroll view.
 * InitStart must run before Initialize, because it caches the data count, page count and array
 * lengths that Initialize, DisplayItems and the zoom setup use. Selection changes go through
 * CurrentIdx, which wraps around the data, recomputes the page, rebinds the thumbnails and then
 * refreshes the preview and, if it is open, the reader. While the reader is open, OnGUI forwards
 * to ListenInput so that held directional actions scroll it. The blackCoverPanel fade covers
 * transitions, and the game state stays TWEENING until the fade completes.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Serialization;

public class TG_ComicMenuManager : MonoBehaviour
{
    // For Menu
    public GameObject comicCanvasPanel;
    public Button backMainMenuButton;
    public Image blackCoverPanel;
    public Text pageNumberText;
    public Button leftButton;
    public Button rightButton;

    [Header("Large Image Attribute")]
    [SerializeField] private Transform comicContentContainer;
    [SerializeField] private GameObject prefabComicItem;
    public Image largeImage;
    public Button largeImageButton;

    [Header("Biggest Image Attribute")]
    public GameObject biggestImageCanvasPanel;
    public CanvasGroup biggestButtonUICanvasGroup;
    [SerializeField] private ScrollRect comicReadScrollRect;
    [SerializeField] private Text comicTileText;
    [SerializeField] private Transform comicReadContentContainer;
    [SerializeField] private Image comicPrefab;
    public Button biggestImageLeftButton;
    public Button biggestImageRightButton;
    public Button closeBiggestImageButton;

    [SerializeField] private Slider[] zoomSliders;
    [SerializeField] private TG_Button zoomInButton;
    [SerializeField] private TG_Button zoomOutButton;
    /// <summary>
    /// Zoom slider value. AddValueZoomComicRead clamps it to 0..MAX_COMIC_SCALE, while
    /// SetValueZoomComicRead stores whatever it is given.
    /// </summary>
    private float zoomValue;
    private int zoomSlidersLength;
    /// <summary>
    /// Used as a divisor: the content scale is 1 + zoomValue / 3, so zoom 0 gives scale 1 and zoom
    /// 3 gives scale 2.
    /// </summary>
    private const float MAX_COMIC_SCALE = 3f;

    public GameObject[] dekstopUIPanels;
    public GameObject[] controllerUIPanels;
    private int dekstopUIPanelsLength;
    private int controllerUIPanelsLength;

    /// <summary>
    /// One entry per thumbnail slot, indexed by slot (data index % DISPLAY_PER_PAGE) rather than by
    /// data index. DeleteGalleryContent replaces it with an empty list.
    /// </summary>
    public List<TG_ComicDisplayUI> comicContentList = new List<TG_ComicDisplayUI>();
    /// <summary>
    /// Pool of reader images. SetBiggestImage grows it when needed and deactivates the surplus; it
    /// never destroys any.
    /// </summary>
    private List<Image> comicReadUI = new List<Image>();
    /// <summary>
    /// Keeps Initialize from registering its listeners again on later calls. InitStart resets it to
    /// false.
    /// </summary>
    private bool initComplete;
    private int page;
    private int maxpage;
    /// <summary>
    /// Index into comicDataList. Initialize writes -1 straight to the field.
    /// </summary>
    private int currentIdx;
    /// <summary>
    /// Number of visible slots on the current page. SetNavigation wires only these slots.
    /// </summary>
    private int activeButtons;
    private const int DISPLAY_PER_PAGE = 6;
    private const int DEFAULT_INDEX_FIRST_SELECT = 0;

    [SerializeField] private List<TG_ScriptableComicData> comicDataList; // coming from Object Data
    private int comicDataLength;

    protected delegate void UpdateFunction(float elapsedTime);
    /// <summary>
    /// Holds ListenInput while the reader is open and null otherwise. OnGUI calls it whenever it is
    /// set.
    /// </summary>
    protected UpdateFunction UpdateFunctionManager;

    private TG_ControllerInputManager controllerInputManager;
    private string ARTBY_LOC;
    private string PAGE_LOC;
    /// <summary>
    /// Kept so a new selection request can stop a pending one before it applies.
    /// </summary>
    private Coroutine selectIdxButtonCorutine;

    public int CurrentIdx
    {
        get
        {
            return currentIdx;
        }
        // Wraps by one step in either direction. With 14 comics, setting 14 gives 0, and setting
        // -1 gives 13, which lands on page 13/6 = 2 and slot 13%6 = 1.
        set
        {
            currentIdx = value;
            if (currentIdx < 0)
            {
                currentIdx = comicDataLength - 1;
            }
            else if (currentIdx >= comicDataLength)
            {
                currentIdx = 0;
            }

            // Must run before comicContentList is indexed, so the slot at index is already bound
            // to this comic's page when SetLargeImage copies its sprite.
            CheckPage();
            int index= ConvertCurrentIndexDataToButtonIndex(currentIdx);
            SetLargeImage(comicContentList[index]);
            if (biggestImageCanvasPanel.activeSelf)
            { // if open full screen
                SetBiggestImage(comicContentList[index]);
            }
        }
    }

    /// <summary>
    /// For example, data index 8 maps to slot 2.
    /// </summary>
    public int ConvertCurrentIndexDataToButtonIndex(int index)
    {
        return index % DISPLAY_PER_PAGE;
    }

    public void InitStart()
    {
        page = 0;
        comicDataLength = comicDataList.Count;
        // For example, 14 comics give ceil(14/6) = 3 pages, and 0 comics give 0 pages.
        maxpage = Mathf.CeilToInt((float)comicDataLength / DISPLAY_PER_PAGE);
        initComplete = false;

        if (blackCoverPanel != null)
        {
            blackCoverPanel.gameObject.SetActive(true);
        }

        zoomSlidersLength = zoomSliders.Length;
        dekstopUIPanelsLength = dekstopUIPanels.Length;
        controllerUIPanelsLength = controllerUIPanels.Length;

        if (controllerInputManager == null)
        {
            controllerInputManager = TG_GenericSingelton<TG_ControllerInputManager>.Instance;
        }

        // Subscribes a new lambda on every call to InitStart.
        controllerInputManager.InputChangedFunction += (InControl.InputDeviceStyle a) =>
        {
            SetInfoControllerPanel();
        };
        SetInfoControllerPanel();
    }

    /// <summary>
    /// Relies on the panel lengths cached in InitStart, so an earlier call shows or hides nothing.
    /// Each branch deactivates one set before activating the other.
    /// </summary>
    public void SetInfoControllerPanel()
    {
        if(TG_GenericSingelton<TG_ControllerInputManager>.Instance.CurrentTypeControllerState == TG_ControllerInputManager.ControllerType.JOYSTICK)
        {
            for (int i = 0; i < dekstopUIPanelsLength; i++)
            {
                dekstopUIPanels[i].gameObject.SetActive(false);
            }
            
            for (int i = 0; i < controllerUIPanelsLength; i++)
            {
                controllerUIPanels[i].gameObject.SetActive(true);
            }
        }
        else
        {
            for (int i = 0; i < controllerUIPanelsLength; i++)
            {
                controllerUIPanels[i].gameObject.SetActive(false);
            }
            
            for (int i = 0; i < dekstopUIPanelsLength; i++)
            {
                dekstopUIPanels[i].gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Rebuilds the thumbnails from scratch on every call. Navigation and the first selection wait
    /// until the cover fade completes.
    /// </summary>
    public void Initialize()
    {
        TG_GenericSingelton<TG_GameStateManager>.Instance.currentState = TG_GameStateManager.State.TWEENING;
        currentIdx = -1;

        largeImage.gameObject.SetActive(false);
        biggestImageCanvasPanel.gameObject.SetActive(false);
        DeleteGalleryContent();
        // Passes false because SetNavigation runs in the fade's OnComplete instead.
        DisplayItems(false);
        page = 0;

        if (!initComplete)
        {
            backMainMenuButton.onClick.AddListener(() =>
            {
                BackToMainMenu();
            });


            // Opens the reader for the slot that currently holds the comic at currentIdx.
            largeImageButton.onClick.AddListener(() =>
            {
                ShowBiggestImage();
                SetBiggestImage(comicContentList[ConvertCurrentIndexDataToButtonIndex(currentIdx)]);
            });

            closeBiggestImageButton.onClick.AddListener(() =>
            {
                HideBiggestImage();
            });

             biggestImageRightButton.onClick.AddListener(() =>
             {
                 // Resets the zoom to 0 (scale 1) so the next comic opens unzoomed. The CurrentIdx
                 // setter then wraps the index and redraws the reader, since the panel is active.
                 SetValueZoomComicRead(0);
                 CurrentIdx = CurrentIdx + 1;
             });

             biggestImageLeftButton.onClick.AddListener(() =>
             {
                 SetValueZoomComicRead(0);
                 CurrentIdx = CurrentIdx - 1;
             });


            leftButton.onClick.AddListener(() =>
            {
                ChangePage(false);
            });
            
            rightButton.onClick.AddListener(() =>
            {
                ChangePage(true);
            });
            
            // Each slider starts at zoomValue and sends its changes to SetValueZoomComicRead. The
            // zoom setters assign a slider only when its value differs, which stops the callback
            // from feeding back into itself.
            for (int i=0; i<zoomSlidersLength;i++)
            {
                Slider s = zoomSliders[i];
                s.value = zoomValue;

                s.onValueChanged.AddListener((float a) =>
                {
                    SetValueZoomComicRead(s.value);
                });
            }

            zoomInButton.AddButtonOnClick(() =>
            {
                AddValueZoomComicRead(1f);
            });

            zoomOutButton.AddButtonOnClick(() =>
            {
                AddValueZoomComicRead(-1f);
            });

            initComplete = true;
        }

        // Fades over 0.5 s. Navigation and the COMICMENU state apply only on completion, so the
        // state stays TWEENING during the fade.
        blackCoverPanel.DOFade(0, 0.5f).SetEase(Ease.Linear).OnComplete(() =>
        {
            blackCoverPanel.gameObject.SetActive(false);
            SetNavigation();
            TG_GenericSingelton<TG_GameStateManager>.Instance.currentState = TG_GameStateManager.State.COMICMENU;
        });

        ARTBY_LOC = TG_Static.localizer.DirectLocalization("generalUI/artByGallery");
        PAGE_LOC = TG_Static.localizer.DirectLocalization("generalUI/page");

        // Shows PAGE_LOC followed by a 1-based page number, for example "1/3".
        pageNumberText.text = PAGE_LOC + " " + (page + 1) + "/" + maxpage;
    }

    /// <summary>
    /// Clears the selection and sets TWEENING before handing off, then takes the cover from fully
    /// transparent to opaque over 0.5 s. Initialize later fades it back out.
    /// </summary>
    public void BackToMainMenu()
    {
        EventSystem.current.SetSelectedGameObject(null);
        TG_GenericSingelton<TG_GameStateManager>.Instance.currentState = TG_GameStateManager.State.TWEENING;
        TG_GenericSingelton<TG_MainMenuManager>.Instance.BackToMainMenuToExtrasMenu();
        blackCoverPanel.gameObject.SetActive(true);
        blackCoverPanel.color = new Color(0, 0, 0, 0);
        blackCoverPanel.DOFade(1, 0.5f).SetEase(Ease.Linear);
    }

    /// <summary>
    /// Creates exactly DISPLAY_PER_PAGE slots and binds only the first page. With 4 comics, slots
    /// 0–3 are filled, slots 4–5 are hidden and activeButtons becomes 4. Iterations past
    /// DISPLAY_PER_PAGE create nothing.
    /// </summary>
    public void DisplayItems(bool setNavigation = true)
    {
        int i = Mathf.Max(DISPLAY_PER_PAGE, comicDataLength);
        activeButtons = 0;

        for (int j = 0; j < i; j++)
        {
            TG_ScriptableComicData itemData = null;
            TG_ComicDisplayUI comicDisplayUI = null;

            if (j < DISPLAY_PER_PAGE)
            {
                // Copied per iteration so each click handler captures its own slot rather than the
                // loop variable.
                int indexComicContent = j;
                GameObject go = Instantiate(prefabComicItem, comicContentContainer.transform);
                comicContentList.Add(go.GetComponent<TG_ComicDisplayUI>());
                comicDisplayUI = comicContentList[indexComicContent];
                comicContentList[indexComicContent].AddButtonOnClick(() =>
                {
                    SetBiggestImage(comicContentList[indexComicContent]);
                    ShowBiggestImage();
                });
                if (j < comicDataLength)
                {
                    activeButtons++;
                }
                else
                {
                    go.SetActive(false);
                }
            }

            if (j < comicDataLength)
            {
                itemData = comicDataList[j];
                
                if (j < DISPLAY_PER_PAGE)
                {
                    comicDisplayUI.SetValues(itemData);
                    comicDisplayUI.SetMenuIndex(j);
                }
            }
        }

        if (setNavigation)
        {
            SetNavigation();
        }
    }

    /// <summary>
    /// Builds explicit left/right navigation that wraps around. With 4 active slots, slot 0's left
    /// is slot 3 and slot 3's right is slot 0. Up and down stay unset. With no active slots the
    /// loop does nothing.
    /// </summary>
    public void SetNavigation()
    {
        for (int j = 0; j < activeButtons; j++)
        {
            int previousIndex = j - 1;
            int nextIndex = j + 1;

            Navigation autoSetNav = new Navigation();
            autoSetNav.mode = Navigation.Mode.Explicit;

            //For Left Button Navigation
            if (previousIndex < 0)
            {
                autoSetNav.selectOnLeft = comicContentList[activeButtons - 1].button;
            }
            else
            {
                autoSetNav.selectOnLeft = comicContentList[previousIndex].button;
            }
            //For Right Button Navigation
            if (nextIndex >= activeButtons)
            {
                autoSetNav.selectOnRight = comicContentList[0].button;
            }
            else
            {
                autoSetNav.selectOnRight = comicContentList[nextIndex].button;
            }

            // Set the navigation object to comicItemList[j].button.navigation
            comicContentList[j].button.navigation = autoSetNav;
            comicContentList[j].MouseUnHoverEvent();
        }

        SelectFirstIdxButton();
    }

    /// <summary>
    /// Rebinds the six slots to the current page. For example, page 2 of 14 comics loops i over
    /// 12..17: slots 0 and 1 get comics 12 and 13, slots 2–5 are hidden and activeButtons becomes
    /// 2.
    /// </summary>
    public void UpdateItems()
    {
        int k = page * DISPLAY_PER_PAGE;
        int iMax = (page + 1) * DISPLAY_PER_PAGE;
        activeButtons = 0;

        for (int i = k; i < iMax; i++)
        {
            int idxButton = i % DISPLAY_PER_PAGE;

            TG_ComicDisplayUI comicDisplayUI = comicContentList[idxButton];
            TG_ScriptableComicData itemData = null;
            if (i < comicDataLength)
            {
                itemData = comicDataList[i];
                comicDisplayUI.gameObject.SetActive(true);
                activeButtons++;
            }
            else
            {
                comicDisplayUI.gameObject.SetActive(false);
                continue;
            }

            comicDisplayUI.SetValues(itemData);
            // Stores the data index i, not the slot index.
            comicDisplayUI.SetMenuIndex(i);
        }

        SetNavigation();
    }

    public void SetLargeImage(TG_ComicDisplayUI comicDisplay)
    {
        largeImage.gameObject.SetActive(true);
        largeImage.sprite = comicDisplay.image.sprite;
    }

    /// <summary>
    /// Reuses pooled images, growing or trimming the pool to the comic's picture count for the
    /// current language. With 5 pooled images and 3 pictures, images 4 and 3 are deactivated and
    /// images 0–2 receive the sprites.
    /// </summary>
    public void SetBiggestImage(TG_ComicDisplayUI comicDisplay)
    {
        int countComiLength =  comicReadUI.Count;
        Sprite[] listComicPicture = comicDisplay.scriptableComicData.GetcomicPictures(TG_Static.userSettingsData.CurrentLanguage);
        int pictureLength = listComicPicture.Length;

        comicTileText.text = comicDisplay.scriptableComicData.GetTitleComic();

        if (countComiLength < pictureLength)
        {
            int total = pictureLength - countComiLength;

            for (int i = 0; i < total; i++)
            {
                comicReadUI.Add(Instantiate(comicPrefab, comicReadContentContainer));
            }
        }
        else if (pictureLength < countComiLength)
        {
            int total = countComiLength - pictureLength;
            int startIndex = countComiLength - 1;

            for (int i = 0; i < total; i++)
            {
                // Deactivates from the tail so the active images stay contiguous from index 0.
                comicReadUI[startIndex - i].gameObject.SetActive(false);
            }
        }

        for (int i = 0; i < pictureLength; i++)
        {
            comicReadUI[i].sprite = listComicPicture[i];
            comicReadUI[i].gameObject.SetActive(true);
        }

        // Tweens to normalized position 1, the top of the vertical scroll, over 0.3 s.
        comicReadScrollRect.DOVerticalNormalizedPos(1, 0.3f);
    }

    /// <summary>
    /// Clears the selection so controller input does not drive thumbnails hidden behind the reader,
    /// then turns on per-frame scroll input.
    /// </summary>
    public void ShowBiggestImage()
    {
        EventSystem.current.SetSelectedGameObject(null);
        TG_GenericSingelton<TG_GameStateManager>.Instance.ChangeGameState(TG_GameStateManager.State.READCOMIC);
        biggestImageCanvasPanel.SetActive(true);
        UpdateFunctionManager = ListenInput;
    }

    /// <summary>
    /// Returns focus to the slot of the current comic and stops scroll input.
    /// </summary>
    public void HideBiggestImage()
    {
        TG_GenericSingelton<TG_GameStateManager>.Instance.ChangeGameState(TG_GameStateManager.State.COMICMENU);
        biggestImageCanvasPanel.SetActive(false);
        SelectCurrentIdxButton();
        UpdateFunctionManager = null;
    }

    /// <summary>
    /// Unity's Destroy is deferred to the end of the frame, so the list is replaced right away and
    /// the new slots never share it with the old ones.
    /// </summary>
    public void DeleteGalleryContent()
    {
        foreach (Transform item in comicContentContainer.transform)
        {
            Destroy(item.gameObject);
        }

        comicContentList = new List<TG_ComicDisplayUI>();
    }

    /// <summary>
    /// Assumes all six slots exist, as they do after DisplayItems.
    /// </summary>
    public void DeactivateAllItem()
    {
        for (int i = 0; i < DISPLAY_PER_PAGE; i++)
        {
            comicContentList[i].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Recomputes the page from the current index; for example, index 13 gives page 2. A
    /// single-page menu skips this because all its comics are already bound.
    /// </summary>
    public void CheckPage()
    {
        int num = CurrentIdx;

        if (maxpage > 1)
        {
            page = num / DISPLAY_PER_PAGE;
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

    /// <summary>
    /// Acts only for joystick input, and not while the reader is open, so the reader keeps focus.
    /// </summary>
    public void SelectFirstIdxButton()
    {
        if (TG_GenericSingelton<TG_ControllerInputManager>.Instance.CurrentTypeControllerState == TG_ControllerInputManager.ControllerType.JOYSTICK)
        {
            if (TG_GenericSingelton<TG_GameStateManager>.Instance.currentState != TG_GameStateManager.State.READCOMIC) // Prevent to select big button when user still viewing big image
                SelectIdxButton(DEFAULT_INDEX_FIRST_SELECT);
        }
    }
    
    private void SelectIdxButton(int index)
    {
        if (selectIdxButtonCorutine != null)
        {
            StopCoroutine(selectIdxButtonCorutine);
            selectIdxButtonCorutine = null;
        }
        selectIdxButtonCorutine = StartCoroutine(DoSelectIdxButton(index));
    }

    /// <summary>
    /// Clears the selection first, then applies the new one at the end of the frame, after any slot
    /// activation or rebinding made this frame.
    /// </summary>
    private System.Collections.IEnumerator DoSelectIdxButton(int index)
    {
        EventSystem.current.SetSelectedGameObject(null); // clear first
        yield return new WaitForEndOfFrame();
        EventSystem.current.SetSelectedGameObject(comicContentList[index].button.gameObject);
    }

    public void SelectCurrentIdxButton()
    {
        if (TG_GenericSingelton<TG_ControllerInputManager>.Instance.CurrentTypeControllerState == TG_ControllerInputManager.ControllerType.JOYSTICK)
        {
            // Maps the data index to its slot on the page that CheckPage set.
            int index = CurrentIdx % DISPLAY_PER_PAGE;
            SelectIdxButton(index);
        }
    }

    /// <summary>
    /// Wraps in both directions, for example from page 0 backwards to maxpage - 1. It leaves
    /// currentIdx unchanged, so the preview keeps the previously selected comic.
    /// </summary>
    public void ChangePage(bool plus)
    {
        if (maxpage > 1)
        {
            if (plus)
            {
                page++;
                if (page >= maxpage)
                {
                    page = 0;
                }
                UpdateItems();
            }
            else
            {
                page--;
                if (page < 0)
                {
                    page = maxpage - 1;
                }
                UpdateItems();
            }
            pageNumberText.text = PAGE_LOC + " " + (page + 1) + "/" + maxpage;
        }
    }

    /// <summary>
    /// Unity may call OnGUI more than once per frame, once per GUI event, so the scroll step can
    /// apply several times in one frame.
    /// </summary>
    void OnGUI()
    {
        if (UpdateFunctionManager != null)
        {
            UpdateFunctionManager(Time.deltaTime);
        }
    }

    private void ListenInput(float elapsedTime)
    {
        UpdateDefaultChatLog(elapsedTime);
    }

    /// <summary>
    /// Writes the field directly, bypassing the CurrentIdx setter, so no page change or reader
    /// refresh happens. It compares against comicDisplay.indexButton.
    /// </summary>
    public void SetCurrentSelectItem(TG_ComicDisplayUI comicDisplay)
    {
        if (currentIdx != comicDisplay.indexButton)
        {
            SetLargeImage(comicDisplay);
            currentIdx = comicDisplay.indexButton;
        }

    }

    /// <summary>
    /// Steps the zoom and clamps it. For example, 2 + 1 = 3 gives scale 2, another +1 stays at 3,
    /// and -1 from 0 stays at 0.
    /// </summary>
    public void AddValueZoomComicRead(float additionalValue)
    {
        zoomValue += additionalValue;
        zoomValue = Mathf.Clamp(zoomValue, 0, MAX_COMIC_SCALE);

        float clampvalue = 1f+ (zoomValue / MAX_COMIC_SCALE);
        comicReadContentContainer.localScale = new Vector3(clampvalue, clampvalue, clampvalue);

        for (int i = 0; i < zoomSlidersLength; i++)
        {
            Slider s = zoomSliders[i];
            if (s.value != zoomValue)
            {
                s.value = zoomValue;
            }
        }
    }

    /// <summary>
    /// Unlike AddValueZoomComicRead, this does not clamp; the scale follows the given value
    /// directly.
    /// </summary>
    public void SetValueZoomComicRead(float setValue)
    {
        zoomValue = setValue;

        float clampvalue = 1f + (zoomValue / MAX_COMIC_SCALE);
        comicReadContentContainer.localScale = new Vector3(clampvalue, clampvalue, clampvalue);

        for (int i = 0; i < zoomSlidersLength; i++)
        {
            Slider s = zoomSliders[i];
            if (s.value != zoomValue)
            {
                s.value = zoomValue;
            }
        }
    }

    /// <summary>
    /// Up takes priority over Down, and Left over Right. The vertical step is a fifth of the
    /// horizontal one: Up at value 1 with deltaTime 0.02 adds 0.004 to the vertical scrollbar. It
    /// uses Time.deltaTime rather than elapsedTime and always returns true.
    /// </summary>
    public bool UpdateDefaultChatLog(float elapsedTime)
    {

        if (controllerInputManager.playerActions.Up.IsPressed)
        {
            VerticalScrollComic(controllerInputManager.playerActions.Up.Value * (Time.deltaTime / 5));

        }
        else if (controllerInputManager.playerActions.Down.IsPressed)
        {
            VerticalScrollComic(-controllerInputManager.playerActions.Down.Value * (Time.deltaTime / 5));

        }

        if (controllerInputManager.playerActions.Left.IsPressed)
        {
            HorizontalScrollComic(-controllerInputManager.playerActions.Left.Value *Time.deltaTime);
           
        }
        else if (controllerInputManager.playerActions.Right.IsPressed)
        {
            HorizontalScrollComic(controllerInputManager.playerActions.Right.Value * Time.deltaTime);

        }

        return true;
    }

    public void VerticalScrollComic(float value) {

        // Unity's Scrollbar clamps its value to 0..1, so holding a direction past either end does
        // nothing more.
        comicReadScrollRect.verticalScrollbar.value += value;
    }

    public void HorizontalScrollComic(float value) {

        comicReadScrollRect.horizontalScrollbar.value += value;
    }
}
