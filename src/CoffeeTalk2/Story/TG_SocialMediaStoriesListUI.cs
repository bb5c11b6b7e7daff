/*
 * Fills one entry of a social media stories list from a StoriesModel and keeps that entry's like
 * and notification state. InitStoriesListUI copies the profile, text, optional image and like text
 * into the UI, then wires the entry button and a like toggle. The likeStatus field picks which
 * sprite and hover SpriteState the like button shows. GetUIStatusData packs the key, like state
 * and notification visibility into TG_StoriesSaveData. The like button does nothing until
 * InitStoriesListUI has attached its listener.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

using _TorroVia.CoffeeTalk2;

public class TG_SocialMediaStoriesListUI : MonoBehaviour
{
    [SerializeField] private string storiesKey;
    [SerializeField] private Button storiesListButton = default;
    [SerializeField] private Image photoProfile = default;
    [SerializeField] private Text profileNameText = default;
    [SerializeField] private TextMeshProUGUI storiesText = default;
    [SerializeField] private Image storiesImageContainer = default;
    [SerializeField] private Image storiesImage = default;
    [SerializeField] private Button likeButton = default;
    [SerializeField] private Text likeDescription = default;
    [SerializeField] private Image notificationImage = default;

    /// <summary>
    /// Only OnLikeStatusTrue and OnLikeStatusFalse write this, so it always matches the sprite
    /// shown on the like button.
    /// </summary>
    private bool likeStatus;

    [Header("Button State Sprite")]
    [SerializeField] private Sprite hoverLikedSprite = default;
    [SerializeField] private Sprite likedSprite = default;
    [SerializeField] private Sprite hoverUnLikedSprite = default;
    [SerializeField] private Sprite unlikedSprite = default;

    private SpriteState likeButtonState;
    private SpriteState unLikeButtonState;

    public string StoriesDataKey => storiesKey;
    public Image PhotoProfile => photoProfile;
    public Text ProfileNameText => profileNameText;
    public TextMeshProUGUI StoriesText => storiesText;
    public Image StoriesImage => storiesImage;
    public Button StoriesListButton => storiesListButton;
    public Text LikeDescription => likeDescription;
    public Button LikeButton => likeButton;

    public void InitStoriesListUI(StoriesModel storiesModel, Action onClickAction)
    {
        storiesKey = storiesModel.StoriesKey;

        photoProfile.sprite = storiesModel.PhotoSprite;

        profileNameText.text = storiesModel.ProfileName;

        storiesText.text = storiesModel.Stories;

        // A Unity object that is missing or destroyed tests false here. The sprite is also cleared
        // in that case, so no earlier image stays on the hidden entry.
        if (storiesModel.StoriesSprite)
        {
            storiesImage.sprite = storiesModel.StoriesSprite;
            storiesImageContainer.gameObject.SetActive(true);
        }
        else
        {
            storiesImage.sprite = null;
            storiesImageContainer.gameObject.SetActive(false);
        }

        likeDescription.text = storiesModel.LikeDesc;

        bool isNotificationActive = storiesModel.IsNotificationActive;
        notificationImage.gameObject.SetActive(isNotificationActive);

        // AddListener keeps earlier handlers, so each call to this method adds one more handler to
        // each button.
        if (onClickAction != null)
            storiesListButton.onClick.AddListener(() => { onClickAction(); });  //On click preview story
        
        bool status = storiesModel.LikeStatus;
        // The starting state is applied before the like listener exists, so loading saved data
        // never runs the toggle.
        SetLikeButtonStatus(status);
        likeButton.onClick.AddListener(OnClickLikeButton);   //Like button status
    }

    public TG_StoriesSaveData GetUIStatusData()
    {
        return new TG_StoriesSaveData()
        {
            StoriesKey = storiesKey,
            LikeStatus = likeStatus,
            NewStatus = GetActiveNotification()
        };
    }

    public void SetActiveNotification(bool setActive)
    {
        notificationImage.gameObject.SetActive(setActive);
    }

    public bool GetActiveNotification()
    {
        // activeSelf reads only this object's own flag, so it stays true even while a parent is
        // hidden.
        return notificationImage.gameObject.activeSelf;
    }

    public bool GetLikeStatus()
    {
        return likeStatus;
    }

    #region Like Button Callback

    private void OnClickLikeButton()
    {
        // Each click flips the state. Starting from false, clicks give true, false, true.
        SetLikeButtonStatus(!likeStatus);
    }

    //Status Setter
    private void SetLikeButtonStatus(bool status)
    {
        if(status)
        {
            OnLikeStatusTrue();
        }
        else
        {
            OnLikeStatusFalse();
        }
    }

    //On button status Liked
    private void OnLikeStatusTrue()
    {
        likeStatus = true;

        // The highlighted sprite is filled only on first use and then kept in the field.
        // SpriteState is a struct, so the assignment below copies it into the button.
        if (likeButtonState.highlightedSprite == null)
        {
            likeButtonState.highlightedSprite = hoverLikedSprite;
        }

        likeButton.image.sprite = likedSprite;
        likeButton.spriteState = likeButtonState;
    }

    //On button status Unlike
    private void OnLikeStatusFalse()
    {
        likeStatus = false;

        // This mirrors the liked branch with the unliked sprites and their own kept SpriteState.
        if (unLikeButtonState.highlightedSprite == null)
        {
            unLikeButtonState.highlightedSprite = hoverUnLikedSprite;
        }

        likeButton.image.sprite = unlikedSprite;
        likeButton.spriteState = unLikeButtonState;
    }

    #endregion
}
