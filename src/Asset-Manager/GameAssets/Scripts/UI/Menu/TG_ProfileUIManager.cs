/*
 * Builds and runs the profile selection screen: it fills three slots from saved profile data,
 * links them for left/right navigation, and routes controller buttons to the selected slot.
 * OpenProfilePanel starts OpenProfileSelect, which builds the list with InitProfileList, fades a
 * black cover out, wires navigation and focuses the first slot. The back, close and back-to-menu
 * paths fade the cover back in, then hide the panel and destroy the slots. profileSlotUIList and
 * currentSelected are shared by all of these. SetCurrentSelected must run before the button
 * handlers or SetSelectedButton can act.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class TG_ProfileUIManager : TG_GenericSingelton<TG_ProfileUIManager>
{
    /// <summary>
    /// Localization term for the text of the delete confirmation pop-up.
    /// </summary>
    private const string TERM_POP_UP_PROFILE = "popUpUI/confirmationDeletePopUp"; 
    /// <summary>
    /// Localization term for the last-saved label; its [VALUE] placeholder is replaced with the
    /// formatted date and time.
    /// </summary>
    private const string TERM_LASTPLAYED_PROFILE = "popUpUI/loadGamePopUp";
    
    [SerializeField] private TG_ChangeProfileButton changeProfileButton;
    public Text welcomeProfileText;

    public GameObject profileSelectCanvasPanel;
    public GameObject profileSloatUIPrefab;
    public Transform profileListContainer;
    
    public Button backButton;
    public Image blackCoverPanel;
    
    private TG_ProfileSlotFlipUI currentSelected;
    
    /// <summary>
    /// Localized last-saved template, refreshed on each InitProfileList call.
    /// </summary>
    private string LASTPLAYED_LOC;

    /// <summary>
    /// Running OpenProfileSelect coroutine, kept so that a second open can stop it first.
    /// </summary>
    Coroutine openCanvasPanelCoroutine;
    private void Start()
    {
        // The back button is only wired once TG_Static reports initialization.
        if (TG_Static.haveBeenInitialized)
        {
            if(blackCoverPanel != null) blackCoverPanel.gameObject.SetActive(true);
            backButton.onClick.AddListener(() =>
            {
                TG_MainMenuManager.Instance.ShowPressAnyKey();
                blackCoverPanel.gameObject.SetActive(true);
                // new Color() has zero alpha, so the cover fades from fully transparent to opaque
                // over 0.6 seconds before the panel is hidden.
                blackCoverPanel.color = new Color();
                blackCoverPanel.DOFade(1, .6f).SetEase(Ease.Linear).OnComplete(() =>
                {
                    profileSelectCanvasPanel.SetActive(false);
                    ClearAllProfileItem();
                    TG_GameStateManager.Instance.currentState = TG_GameStateManager.State.PRESS_ANY_KEY;
                });
            });
        }
    }

    public void ProfileNormalBuild()
    {
        changeProfileButton.gameObject.SetActive(true);
        welcomeProfileText.gameObject.SetActive(true);
        // Clicking change profile sets the TWEENING state before the main menu manager opens
        // profile selection with a 0.6 second duration.
        changeProfileButton.AddButtonOnClick(() =>
        {
            TG_GameStateManager.Instance.currentState = TG_GameStateManager.State.TWEENING;
            TG_MainMenuManager.Instance.OpenSelectProfile(0.6f);
        }, false);

        // Change Profile Text
        UpdateProfileNameUI();
    }
    
    public void ProfileDemoExpoBuild()
    {
        changeProfileButton.gameObject.SetActive(false);
        welcomeProfileText.gameObject.SetActive(false);
    }

    public void InitProfileList()
    {
        // Existing slots are removed first, so opening the screen again does not stack a second
        // set of three slots.
        ClearAllProfileItem();
        
        // Get LastPlayed Term
        LASTPLAYED_LOC = TG_Static.localizer.DirectLocalization(TERM_LASTPLAYED_PROFILE);
        // if empty, will have default localization
        if (string.IsNullOrWhiteSpace(LASTPLAYED_LOC))
            LASTPLAYED_LOC = "Last Saved [VALUE]";

        TG_ProfileData currentPlayingProfile = TG_Static.profileData;
        bool haveCurrentPlaying = currentPlayingProfile != null;
        // Set once a slot matches the playing profile, so at most one slot shows the
        // current-playing marker.
        bool alreadyCurrentPlaying = false;
        
        // Instantiate Profile List
        for (int i = 0; i < 3; i++)
        {
            // A per-iteration copy, so each delete callback captures its own slot index and not
            // the final loop value.
            int currentIndex = i;
            profileSlotUIList.Add(Instantiate(profileSloatUIPrefab, profileListContainer).GetComponent<TG_ProfileSlotFlipUI>());
            TG_ProfileSlotFlipUI profileSlotUI = profileSlotUIList[currentIndex];
            profileSlotUI.SetMenuIndex(currentIndex);
            
            TG_ProfileData data = TG_SaveLoadManager.LoadProfileData(currentIndex);
            if (data != null)
            {
                string dateString = TG_Static.GetShortDateFormatLocalization();

                // Set last save time
                DateTime creationTime;
                // Profiles that were never saved show their creation time instead.
                if (string.IsNullOrEmpty(data.LastSaveTime))
                    creationTime = TG_Static.ConvertStringToDateTime(data.ProfileCreationTime);
                else
                    creationTime = TG_Static.ConvertStringToDateTime(data.LastSaveTime);

                // Merging all term value
                dateString = dateString.Replace("[YEAR]", creationTime.Year.ToString());
                dateString = dateString.Replace("[MONTH]", creationTime.Month.ToString());
                dateString = dateString.Replace("[DAY]", creationTime.Day.ToString());
                // Example: a save on day 3 fills [DAY] with 3 and [ORDINAL] with whatever
                // SetOrdinalNumber(3) returns.
                dateString = dateString.Replace("[ORDINAL]", TG_Static.SetOrdinalNumber(creationTime.Day));

                // add time
                string dateTimeString = "\n" + dateString + " " + creationTime.ToString("hh:mm:ss tt");

                // Assign last save time with localized
                string lastSaveText = LASTPLAYED_LOC.Replace("[VALUE]", dateTimeString);
    
                profileSlotUI.SetProfileNameText(data.ProfileName);
                profileSlotUI.SetInformationProfileText(lastSaveText);
                profileSlotUI.InitProfileData(data, () =>
                {
                    DeleteProfileAction(data, profileSlotUI, currentIndex);
                });

                // The slider gets the profile's game progression divided by the number of
                // achievement entries.
                profileSlotUI
                    .SetProgressSlider(data.CalculateGameProgression() / TG_AchievementManager.achievementDataList.Length);
                
                // Set Last Played Indicator
                if(!alreadyCurrentPlaying)
                {
                    // Example: if the playing profile's id matches slot 1, slot 1 is marked and
                    // slot 2 is cleared without being compared.
                    bool isCurrentPlaying = haveCurrentPlaying &&
                                            currentPlayingProfile.IdProfileData == data.IdProfileData;
                    alreadyCurrentPlaying = isCurrentPlaying;
                    profileSlotUI.SetCurrentPlaying(isCurrentPlaying);
                }
                else
                    profileSlotUI.SetCurrentPlaying(false);
            }
            else
            {
                // An empty save index becomes a create-new slot at the same index.
                profileSlotUI.InitCreateNewProfile(i);
            }
        }

        UpdateProfileNameUI();
    }

    private void DeleteProfileAction(TG_ProfileData data, TG_ProfileSlotFlipUI profileSlotUI, int index)
    {
        // First callback runs on confirm: it deletes the save, turns the slot into a create-new
        // slot and restores focus. The second callback only restores focus. The call passes NO as
        // the confirmationButton argument.
        TG_PopUpManager.Instance.SetPopUpConfirmation(() =>
        {
            TG_SaveLoadManager.DeleteProfileData(data);
                        
            profileSlotUI.InitCreateNewProfile(index);
            
            SetSelectedButton();
        }, SetSelectedButton, TG_Static.localizer.DirectLocalization(TERM_POP_UP_PROFILE),
            confirmationButton: TG_PopUpManager.ConfirmationButton.NO);
    }
    
    public void UpdateProfileNameUI()
    {
        // Change Profile Text
        string welcomeString = TG_Static.localizer.DirectLocalization("generalUI/welcome");
        if(string.IsNullOrEmpty(welcomeString))
            welcomeString = "Welcome";
        
        // With no profile loaded, the null-conditional yields an empty name and the text ends with
        // a comma and space.
        welcomeProfileText.text = welcomeString + ", " + TG_Static.profileData?.ProfileName;
    }

    public void OpenProfilePanel()
    {
        // Stops an earlier open still in progress so two coroutines cannot build the list and fade
        // the cover at the same time.
        if(openCanvasPanelCoroutine != null)
            StopCoroutine(openCanvasPanelCoroutine);
        openCanvasPanelCoroutine = StartCoroutine(OpenProfileSelect());
    }

    /// <summary>
    /// The list is built while the cover is still opaque, and input focus and the SELECT_PROFILE
    /// state come only after the 0.6 second fade finishes.
    /// </summary>
    public IEnumerator OpenProfileSelect()
    {
        profileSelectCanvasPanel.SetActive(true);
        
        InitProfileList();

        yield return new WaitForSeconds(.1f);
        yield return blackCoverPanel.DOFade(0, .6f).SetEase(Ease.Linear).WaitForCompletion();
        blackCoverPanel.gameObject.SetActive(false);

        SetNavigation();

        
        TG_GameStateManager.Instance.currentState = TG_GameStateManager.State.SELECT_PROFILE;

        StopCoroutine(openCanvasPanelCoroutine);
    }

    /// <summary>
    /// Clears focus and sets TWEENING so input is ignored during the fade. The panel is hidden and
    /// the slots are destroyed only when the cover is fully opaque.
    /// </summary>
    public void BackToMainMenu()
    {
        EventSystem.current.SetSelectedGameObject(null);
        TG_GameStateManager.Instance.currentState = TG_GameStateManager.State.TWEENING;
        TG_MainMenuManager.Instance.BackToMainMenu();
        
        blackCoverPanel.gameObject.SetActive(true);
        blackCoverPanel.color = new Color();
        blackCoverPanel.DOFade(1, .6f).SetEase(Ease.Linear).OnComplete(() =>
        {
            profileSelectCanvasPanel.SetActive(false);
            ClearAllProfileItem();
        });
    }

    /// <summary>
    /// Same fade-out as BackToMainMenu, but without calling the main menu manager.
    /// </summary>
    public void CloseProfileSelect()
    {
        EventSystem.current.SetSelectedGameObject(null);
        TG_GameStateManager.Instance.currentState = TG_GameStateManager.State.TWEENING;

        blackCoverPanel.gameObject.SetActive(true);
        blackCoverPanel.color = new Color();
        blackCoverPanel.DOFade(1, .6f).SetEase(Ease.Linear).OnComplete(() =>
        {
            profileSelectCanvasPanel.SetActive(false);
            ClearAllProfileItem();
        });
    }

    public void ClearAllProfileItem()
    {
        // Destroy is deferred to the end of the frame, so the old children still exist until then.
        // The list is replaced at once, so later code never touches the old slots.
        foreach (Transform item in profileListContainer.transform)
        {
            Destroy(item.gameObject);
        }

        profileSlotUIList = new List<TG_ProfileSlotFlipUI>();
    }

    public GameObject changeProfilePanel;
    public void HideProfileMenu()
    {
        changeProfilePanel.SetActive(false);
    }

    public void ShowProfileMenu()
    {
        changeProfilePanel.SetActive(true);
    }

    public List<TG_ProfileSlotFlipUI> profileSlotUIList = new List<TG_ProfileSlotFlipUI>();

    /// <summary>
    /// Explicit navigation links each slot to its neighbours without wrapping. With three slots,
    /// slot 0 has only a right link, slot 1 has both, and slot 2 has only a left link.
    /// </summary>
    private void SetNavigation()
    {
        int upperBound = profileSlotUIList.Count;
        
        for (int i = 0; i < upperBound; i++)
        {
            int leftIndex = i - 1;
            int rightIndex = i + 1;

            Navigation listMainMenuUINavigation = new Navigation();
            listMainMenuUINavigation.mode = Navigation.Mode.Explicit;
            
            if (leftIndex >= 0)
                listMainMenuUINavigation.selectOnLeft = profileSlotUIList[leftIndex].button;

            if (rightIndex < upperBound)
                listMainMenuUINavigation.selectOnRight = profileSlotUIList[rightIndex].button;

            profileSlotUIList[i].button.navigation = listMainMenuUINavigation;
        }

        SelectFirstButton();
    }

    /// <summary>
    /// Needs at least one slot in the list, because index 0 is read directly.
    /// </summary>
    public void SelectFirstButton()
    {
        TG_GameStateManager.Instance.currentState = TG_GameStateManager.State.SELECT_PROFILE;
        profileSlotUIList[0].SelectButton();
        if (TG_ControllerInputManager.Instance.CurrentTypeControllerState == TG_ControllerInputManager.ControllerType.JOYSTICK)
            FlipAnotherButton();
    }

    /// <summary>
    /// currentSelected must have been set through SetCurrentSelected, or the SelectButton call has
    /// no target.
    /// </summary>
    public void SetSelectedButton()
    {
        TG_GameStateManager.Instance.currentState = TG_GameStateManager.State.SELECT_PROFILE;
        currentSelected.SelectButton();
        if (TG_ControllerInputManager.Instance.CurrentTypeControllerState == TG_ControllerInputManager.ControllerType.JOYSTICK)
            FlipAnotherButton();
    }

    /// <summary>
    /// Flips every slot other than the selected one whose GetStatusOpen() is true back to its info
    /// side, leaving only the selected slot open.
    /// </summary>
    public void FlipAnotherButton()
    {
        for (int i = 0; i < profileSlotUIList.Count; i++)
        {
            TG_ProfileSlotFlipUI slot = profileSlotUIList[i];
            if (slot != currentSelected && slot.GetStatusOpen())
                slot.FlipToInfoAnimation(null);
        }
    }

    /// <summary>
    /// index must be inside profileSlotUIList.
    /// </summary>
    public void SetCurrentSelected(int index)
    {
        currentSelected = profileSlotUIList[index];
    }

    public TG_ProfileSlotFlipUI GetCurrentSelectedProfileButton()
    {
        return currentSelected;
    }

    public void HandleAButtonCurrentSelectProfileButton()
    {
        // Acts only on an existing selected slot that is open, not animating and interactable. It
        // then fires that slot's load button.
        if(currentSelected && currentSelected.GetStatusOpen() && !currentSelected.GetStausAnimating() && currentSelected.button.interactable)
        {
            currentSelected.loadProfileButton.button.onClick.Invoke();
        }
    }
    
    public void HandleBButtonCurrentSelectProfileButton()
    {
        // Same guards as the A handler, but it fires the slot's own button.
        if(currentSelected && currentSelected.GetStatusOpen() && !currentSelected.GetStausAnimating() && currentSelected.button.interactable)
        {
            currentSelected.button.onClick.Invoke();
        }
    }
    
    public void HandleXButtonCurrentSelectProfileButton()
    {
        // Gated on the delete button's interactable flag instead of the slot button's.
        if(currentSelected && currentSelected.GetStatusOpen() && !currentSelected.GetStausAnimating() && currentSelected.deleteProfileButton.button.interactable)
        {
            currentSelected.deleteProfileButton.button.onClick.Invoke();
        }
    }
}
