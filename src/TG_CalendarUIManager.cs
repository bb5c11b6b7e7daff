/*
 * Runs the calendar screen of the load-game menu. It wires the back and continue buttons, fills
 * the selected-day panel with a localized date and character portraits, and starts loading the
 * quick save. When a day is chosen, SetSelectedData clears and rebuilds the portraits. Continue
 * sets the game state to TWEENING and opens a popup. Yes runs ContinueGame, which fades to black
 * and changes scene by save status; no runs NoButtonEvent, which restores the calendar state and
 * selection.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class TG_CalendarUIManager : MonoBehaviour 
{
    //---Editor Base---
    //Text
    public Text dateTitleText;
    //Class Component
    public TG_CalendarSelectedDataUI selectedDataUI;
    public TG_CalendarLastPlayedDataUI lastPlayedDataUI;
    //Script
    public TG_MainMenuButtonPanel buttons;
    public TG_SaveMenuManager saveMenuManager;
    /// <summary>
    /// Fallback portrait that GetSelectedDataPictures uses for a character not yet met, or one with
    /// no save icon.
    /// </summary>
    [SerializeField] private Sprite spriteNoCharacterIconSave; 
    //GameObject
    public GameObject characterPictureContainer;
    //Button
    public Button backMainMenuButton;
    //---Secondary Base ---
    public List<Image> characterImageList = new List<Image>();

    void Start()
    {
        // Initialize runs here only if static data is already set up; otherwise it must be called
        // elsewhere. Each call adds one more listener, so calling it twice makes a click run
        // twice.
        if(TG_Static.haveBeenInitialized) Initialize();
    }

    public void Initialize()
    {
        backMainMenuButton.onClick.AddListener(delegate()
        {
            // Any scene other than main menu or in-game leaves the back button with no effect.
            if(TG_Static.currentScene == TG_Static.SCENE_MAIN_MENU) saveMenuManager.BackToMainMenu();
            else if(TG_Static.currentScene == TG_Static.SCENE_INGAME) saveMenuManager.BackToPauseInGameMenu();
        });
        lastPlayedDataUI.continueButton.onClick.AddListener(delegate()
        {
            OnClickContinueButton();
        });
    }

    //----- Set Last Played Data -----
    public void SetLastPlayedData()
    {
        lastPlayedDataUI.InitLastPlayInformation();
    }

    //----- Set Track Cursor on LoadGame Button-----
	public void SelectLoadStory()
    {
        // Only joystick mode moves focus; MouseHover gives the first button the same highlight a
        // mouse would.
        if(TG_GenericSingelton<TG_ControllerInputManager>.Instance.CurrentTypeControllerState == TG_ControllerInputManager.ControllerType.JOYSTICK)
        {
            buttons.buttonList[0].button.Select();
            buttons.buttonList[0].MouseHover();
        }
    }

    //----- Selected Data Manager-----
	public void SetSelectedData(TG_ScriptableDailyData dailyData)
    {
        if(dailyData != null)
        {
            DateTime dailyDateTime = dailyData.InGameDateTime;
            string dayNumber = TG_Static.GetDayNumberFormatLocalization(dailyData.day);
            selectedDataUI.dayNumberText.text = dayNumber;
            string keyValue = TG_Static.currentContentData.key;
            TG_SpecificChapterProfileData specificChapterData = TG_Static.profileData.GetSpecificChapterData(keyValue);
            // The cursor is hidden when a quick save points to another day; with no quick save it
            // keeps its state. Only SynchronizeBlinks turns it back on.
            if(specificChapterData.QuickSaveData != null && specificChapterData.QuickSaveData.CurrentDay != dailyData.ingameDayKey)
            {
                selectedDataUI.currentDayCursor.gameObject.SetActive(false);
            }
            // The name comes from the fixed en-US culture, e.g. "monday", so the localization key
            // does not change with the device language.
            string controllerDayName = dailyDateTime.ToString("dddd",new CultureInfo("en-US")).ToLower();
            string dayName = TG_Static.GetDayLocalization(controllerDayName);
            string dateFormat = TG_Static.GetLongDateFormatLocalization();
            // Placeholder tokens are replaced in turn, so a format with [MONTH] [DAY][ORDINAL],
            // [YEAR] yields month name, day, suffix and year in that order.
            dateFormat = dateFormat.Replace("[YEAR]",dailyDateTime.Year.ToString());
            // DateTime.Month runs 1 to 12 and indexes monthList directly, e.g. March reads
            // monthList[3].
            dateFormat = dateFormat.Replace("[MONTH]",TG_Static.GetMonthLocalization(TG_Static.monthList[dailyDateTime.Month]));
            dateFormat = dateFormat.Replace("[DAY]",dailyDateTime.Day.ToString());
            dateFormat = dateFormat.Replace("[ORDINAL]",TG_Static.SetOrdinalNumber(dailyDateTime.Day));
            dateTitleText.text = dayNumber +"\n"+ dayName +", "+dateFormat;
            selectedDataUI.dayNameText.text =  dayName + ",";
            selectedDataUI.dateText.text = dateFormat;
            ClearCharacterPictures();
            SetSelectedDataPictures(dailyData);
        }
        else
        {
            // With no data, every text and portrait is cleared, so no earlier day stays on screen.
            selectedDataUI.dayNumberText.text = "";
            selectedDataUI.dateText.text = "";
            selectedDataUI.dayNameText.text = "";
            dateTitleText.text = "";
            ClearCharacterPictures();
        }
    }
    
    //----- Synchronyze Blinks -----
    public void SynchronizeBlinks()
    {
        selectedDataUI.currentDayCursor.gameObject.SetActive(true);
    }

    //----- Selected Picture Data -----
    public List<Sprite> GetSelectedDataPictures(int day)
    {
        List<Sprite> pictureList = new List<Sprite>();
        // Returns one sprite per appearing character, in the same order. Unmet or iconless
        // characters get the fallback sprite. The met list is not null-checked here.
        List<TG_ScriptableCharacterData> dailyCharacterData = TG_Static.GetDailyCharacterData(day);
        // Met characters are looked up for day + 1, the same offset SetSelectedDataPictures uses
        // with ingameDayKey.
        List<string> characterMetList = TG_Static.profileData.GetCharacterMetList(day+1);
        for(int i = 0; i<dailyCharacterData.Count; i++)
        {
            TG_ScriptableCharacterData charData = dailyCharacterData[i];
            string characterKeyName = charData.characterNameKey;
            if(characterMetList.Contains(characterKeyName))
            {
                if(charData.characterSaveIcon != null) pictureList.Add(charData.characterSaveIcon);
                else pictureList.Add(spriteNoCharacterIconSave);
            }
            else pictureList.Add(spriteNoCharacterIconSave);
        }
        return pictureList;
    }
    public void SetSelectedDataPictures(TG_ScriptableDailyData dailyData)
    {
        List<TG_ScriptableCharacterData> dailyCharacterData = dailyData.appearingCharacter.charactersAppearing;
        List<string> characterMetList = TG_Static.profileData.GetCharacterMetList(dailyData.ingameDayKey+1);
        // A null met list leaves every portrait on the prefab's default sprite.
        bool characterMetListExist = characterMetList != null;
        for(int i = 0; i<dailyCharacterData.Count; i++)
        {
            // One portrait is made per appearing character, met or not; only met ones with an icon
            // change sprite.
            Image characterPicture = Instantiate(selectedDataUI.picturePrefab,characterPictureContainer.transform).GetComponent<Image>();
            TG_ScriptableCharacterData charData = dailyCharacterData[i];
            string characterKeyName = charData.characterNameKey;
            if(characterMetListExist)
            {
                if(characterMetList.Contains(characterKeyName))
                {
                    if(charData.characterSaveIcon != null) characterPicture.sprite = charData.characterSaveIcon;
                }
            }
        }
    }
    private void ClearCharacterPictures()
    {
        foreach (Transform child in characterPictureContainer.transform)
        {
            // Destroy is deferred to the end of the frame, so the old portraits still exist until
            // then.
            Destroy(child.gameObject);
        }
        characterImageList.Clear();
    }

    #region ----NO BUTTON EVENT-----
    Coroutine noButtonCorutine;
    public void NoButtonEvent()
    {
        // Any pending run is stopped first, so repeated calls leave a single coroutine pending.
        if (noButtonCorutine != null)
        {
            StopCoroutine(noButtonCorutine);
            noButtonCorutine = null;
        }
        noButtonCorutine = StartCoroutine(DoNoButtonEvent());
    }
    IEnumerator DoNoButtonEvent()
    {
        // State and selection are restored only after the current frame ends.
        yield return new WaitForEndOfFrame();
        TG_GenericSingelton<TG_GameStateManager>.Instance.currentState = TG_GameStateManager.State.CALENDAR_LOAD_GAME;
        saveMenuManager.SelectLastSelectedCalendar();
    }
    #endregion

    #region ----ON CLICK CONTINUE BUTTON----
	public void OnClickContinueButton()
    {
        // TWEENING stays set while the popup is open. The yes and no callbacks both move on from
        // it.
        TG_GenericSingelton<TG_GameStateManager>.Instance.currentState = TG_GameStateManager.State.TWEENING;
        string keyValue = TG_Static.currentContentData.key;

        // A cleared game gets a plain confirmation. Any other status gets a preview popup with
        // last-played label, day number, day and clock, joined by newlines.
        if(TG_SaveLoadManager.ValidateQuickSaveData(TG_Static.profileData.GetSpecificChapterData(keyValue).QuickSaveData) == QuickSaveDataStatus.GAME_CLEARED)
        {
            TG_GenericSingelton<TG_PopUpManager>.Instance.SetPopUpConfirmation(ContinueGame,NoButtonEvent,TG_Static.localizer.DirectLocalization("popUpUI/loadGameClearedPopUp"),true,TG_PopUpManager.ConfirmationButton.YES);
        }
        else
        {
            TG_GenericSingelton<TG_PopUpManager>.Instance.SetPopUpLoadLastPlayed(ContinueGame, NoButtonEvent, lastPlayedDataUI.GetLastPlayedPreviewSprite(), TG_Static.localizer.DirectLocalization("popUpUI/loadLastPlayedPopUp"), lastPlayedDataUI.lastPlayedText.text + "\n"+lastPlayedDataUI.dayNumberText.text + "\n"+lastPlayedDataUI.dayText.text + "\n"+lastPlayedDataUI.clockText.text,true, TG_PopUpManager.ConfirmationButton.YES);
        }
    }

    public void ContinueGame()
    {
        StartCoroutine(DOContinueGame());
    }
    IEnumerator DOContinueGame()
    {
        // The cover starts transparent and fades to opaque over 0.6 s. Independent update keeps
        // the fade running when timeScale is 0.
        saveMenuManager.blackCoverPanel.color = new Color(0,0,0,0);
        saveMenuManager.blackCoverPanel.gameObject.SetActive(true);
        yield return saveMenuManager.blackCoverPanel.DOFade(1f,0.6f).SetUpdate(UpdateType.Normal,true).WaitForCompletion();
        string keyValue = TG_Static.currentContentData.key;
        TG_SpecificChapterProfileData specificChapterData = TG_Static.profileData.GetSpecificChapterData(keyValue);
        // The status is validated again after the fade, and that result picks the scene.
        QuickSaveDataStatus status = TG_SaveLoadManager.ValidateQuickSaveData(specificChapterData.QuickSaveData);
        Debug.Log("status : "+status.ToString());
        // No quick save or a cleared game restarts from the opening scene.
        if(status == QuickSaveDataStatus.NULL || status == QuickSaveDataStatus.GAME_CLEARED)
        {
            // One frame passes before the scene change.
            yield return null;
            TG_GenericSingelton<TG_ChangeScreen>.Instance.ChangeScreenAsync(TG_Static.SCENE_OPENING_SCENE);
        }
        else
        {
            if(status == QuickSaveDataStatus.VALID)
            {
                TG_Static.SetScriptableDailyData(specificChapterData.QuickSaveData.CurrentDay);
                Debug.Log("normal load!!");
                // Only the VALID path sets isLoadGame; the two jump cases leave it as it was.
                TG_Static.isLoadGame = int.MaxValue;
            }
            else if(status == QuickSaveDataStatus.JUMP_TO_FARTHEST_REACHED_DAY)
            {
                // The day is chosen from the farthest day reached minus one, e.g. MaxDayReached 5
                // loads day key 4.
                TG_Static.SetScriptableDailyData(specificChapterData.MaxDayReached-1);
            }
            else if(status == QuickSaveDataStatus.JUMP_TO_DAY_START)
            {
                TG_Static.SetScriptableDailyData(specificChapterData.QuickSaveData.CurrentDay);
            }
            yield return null;
            // Every non-null, non-cleared status reaches this in-game load after one frame's wait.
            TG_GenericSingelton<TG_ChangeScreen>.Instance.ChangeScreenAsync(TG_Static.SCENE_INGAME,false,true);
        }
    }
    #endregion
}
