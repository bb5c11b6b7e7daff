/*
 * Fills a social-media profile detail panel for one character. It picks the profile picture from
 * the character's saved photo index and shows a localized name. It also fills three information
 * slots that stay as locked placeholders until their description indices are unlocked.
 * SetDetailProfile remembers the character it last drew, so RefreshDetailProfile can redraw that
 * character while the panel is active.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using UnityEngine.Events;
using DG.Tweening;
using UnityEngine.EventSystems;
using System;

public class TG_SocialMediaDetailProfileUI : MonoBehaviour
{
    [SerializeField]
    private Button buttonBackDetailProfile = null;


    [SerializeField]
    private Image photoProfileImage = null;

    public Image PhotoProfileImage
    {
        set
        {
            photoProfileImage = value;
        }
        get { return photoProfileImage; }
    }

    [SerializeField]
    private Text profileNameText = null;

    public Text ProfileNameText
    {
        set
        {
            profileNameText = value;
        }
        get { return profileNameText; }
    }

    [SerializeField]
    private TextMeshProUGUI[] informationText = null;

    [SerializeField]
    private GameObject[] informationPanel = null;

    public TextMeshProUGUI[] TriviaText
    {
        set
        {
            informationText = value;
        }
        get { return informationText; }
    }

    public CanvasGroup canvasGroup;

    [SerializeField]
    private Sprite defaultPhotoProfileSprite = null;

    public Scrollbar scrollbar;

    private TG_ScriptableCharacterData lastScriptableCharacterData;


    /// <summary>
    /// When removeListener is true (the default), earlier click handlers are cleared first, so
    /// repeated calls don't stack actions. Passing false adds the action alongside the existing
    /// ones. Nothing is wired when no back button is assigned.
    /// </summary>
    public void InitBackButton(Action action , bool removeListener = true)
    {
        if (buttonBackDetailProfile != null)
        {
            if(removeListener)
            {
                buttonBackDetailProfile.onClick.RemoveAllListeners();
            }

            buttonBackDetailProfile.onClick.AddListener(() => {

                action();

            });
        }
    }

    /// <summary>
    /// Does nothing until SetDetailProfile has run once, or while this object is inactive.
    /// Otherwise it redraws the last character with the current saved data and localization.
    /// </summary>
    public void RefreshDetailProfile()
    {
        if(gameObject.activeSelf && lastScriptableCharacterData)
        {
            SetDetailProfile(lastScriptableCharacterData);
        }
    }


    public void SetDetailProfile(TG_ScriptableCharacterData scriptableCharacterData)
    {
        TG_CharacterUnlockedData characterData = TG_Static.profileData.GetCharacterDataById(scriptableCharacterData.characterNameKey);

        var photoIndexProfile = characterData.PhotoProfileSocialMediaIndex;
        var csp = scriptableCharacterData.GetCharacterProfilePictureScriptableObject(photoIndexProfile);

        // When no picture object comes back for the saved index, the default sprite is shown
        // instead.
        if (csp)
        {
            photoProfileImage.sprite = csp.profilePictureSprite;
            photoProfileImage.preserveAspect = true;
        }
        else
        {
            photoProfileImage.sprite = defaultPhotoProfileSprite;
            photoProfileImage.preserveAspect = true;
        }

        string friendCharacterName = TG_Static.localizer.GetFriendCharacterNameLocalization(scriptableCharacterData.characterNameKey);

        // Falls back to the raw character name when the localized name is empty or whitespace.
        if(string.IsNullOrWhiteSpace(friendCharacterName))
        {
            friendCharacterName = scriptableCharacterData.characterName;
        }


        var descriptionList = characterData.UnlockedDescriptionIndex;

        profileNameText.text = friendCharacterName;



      

        // Fixed at three slots, so informationText, informationPanel, description and
        // socialMediaLockedStatusLocalization each need at least three entries. Every slot starts
        // italic with locked text, and a slot with a blank description has its panel hidden.
        for(int i = 0; i < 3; i++)
        {
            informationText[i].text = TG_Static.socialMediaLockedStatusLocalization[i];
            informationText[i].fontStyle = FontStyles.Italic;
            informationText[i].gameObject.SetActive(true);
            informationPanel[i].gameObject.SetActive(true);

            if(string.IsNullOrWhiteSpace(scriptableCharacterData.description[i]))
            {
                informationPanel[i].gameObject.SetActive(false);
            }
        }


        // Each unlocked index overwrites its slot with the localized description in normal style.
        // For example, {0, 2} reveals slots 0 and 2 while slot 1 stays locked. Panels hidden above
        // are not reactivated here.
        for (int i = 0; i < descriptionList.Count; i++)
        {
            var description = TG_Static.localizer.GetSocialMediaProfileLocalization(scriptableCharacterData.description[descriptionList[i]]);

            informationText[descriptionList[i]].text = description;
            informationText[descriptionList[i]].fontStyle = FontStyles.Normal;
            informationText[descriptionList[i]].gameObject.SetActive(true);
        }

        // Stored only after drawing succeeds, for RefreshDetailProfile.
        lastScriptableCharacterData = scriptableCharacterData;
    }

    public void AdjustScrollBarValue(float value)
    {
        // Adds to the current position rather than setting it. Unity's Scrollbar clamps the value
        // to the 0–1 range.
        scrollbar.value += value;
    }
}
