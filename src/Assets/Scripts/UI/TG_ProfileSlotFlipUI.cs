/*
 * Runs one profile slot card in the profile selection screen, which shows either a "create new
 * profile" face or an existing profile that flips between an info face and an options face with
 * load and delete buttons. InitCreateNewProfile and InitProfileData choose the face, set
 * indexButton and replace the card's click handler. Clicking an existing profile flips the card
 * through coroutines that shrink one panel's X scale to 0 and grow the other back to normal size.
 * isAnimating blocks overlapping flips, and isOpen records which face is showing. Hover handlers
 * slide the info panel or show a highlight and report the selected index to TG_ProfileUIManager.
 */
using System;
using DG.Tweening;
using I2.Loc;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class TG_ProfileSlotFlipUI : TG_Button {

    #region Parameter properties

    [Header("Profile Info Content")]
    [SerializeField] private GameObject infoContentPanel;
    [SerializeField] private GameObject currentPlayingPanel;
    [SerializeField] private GameObject profilePanel;
    [SerializeField] private GameObject createNewProfilePanel;
    [SerializeField] private Image hoverInfoImage;
    [SerializeField] private Text profileNameText;
    [SerializeField] private Text informationText;
    [SerializeField] private Slider progressSlider;
    [SerializeField] public TG_Button loadProfileButton;
    [SerializeField] public TG_Button deleteProfileButton;
    [SerializeField] private Sprite loadProfileBackground;
    [SerializeField] private Sprite createNewBackground;

    [Space(5)]
    [Header("Animation")]
    [SerializeField] private float offsetAnimation = 20f;
    [SerializeField] private Vector3 normalSizeAnimation = new Vector3(1f, 1f, 1f);
    [SerializeField] private Vector3 scaleSizeAnimation = new Vector3(1.2f, 1.2f, 1f);


    [Space(5)]
    [Header("Options Profile Info Content")]
    [SerializeField] private GameObject optionsContentPanel;
    [SerializeField] private Image hoverOptionsInfoImage;

    private Vector2 defaultPosition;
    /// <summary>
    /// True while a flip coroutine runs. Both flip methods return early while it is set.
    /// </summary>
    private bool isAnimating;
    /// <summary>
    /// Becomes true only after the options face has fully grown, and false after the info face has.
    /// </summary>
    public bool isOpen;

    #endregion
    //===============================================================================================
    // touch method
    //===============================================================================================  
    protected override void MouseHoverEvent() {
        base.MouseHoverEvent();

        if (isOpen) {
            hoverOptionsInfoImage.gameObject.SetActive(true);
        }
        else {
            button.OnSelect(null);
            button.Select();

            hoverInfoImage.gameObject.SetActive(true);
            // Killing first makes the new slide replace one still in flight instead of competing
            // with it.
            infoContentPanel.transform.DOKill();
            infoContentPanel.transform.DOLocalMoveY(-offsetAnimation, .3f);

            // Reports this card's index as the current selection to the profile manager.
            TG_GenericSingelton<TG_ProfileUIManager>.Instance.SetCurrentSelected(indexButton);
        }
    }

    public override void MouseUnHoverEvent() {
        base.MouseUnHoverEvent();

        if (isOpen) {
            hoverOptionsInfoImage.gameObject.SetActive(false);

        }
        else {
            hoverInfoImage.gameObject.SetActive(false);

            button.OnSelect(null);
            infoContentPanel.transform.DOKill();
            infoContentPanel.transform.DOLocalMoveY(0, .3f);
        }
    }

    public void InitDeleteProfileButtonClick(Action action) {
        // Clears old handlers so that only the given action runs on a delete click.
        deleteProfileButton.button.onClick.RemoveAllListeners();
        deleteProfileButton.ButtonOnClickEvent();
        deleteProfileButton.button.onClick.AddListener(() => {
            action.Invoke();
        });
    }

    public void InitCreateNewProfile(int index = 0) {
        button.image.sprite = createNewBackground;
        profilePanel.SetActive(false);
        createNewProfilePanel.SetActive(true);

        indexButton = index;

        button.onClick.RemoveAllListeners();
        // Closes profile selection and opens name entry for this slot's index.
        button.onClick.AddListener(() => {
            TG_GenericSingelton<TG_ProfileUIManager>.Instance.CloseProfileSelect();
            TG_GenericSingelton<TG_MainMenuManager>.Instance.ShowEnterName(indexButton);
        });

        deleteProfileButton.button.interactable = false;


        // An open card is flipped back to its info face so the create-new face is not hidden
        // behind options.
        if (isOpen) {
            FlipToInfoAnimation(SelectInfoButton);
        }
    }

    public void InitProfileData(TG_ProfileData profileData, Action deleteAction) {
        button.image.sprite = loadProfileBackground;
        createNewProfilePanel.SetActive(false);
        profilePanel.SetActive(true);

        // The slot index comes from the profile's id string, so "2" gives index 2. Int32.Parse
        // throws on an id that is not a number.
        int number = Int32.Parse(profileData.IdProfileData);
        indexButton = number;

        button.onClick.RemoveAllListeners();
        if (TG_Static.drmFreeLoad) {
            button.onClick.AddListener(() => {
                OnClikButton();
            });
        }
        else {
            button.onClick.AddListener(() => {
                // Without DRM-free loading, only a profile whose player id matches the current one
                // can be opened. Any other profile shows a pop-up whose "yes" sends the player to
                // name entry for this slot.
                if (profileData.PlayerIdProfileData == TG_SaveLoadManager.PLAYERID) {
                    OnClikButton();
                }
                else {
                    TG_GenericSingelton<TG_PopUpManager>.Instance.SetPopUpConfirmation(() => {
                        TG_GenericSingelton<TG_ProfileUIManager>.Instance.BackToMainMenu();
                        TG_GenericSingelton<TG_MainMenuManager>.Instance.ShowEnterName(indexButton);
                    }, () => {
                        TG_GenericSingelton<TG_ProfileUIManager>.Instance.SetSelectedButton();
                    }, TG_Static.localizer.DirectLocalization("popUpUI/couldntLoadProfileDataPopUp"), true);
                }
            });
        }

        deleteProfileButton.AddButtonOnClick(() => {
            deleteAction.Invoke();
        }, true);
        loadProfileButton.AddButtonOnClick(LoadProfile, true);

        infoContentPanel.SetActive(true);
        infoContentPanel.transform.localScale = normalSizeAnimation;
        optionsContentPanel.SetActive(false);
        // The options face starts collapsed at X scale 0 with Y from scaleSizeAnimation, so the
        // first flip grows it from (0, 1.2, 1) to normal size.
        optionsContentPanel.transform.localScale = new Vector3(0f, scaleSizeAnimation.y, 1f);
        isOpen = false;
        button.interactable = true;
    }


    private void LoadProfile() {
        // Resets the hover visuals before the profile screen is left.
        MouseUnHoverEvent();
        TG_SaveLoadManager.LoadProfile(indexButton);
        TG_GenericSingelton<TG_ProfileUIManager>.Instance.UpdateProfileNameUI();
        TG_GenericSingelton<TG_ProfileUIManager>.Instance.BackToMainMenu();
        TG_AchievementManager.UpdateAchievementCurrentProfileData();
    }

    public void FlipToOptionAnimation(Action onComplete = null) {
        if (isAnimating) { return; }

        // Calls the manager's FlipAnotherButton before this card starts its own flip.
        TG_GenericSingelton<TG_ProfileUIManager>.Instance.FlipAnotherButton();
        StartCoroutine(DoFilpToOptionAnimation(onComplete));
    }

    IEnumerator DoFilpToOptionAnimation(Action onComplete = null) {
        isAnimating = true;
        button.interactable = false;
        // The info face shrinks horizontally over 0.3 seconds and is hidden only after the tween
        // completes.
        yield return infoContentPanel.transform.DOScaleX(0, .3f).WaitForCompletion();

        infoContentPanel.SetActive(false);
        infoContentPanel.transform.localScale = new Vector3(0f, 1f, 1f);

        optionsContentPanel.SetActive(true);
        yield return optionsContentPanel.transform.DOScale(normalSizeAnimation, .3f).WaitForCompletion();

        isAnimating = false;
        isOpen = true;

        // The card, delete and load buttons become clickable again only once the options face is
        // fully shown.
        button.interactable = true;
        deleteProfileButton.button.interactable = true;
        loadProfileButton.button.interactable = true;

        onComplete?.Invoke();
    }

    public void FlipToInfoAnimation(Action onComplete = null) {
        if (isAnimating) { return; }

        StartCoroutine(DoFilpToInfoAnimation(onComplete));
    }

    IEnumerator DoFilpToInfoAnimation(Action onComplete = null) {
        // Load and delete are disabled first, so they cannot be clicked while the options face
        // closes.
        deleteProfileButton.button.interactable = false;
        loadProfileButton.button.interactable = false;

        isAnimating = true;
        button.interactable = false;
        yield return optionsContentPanel.transform.DOScaleX(0, .3f).WaitForCompletion();



        optionsContentPanel.SetActive(false);
        // Leaves the options face collapsed to X scale 0, ready for the next open to grow it back.
        optionsContentPanel.transform.localScale = new Vector3(0f, 1f, 1f);

        infoContentPanel.SetActive(true);
        yield return infoContentPanel.transform.DOScale(normalSizeAnimation, .3f).WaitForCompletion();

        isAnimating = false;
        isOpen = false;
        button.interactable = true;

        onComplete?.Invoke();
    }

    private void OnClikButton() {
        // Toggles the card. Either way, SelectInfoButton runs after the flip completes.
        if (isOpen) {
            FlipToInfoAnimation(SelectInfoButton);
        }
        else {
            FlipToOptionAnimation(SelectInfoButton);
        }
    }

    public void SelectInfoButton() {
        // Replays the hover state only for joystick input, so the flipped card stays visibly
        // selected.
        if (TG_GenericSingelton<TG_ControllerInputManager>.Instance.CurrentTypeControllerState == TG_ControllerInputManager.ControllerType.JOYSTICK) {
            MouseHoverEvent();
        }
    }

    public void SetCurrentPlaying(bool active) {
        currentPlayingPanel.SetActive(active);
    }

    public void SetProfileNameText(string text) {
        profileNameText.text = text;
    }

    public void SetInformationProfileText(string text) {
        informationText.text = text;
    }

    public void SetProgressSlider(float value) {
        progressSlider.value = value;
    }

    public bool GetStatusOpen() { return isOpen; }

    public bool GetStausAnimating() { return isAnimating; }
}
