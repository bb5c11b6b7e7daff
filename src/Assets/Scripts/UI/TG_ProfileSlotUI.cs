/*
 * Drives one profile selection slot, which shows either an empty "create new" state or a saved
 * profile and wires its clicks to match. Hovering slides the content panel down and reports this
 * slot's index to the profile UI manager. Unhovering slides the panel back. InitCreateNewProfile
 * or InitProfileData sets the sprite, the visible panel, indexButton and the click listeners. Each
 * clears the earlier listeners first, so one slot can be switched between states. A successful
 * load runs a fixed chain of calls: load by index, refresh the continue button and profile name,
 * return to the main menu, then update achievements.
 */
using System;
using DG.Tweening;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class TG_ProfileSlotUI : TG_Button {
    #region Parameter properties
    [SerializeField] private GameObject contentPanel;
    [SerializeField] private GameObject currentPlayingPanel;
    [SerializeField] private GameObject profilePanel;
    [SerializeField] private GameObject createNewProfilePanel;
    [SerializeField] private Image hoverImage;
    [SerializeField] private Text profileNameText;
    [SerializeField] private Text informationText;
    [SerializeField] private Slider progressSlider;
    [SerializeField] public TG_Button deleteProfileButton;
    [SerializeField] private Sprite loadProfileBackground;
    [SerializeField] private Sprite createNewBackground;
    /// <summary>
    /// Local Y distance the content panel drops on hover; both tweens take 0.3 seconds.
    /// </summary>
    [SerializeField] private float offsetAnimation = 20f;

    private Vector2 defaultPosition;
    #endregion
    //===============================================================================================
    // touch method
    //===============================================================================================  
    protected override void MouseHoverEvent() {
        base.MouseHoverEvent();

        hoverImage.gameObject.SetActive(true);
        // Killing the running tween first stops a quick hover and unhover pair from fighting over
        // the panel position.
        contentPanel.transform.DOKill();
        contentPanel.transform.DOLocalMoveY(-offsetAnimation, .3f);

        // indexButton comes from whichever Init method ran last.
        TG_GenericSingelton<TG_ProfileUIManager>.Instance.SetCurrentSelected(indexButton);
    }

    public override void MouseUnHoverEvent() {
        base.MouseUnHoverEvent();

        hoverImage.gameObject.SetActive(false);
        contentPanel.transform.DOKill();
        contentPanel.transform.DOLocalMoveY(0, .3f);
    }

    public void InitDeleteProfileButtonClick(Action action) {
        // Clearing before adding leaves only the given action attached, even after repeated calls.
        deleteProfileButton.button.onClick.RemoveAllListeners();
        deleteProfileButton.ButtonOnClickEvent();
        deleteProfileButton.button.onClick.AddListener(()=>{
            action.Invoke();
        });
    }

    public void InitCreateNewProfile(int index = 0) {
        button.image.sprite = createNewBackground;
        profilePanel.SetActive(false);
        createNewProfilePanel.SetActive(true);

        // The lambda below reads indexButton when clicked rather than when it is created, so a
        // later Init on this slot changes the target.
        indexButton = index;
        Debug.Log("new profile!!!");
        button.onClick.RemoveAllListeners();
        button.onClick.AddListener(()=> {
            TG_GenericSingelton<TG_ProfileUIManager>.Instance.CloseProfileSelect();
            TG_GenericSingelton<TG_MainMenuManager>.Instance.ShowEnterName(indexButton);
        });
        // Delete is hidden here and shown again only in InitProfileData.
        deleteProfileButton.gameObject.SetActive(false);
    }

    public void InitProfileData(TG_ProfileData profileData, Action deleteAction) {
        button.image.sprite = loadProfileBackground;
        createNewProfilePanel.SetActive(false);
        profilePanel.SetActive(true);

        // IdProfileData must be an integer string: "3" gives index 3, while null, empty or
        // non-numeric text makes Int32.Parse throw before any listener is set.
        int number = Int32.Parse(profileData.IdProfileData);
        indexButton = number;

        button.onClick.RemoveAllListeners();
        // With drmFreeLoad set, any profile loads. Otherwise the stored player id must equal
        // PLAYERID.
        if (TG_Static.drmFreeLoad) {
            button.onClick.AddListener(() => {
                // Resets the hover image and position before the menu closes.
                MouseUnHoverEvent();


                TG_SaveLoadManager.LoadProfile(indexButton);
                TG_GenericSingelton<TG_MainMenuManager>.Instance.SetContinueButton();
                TG_GenericSingelton<TG_ProfileUIManager>.Instance.UpdateProfileNameUI();
                TG_GenericSingelton<TG_ProfileUIManager>.Instance.BackToMainMenu();
                TG_AchievementManager.UpdateAchievementCurrentProfileData();
            });
        }
        else {
            button.onClick.AddListener(() => {
                if (profileData.PlayerIdProfileData == TG_SaveLoadManager.PLAYERID) {
                    MouseUnHoverEvent();
                    TG_SaveLoadManager.LoadProfile(indexButton);
                    TG_GenericSingelton<TG_MainMenuManager>.Instance.SetContinueButton();
                    TG_GenericSingelton<TG_ProfileUIManager>.Instance.UpdateProfileNameUI();
                    TG_GenericSingelton<TG_ProfileUIManager>.Instance.BackToMainMenu();
                    TG_AchievementManager.UpdateAchievementCurrentProfileData();
                }
                else {
                    // On an id mismatch, confirming returns to the main menu and opens name entry
                    // for this slot index. Cancelling restores the selection.
                    TG_GenericSingelton<TG_PopUpManager>.Instance.SetPopUpConfirmation(() => {
                        TG_GenericSingelton<TG_ProfileUIManager>.Instance.BackToMainMenu();
                        TG_GenericSingelton<TG_MainMenuManager>.Instance.ShowEnterName(indexButton);
                    },() => {
                        TG_GenericSingelton<TG_ProfileUIManager>.Instance.SetSelectedButton();
                    },TG_Static.localizer.DirectLocalization("popUpUI/couldntLoadProfileDataPopUp"), true);
                }
            });
        }

        // Saved profiles get a delete button whose listeners are replaced on each call, like the
        // main button.
        deleteProfileButton.gameObject.SetActive(true);
        deleteProfileButton.button.onClick.RemoveAllListeners();
        deleteProfileButton.button.onClick.AddListener(() =>{
            deleteAction.Invoke();
        });
    }

    public void SetCurrentPlaying(bool active) {
        currentPlayingPanel.SetActive(active);
    }


    public void SetProfileNameText(string text) {
        profileNameText.text = text;
    }

    public void SetInformationProfileText(string text){
        informationText.text = text;
    }

    public void SetProgressSlider(float value){
        // Unity's Slider clamps the assigned value to its min and max range.
        progressSlider.value = value;
    }
}
