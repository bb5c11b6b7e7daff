/*
 * Fills one story detail panel from either a list entry or a StoriesModel: profile photo, name,
 * optional story image, like text and story text. It also wires the panel's back and like buttons
 * and drives a hyperlink component on the story text. The hyperlink calls do nothing when the text
 * has no such component. CloseUI hides the panel and clears its fields, and SetStoriesDetailUI
 * activates it again.
 */
using Febucci.UI;
using _TorroVia.CoffeeTalk2;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class TG_SocialMediaStoriesDetailUIComponent : MonoBehaviour
{
    [SerializeField]
    Button buttonBackDetailProfile;
    [SerializeField]
    Image photoProfileImage;
    [SerializeField]
    Text profileNameText;
    [SerializeField]
    Image storiesImage;
    [SerializeField]
    TextMeshProUGUI storiesText;  
    [SerializeField]
    Text likeDescriptionText;
    
    public Button LikeButton => likeButton;
    [SerializeField]
    Button likeButton;
    
    /// <summary>
    /// Does nothing when no back button is assigned. With removeListener false, the new action is
    /// added alongside existing listeners.
    /// </summary>
    public void InitBackButton(System.Action action, bool removeListener)
    {
        if (buttonBackDetailProfile)
        {
            if (removeListener)
            {
                buttonBackDetailProfile.onClick.RemoveAllListeners();
            }
            buttonBackDetailProfile.onClick.AddListener(
            delegate
            {
                action();
            });
        }
    }

    public void InitStoriesHyperUI(System.Action<string> action)
    {
        // The given action receives the string of the hyperlink that is triggered.
        var textLinkGUI = storiesText.GetComponent<UniTextMeshProHyperlink.TextLinkGUI>();
        if(textLinkGUI != null)
        {
            textLinkGUI.Action = action;
        }
    }

    public void ForcusStoriesHyperUI()
    {
        // Focus applies only when the story text has both the hyperlink component and a
        // Selectable. Deselect runs first so that Select starts from a deselected state.
        if (storiesText.GetComponent<UniTextMeshProHyperlink.TextLinkGUI>() != null)
        {
            var selectable = storiesText.GetComponent<Selectable>();
            if(selectable != null)
            {
                selectable.OnDeselect(null);
                selectable.Select();
            }
        }
    }

    public void ButtonInputStoriesHyperUI(bool isUp)
    {
        var textLinkGUI = storiesText.GetComponent<UniTextMeshProHyperlink.TextLinkGUI>();
        if(textLinkGUI != null)
        {
            // isUp chooses the direction in which the hyperlink selection moves.
            textLinkGUI.OnSelectIndex(isUp);
        }
    }

    public void ClickStoriesHyperUI()
    {
        var textLinkGUI = storiesText.GetComponent<UniTextMeshProHyperlink.TextLinkGUI>();
        if(textLinkGUI != null)
        {
            // A null event is passed to act as a pointer click on the currently chosen link.
            textLinkGUI.OnPointerClick(null);
        }
    }

    public void InitLikeButton(System.Action action)
    {
        // Listeners are added without removing earlier ones, so each call attaches one more
        // handler.
        likeButton?.onClick.AddListener(delegate {
            action();
        });
    }

    public void SetStoriesDetailUI(TG_SocialMediaStoriesListUI storiesListUI)
    {
        gameObject.SetActive(true);
        photoProfileImage.sprite = storiesListUI.PhotoProfile.sprite;
        profileNameText.text = storiesListUI.ProfileNameText.text;
        // The text-only panel can leave storiesImage unassigned, in which case the image step is
        // skipped.
        if (storiesImage)
        {
            storiesImage.sprite = storiesListUI.StoriesImage.sprite;
            storiesImage.preserveAspect = true;
        }
        likeDescriptionText.text = storiesListUI.LikeDescription.text;

        storiesText.text = storiesListUI.StoriesText.text;
    }

    public void SetStoriesDetailUI(StoriesModel storiesModel)
    {
        gameObject.SetActive(true);
        photoProfileImage.sprite = storiesModel.PhotoSprite;
        profileNameText.text = storiesModel.ProfileName;
        if (storiesImage)
        {
            storiesImage.sprite = storiesModel.StoriesSprite;
            storiesImage.preserveAspect = true;
        }
        likeDescriptionText.text = storiesModel.LikeDesc;

        storiesText.text = storiesModel.Stories;
    }
    
    /// <summary>
    /// Sets the button's resting sprite and its hover and press sprite set together.
    /// </summary>
    public void SetButtonState(SpriteState spriteStateButton, Sprite normalStateButtonSprite)
    {
        likeButton.image.sprite = normalStateButtonSprite;
        likeButton.spriteState = spriteStateButton;
    }

    public void CloseUI()
    {
        gameObject.SetActive(false);
        ClearUI();
    }

    /// <summary>
    /// The like description is not cleared here; the next SetStoriesDetailUI overwrites it.
    /// </summary>
    public void ClearUI()
    {
        photoProfileImage.sprite = null;
        profileNameText.text = "";
        if (storiesImage)
        {
            storiesImage.sprite = null;
        }
        storiesText.text = "";
    }
}
