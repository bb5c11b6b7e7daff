/*
 * Shows a calendar grid of the current chapter's days and lets the player pick one to load, or
 * save from the in-game menu. InitCalendar puts each daily-data entry on a fixed array of grid
 * cells, starting at the first day's weekday column, and disables padding and skipped-date cells.
 * It also wires hover and click handlers. When the same content data is shown again, RefreshSlot
 * only re-evaluates unlock state and the quick-save marker. SetCalendarNavigation then builds
 * explicit controller links. OpenSaveMenu fades the black cover out and selects the quick-save
 * day. A confirmed click ends in SaveLoadData, which saves or switches to the daily cutscene
 * scene.
 */
using UnityEngine.UI;
using UnityEngine;
using System.Collections;
using System.Linq;
using UnityEngine.EventSystems;
using System.Collections.Generic;
using DG.Tweening;
using System;

public class TG_SaveMenuManager : MonoBehaviour
{
    /// <summary>
    /// Only the cells that hold a daily-data entry, added in data order, so a list index equals the
    /// entry's menu index used by quickSaveButtonPositionIndex and currentIndexSelected.
    /// </summary>
    public List<TG_CalendarLoadUI> calendarLoadContent = new List<TG_CalendarLoadUI>();

    public GameObject calendarPrefab2;
    public TG_CalendarUIManager calendarUIManager;
    public GameObject calendarCanvasPanel;
    public GameObject calendarContentParent;

    public Image blackCoverPanel;

    /// <summary>
    /// Set by OnClickSaveLoad and read later by SaveLoadData and CloseSaveMenu.
    /// </summary>
    public bool isSavingMode;
    private float scrollDistance;
    int minWindow;
    int maxWindow;

    /// <summary>
    /// Kept so a second OnClickSaveLoad can stop a fade still running.
    /// </summary>
    Coroutine openSaveMenu;

    /// <summary>
    /// Together with lastContentDataSO, decides whether RefreshSlot rebuilds the grid or only
    /// refreshes it.
    /// </summary>
    private bool initCalender;
    /// <summary>
    /// Grid position of the first day, equal to its DayOfWeek value (Sunday is 0).
    /// </summary>
    private int firstIndexUI;
    private int lastIndexUI;
    /// <summary>
    /// Full grid of cells, including padding; it must have more than lastIndexUI entries.
    /// </summary>
    public TG_CalendarLoadUI[] calendarLoadContentUIs;

    private int currentIndexSelected;
    private int quickSaveButtonPositionIndex;

    private TG_ScriptableDailyData firstScriptableDailyData;
    private TG_ScriptableDailyData lastScriptableDailyData;

    TG_GameContentDataScriptableObject lastContentDataSO;

    void Start()
    {
        // The cover starts visible so OpenSaveMenu can fade the calendar in from black.
        if (blackCoverPanel != null)
            blackCoverPanel.gameObject.SetActive(true);
    }

    /// <summary>
    /// Needs a non-empty list ordered by date. Example: the first day is a Wednesday (3) and the
    /// last day is ten days later, so cells 3 to 13 cover the data.
    /// </summary>
    public void InitDailyDataForCalender(List<TG_ScriptableDailyData> scriptableDailyDatas)
    {
        firstScriptableDailyData = scriptableDailyDatas[0];
        firstIndexUI = (int)firstScriptableDailyData.InGameDateTime.DayOfWeek;
        lastScriptableDailyData = scriptableDailyDatas[scriptableDailyDatas.Count - 1];
        // TimeSpan.Days counts whole days only, so any time-of-day difference is dropped.
        int deltaDays = (lastScriptableDailyData.InGameDateTime - firstScriptableDailyData.InGameDateTime).Days;
        lastIndexUI = firstIndexUI + deltaDays;
        // Emptied here because InitCalendar re-adds every data cell.
        if (calendarLoadContent.Count > 0)
            calendarLoadContent.Clear();
    }

    /// <summary>
    /// Rebuilds every grid cell from TG_Static.currentContentData. It resets the selection and
    /// quick-save indexes to 0, so without a quick save found, index 0 is selected first.
    /// </summary>
    public void InitCalendar()
    {
        lastContentDataSO = TG_Static.currentContentData;
        quickSaveButtonPositionIndex = 0;
        currentIndexSelected = 0;
        List<TG_ScriptableDailyData> temp = TG_Static.currentContentData.scriptableDailyDatas.ToList();
        InitDailyDataForCalender(temp);
        int contentDataCounter = 0;

        for (int i = 0; i < calendarLoadContentUIs.Length; i++)
        {
            int textValue;
            DateTime dateTime = firstScriptableDailyData.InGameDateTime;
            // Cells before firstIndexUI show earlier dates. With firstIndexUI 3, cell 0 shows the
            // date three days before the first entry.
            dateTime = dateTime.AddDays(i - firstIndexUI);
            textValue = dateTime.Day;
            // Each in-range cell consumes the next data entry, though the gap filling below can
            // advance i first.
            if (i >= firstIndexUI && i <= lastIndexUI)
            {
                int idx = contentDataCounter;

                TG_ScriptableDailyData data = temp[idx];
                // When consecutive entries skip dates, the missing dates fill the next cells as
                // disabled. Example: previous entry on the 5th, this one on the 8th, gap 2, so
                // cells i and i+1 show 6 and 7 and the entry lands two cells later.
                if (idx > 0)
                {
                    int gap = 0;
                    TG_ScriptableDailyData dataBefore = temp[idx - 1];
                    gap = data.InGameDateTime.Subtract(dataBefore.InGameDateTime).Days - 1;
                    int j = 0;
                    for (j = 0; j < gap; j++)
                    {
                        int index = i + j;
                        DateTime dateTime2 = dataBefore.InGameDateTime;
                        dateTime2 = dateTime2.AddDays(j + 1);
                        int textValue2;
                        textValue2 = dateTime2.Day;
                        TG_CalendarLoadUI tempContent2 = calendarLoadContentUIs[index];
                        tempContent2.dateText.text = textValue2 + "";
                        tempContent2.SetDisableStatusButton();
                    }
                    // After the loop j equals the gap, or 0 when there is none, so the entry sits
                    // on its true date's cell.
                    i += j;
                }

                DateTime dateTime3 = data.InGameDateTime;
                textValue = dateTime3.Day;
                // Grid position, which SetCalendarNavigation uses to step by weeks.
                int overallListIdx = i;
                calendarLoadContent.Add(calendarLoadContentUIs[i]);
                TG_CalendarLoadUI tempContent = calendarLoadContentUIs[i];
                tempContent.SetEnableStatusButton();
                tempContent.scriptableDailyData = data;
                tempContent.idxOverallList = overallListIdx;
                tempContent.hoverCursor.gameObject.SetActive(false);
                Button tempButton = tempContent.button;
                if (data.isDayLoadable)
                {
                    tempContent.SetMenuIndex(idx);
                    tempContent.dateText.text = textValue + "";
                    // tempContent and idx are declared inside the loop body, so each closure keeps
                    // its own cell and index.
                    tempContent.hoverAction = () => OnHoverCalender(tempContent, idx);

                    // Clears handlers from an earlier InitCalendar so a click does not fire twice.
                    tempButton.onClick.RemoveAllListeners();
                    tempButton.onClick.AddListener(() =>
                    {
                        // Confirming stops running in-game blocks and then loads the day. The
                        // popup text is read from selectedDataUI, which OnHoverCalender fills
                        // through SetSelectedData.
                        TG_GenericSingelton<TG_GameStateManager>.Instance.currentState = TG_GameStateManager.State.CONFIRMATION_LOAD_GAME;
                        TG_GenericSingelton<TG_PopUpManager>.Instance.SetPopUpLoad(
                            () => {
                                TG_GenericSingelton<TG_GameManager>.Instance?.saveLoadInGameManager.StopAllRunningBlocks();
                                TG_GenericSingelton<TG_GameManager>.Instance?.saveLoadInGameManager.StopEndDayFlowchart();
                                SaveLoadData(data.ingameDayKey); },
                            () => { calendarUIManager.NoButtonEvent(); },
                            calendarUIManager.GetSelectedDataPictures(data.ingameDayKey).ToArray(),
                            TG_Static.localizer.DirectLocalization("popUpUI/loadGameMainMenuPopUp"),
                            calendarUIManager.selectedDataUI.dayNumberText.text + "\n" + calendarUIManager.selectedDataUI.dayNameText.text + "\n" + calendarUIManager.selectedDataUI.dateText.text
                        );
                    });

                    // Clickable only with a loaded profile whose CheckUnlockedDay accepts the day
                    // key plus one.
                    tempButton.interactable = TG_Static.profileData != null && TG_Static.profileData.CheckUnlockedDay(data.ingameDayKey + 1);

                    if (TG_Static.profileData != null)
                    {
                        string currentContentKey = TG_Static.currentContentData.key;
                        // With no QuickSaveData the ?. yields null, the comparison is false, and
                        // no cursor is shown.
                        if (TG_Static.profileData.GetSpecificChapterData(currentContentKey).QuickSaveData?.CurrentDay == data.ingameDayKey)
                        {
                            tempContent.currentDayCursor.gameObject.SetActive(true);
                            tempContent.StartBlinkingButtons();
                            tempContent.SetCurrentDayCursor();
                            // Remembered so SelectLastPlayedCalendar and OnHoverCalender can find
                            // the quick-save slot.
                            quickSaveButtonPositionIndex = idx;
                        }
                        else
                        {
                            tempContent.currentDayCursor.gameObject.SetActive(false);
                        }
                    }
                    else
                    {
                        tempContent.currentDayCursor.gameObject.SetActive(false);
                    }
                }
                else
                {
                    // Non-loadable days still show their date and still count in
                    // calendarLoadContent, but stay disabled.
                    tempContent.dateText.text = textValue + "";
                    tempContent.SetDisableStatusButton();
                }
                contentDataCounter++;
            }
            else
            {
                // Padding cells outside the data range show their computed date, disabled.
                calendarLoadContentUIs[i].dateText.text = textValue + "";
                calendarLoadContentUIs[i].SetDisableStatusButton();
            }
        }
        // Run after every cell is placed, because links look up neighbouring cells.
        SetCalendarNavigation();

        initCalender = true;
    }

    /// <summary>
    /// Re-evaluates clickability and the quick-save cursor on the existing cells without rebuilding
    /// dates or handlers. Here the cursor index is the list index, which matches the menu index
    /// InitCalendar uses.
    /// </summary>
    public void RefreshCalenderLoadSlotUI()
    {
        bool havePlayedBefore = false;
        for (int i = 0; i < calendarLoadContent.Count; i++)
        {
            Button tempButton = calendarLoadContent[i].button;
            TG_CalendarLoadUI calendarSlot = calendarLoadContent[i];
            int indexScriptableDailyData = calendarSlot.scriptableDailyData.ingameDayKey;
            tempButton.interactable = TG_Static.profileData != null && TG_Static.profileData.CheckUnlockedDay(indexScriptableDailyData + 1);

            if (TG_Static.profileData != null && !havePlayedBefore)
            {
                string currentContentKey = TG_Static.currentContentData.key;
                if (TG_Static.profileData.GetSpecificChapterData(currentContentKey).QuickSaveData?.CurrentDay == indexScriptableDailyData)
                {
                    calendarSlot.currentDayCursor.gameObject.SetActive(true);
                    calendarSlot.StartBlinkingButtons();
                    quickSaveButtonPositionIndex = i;
                }
                else
                {
                    calendarSlot.currentDayCursor.gameObject.SetActive(false);
                }
            }
            else
            {
                calendarSlot.currentDayCursor.gameObject.SetActive(false);
            }
        }

        SetCalendarNavigation();
    }

    /// <summary>
    /// Up and down step seven grid cells (the same weekday in the previous or next week) until a
    /// cell whose component is enabled. Left and right link to the neighbouring entries in
    /// calendarLoadContent, skipping gap cells. Example: for grid cell 10, up checks 3; down checks
    /// 17, then 24.
    /// </summary>
    public void SetCalendarNavigation()
    {
        int leftIndex;
        int rightIndex;
        Navigation customNav;

        int listCount = calendarLoadContent.Count;
        int cplCount = calendarLoadContentUIs.Length;
        for (int i = 0; i < listCount; i++)
        {
            TG_CalendarLoadUI currentObject = calendarLoadContent[i];

            customNav = new Navigation();
            customNav.mode = Navigation.Mode.Explicit;

            leftIndex = i - 1;
            rightIndex = i + 1;

            int saved_i = currentObject.idxOverallList;
            int idxIterator = saved_i;
            // The loop stops once the index reaches 0 or below.
            while ((idxIterator -= 7) > 0)
            {
                if (calendarLoadContentUIs[idxIterator].enabled)
                {
                    customNav.selectOnUp = calendarLoadContentUIs[idxIterator].button;
                    break;
                }
            }
            idxIterator = saved_i;
            while ((idxIterator += 7) < cplCount)
            {
                if (calendarLoadContentUIs[idxIterator].enabled)
                {
                    customNav.selectOnDown = calendarLoadContentUIs[idxIterator].button;
                    break;
                }
            }
            if (leftIndex >= 0)
                if (calendarLoadContent[leftIndex].enabled)
                    customNav.selectOnLeft = calendarLoadContent[leftIndex].button;
            if (rightIndex < listCount)
                if (calendarLoadContent[rightIndex].enabled)
                    customNav.selectOnRight = calendarLoadContent[rightIndex].button;
            currentObject.button.navigation = customNav;
        }
    }

    /// <summary>
    /// index is the menu index. Hovering the quick-save slot restores its cursor and resyncs
    /// blinking. The hovered day's details are shown, and index is stored for
    /// SelectLastSelectedCalendar.
    /// </summary>
    public void OnHoverCalender(TG_CalendarLoadUI calendarLoadUI, int index)
    {
        if (quickSaveButtonPositionIndex == index)
        {
            calendarLoadUI.SetCurrentDayCursor();
            calendarUIManager.SynchronizeBlinks();
        }

        calendarLoadUI.StopBlinkingButtons();
        calendarLoadUI.StartBlinkingButtons();
        
        calendarUIManager.SetSelectedData(calendarLoadUI.scriptableDailyData);
        currentIndexSelected = index;
    }

    /// <summary>
    /// Stopping the earlier coroutine keeps two fades and state changes from interleaving.
    /// </summary>
    public void OnClickSaveLoad(bool saveMode)
    {
        isSavingMode = saveMode;

        if (openSaveMenu != null)
        {
            StopCoroutine(openSaveMenu);
            openSaveMenu = null;
        }

        openSaveMenu = StartCoroutine(OpenSaveMenu());
    }

    /// <summary>
    /// i is the day key. Save mode saves and closes the menu. Load mode stores the key in
    /// TG_Static, first sets QUITGAME when a game manager exists, switches to the daily cutscene
    /// scene, and returns before CloseSaveMenu.
    /// </summary>
    public void SaveLoadData(int i)
    {
        if (isSavingMode)
        {
            TG_GenericSingelton<TG_GameManager>.Instance.saveLoadInGameManager.SaveGameState(false);
        }
        else
        {
            if (TG_GenericSingelton<TG_GameManager>.Instance != null)
            {
                TG_GenericSingelton<TG_GameManager>.Instance.ChangeGameState(GameState.QUITGAME);
                TG_Static.isLoadGame = i;
                TG_Static.SetScriptableDailyData(i);
                TG_GenericSingelton<TG_ChangeScreen>.Instance.ChangeScreenAsync(TG_Static.SCENE_DAILYCUTSCENE_SCENE, false, true, false, false, 0.6f, 0.3f, 0);
                return;
            }
            else
            {
                TG_Static.isLoadGame = i;
                TG_Static.SetScriptableDailyData(i);
                TG_GenericSingelton<TG_ChangeScreen>.Instance.ChangeScreenAsync(TG_Static.SCENE_DAILYCUTSCENE_SCENE, false, true, false, false, 0.6f, 0.3f, 0);
                return;
            }
        }

        CloseSaveMenu();
    }

    /// <summary>
    /// Rebuilds on first open or when the chapter's content data changed since the last build;
    /// otherwise only refreshes.
    /// </summary>
    void RefreshSlot()
    {
        if (initCalender && lastContentDataSO == TG_Static.currentContentData)
        {
            RefreshCalenderLoadSlotUI();
        }
        else
        {
            InitCalendar();
        }

        calendarUIManager.SetLastPlayedData();
    }

    /// <summary>
    /// The state stays TWEENING until the fade ends. The wait and the tween both run on unscaled
    /// time, so they still advance when the time scale is zero.
    /// </summary>
    IEnumerator OpenSaveMenu()
    {
        TG_GenericSingelton<TG_GameStateManager>.Instance.currentState = TG_GameStateManager.State.TWEENING;
        calendarCanvasPanel.SetActive(true);
        RefreshSlot();

        yield return new WaitForSecondsRealtime(0.1f);
        yield return blackCoverPanel.DOFade(0, 0.6f)
                                    .SetEase(Ease.Linear)
                                    .SetUpdate(UpdateType.Normal, true)
                                    .WaitForCompletion();
        blackCoverPanel.gameObject.SetActive(false);
        TG_GenericSingelton<TG_GameStateManager>.Instance.currentState = TG_GameStateManager.State.CALENDAR_LOAD_GAME;
        // Selection runs only after the state becomes CALENDAR_LOAD_GAME.
        SelectLastPlayedCalendar();
    }

    public void BackToMainMenu()
    {
        EventSystem.current.SetSelectedGameObject(null);
        TG_GenericSingelton<TG_GameStateManager>.Instance.currentState = TG_GameStateManager.State.TWEENING;
        TG_GenericSingelton<TG_MainMenuManager>.Instance.BackToMainMenu();
        // new Color() is fully transparent black, so the fade runs from alpha 0 to 1. This tween,
        // unlike the pause-menu path, does not call SetUpdate for unscaled time.
        blackCoverPanel.color = new Color();
        blackCoverPanel.gameObject.SetActive(true);
        blackCoverPanel.DOFade(1, 0.6f).SetEase(Ease.Linear).OnComplete(
            () =>
            {
                calendarCanvasPanel.SetActive(false);
            });
    }

    /// <summary>
    /// Fades to black on unscaled time. Only when the fade completes does it hide the calendar,
    /// restore MENU_IN_GAME and re-hover the last options button.
    /// </summary>
    public void BackToPauseInGameMenu()
    {
        EventSystem.current.SetSelectedGameObject(null);
        TG_GenericSingelton<TG_GameStateManager>.Instance.currentState = TG_GameStateManager.State.TWEENING;
        blackCoverPanel.color = new Color();
        blackCoverPanel.gameObject.SetActive(true);
        blackCoverPanel.DOFade(1, 0.6f).SetEase(Ease.Linear)
                                       .SetUpdate(UpdateType.Normal, true)
                                       .OnComplete(
            () =>
            {
                calendarCanvasPanel.SetActive(false);
                TG_GenericSingelton<TG_GameStateManager>.Instance.currentState = TG_GameStateManager.State.MENU_IN_GAME;
                TG_GenericSingelton<TG_GameManager>.Instance.optionsUIManager.SetLastButtonHover();
            });
    }

    /// <summary>
    /// The main menu manager takes priority; otherwise the in-game options manager closes the menu
    /// with the current save or load mode.
    /// </summary>
    public void CloseSaveMenu()
    {
        if (TG_GenericSingelton<TG_MainMenuManager>.Instance != null)
        {
            TG_GenericSingelton<TG_MainMenuManager>.Instance.CloseMenu();
        }
        else
        {
            if (TG_GenericSingelton<TG_GameManager>.Instance.optionsUIManager != null)
            {
                TG_GenericSingelton<TG_GameManager>.Instance.optionsUIManager.CloseSaveLoadMenu(isSavingMode);
            }
        }
    }

    /// <summary>
    /// Destroy is deferred to the end of the frame, so the children still exist until then; the
    /// list is replaced rather than cleared.
    /// </summary>
    public void DeleteSaveMenuContent()
    {
        foreach (Transform content in calendarContentParent.transform)
        {
            Destroy(content.gameObject);
        }
        calendarLoadContent = new List<TG_CalendarLoadUI>();
    }

    /// <summary>
    /// With a joystick, focus moves to the quick-save slot. Otherwise selection is cleared so no
    /// button looks focused. calendarLoadContent must not be empty.
    /// </summary>
    public void SelectLastPlayedCalendar()
    {
        if (TG_GenericSingelton<TG_ControllerInputManager>.Instance.CurrentTypeControllerState == TG_ControllerInputManager.ControllerType.JOYSTICK){
            calendarLoadContent[quickSaveButtonPositionIndex].SelectButton();
        }else{
            EventSystem.current.SetSelectedGameObject(null);
        }
    }

    /// <summary>
    /// Same as SelectLastPlayedCalendar, but targets the last hovered slot.
    /// </summary>
    public void SelectLastSelectedCalendar()
    {
        if (TG_GenericSingelton<TG_ControllerInputManager>.Instance.CurrentTypeControllerState == TG_ControllerInputManager.ControllerType.JOYSTICK){
            calendarLoadContent[currentIndexSelected].SelectButton();
        }else{
            EventSystem.current.SetSelectedGameObject(null);
        }
    }
}
