/*
 * Drives one friend-list row: the character's photo, name, info text, notification dot, affection
 * indicators, and whether the row shows at all. The row is keyed by charcterKey. The two cached
 * properties reload their data whenever the cache is empty or its key no longer matches, so
 * UpdateNewUI only needs to set the key before calling UpdateUI. UpdateAffectionBar is called
 * separately and reads the same unlocked data.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TG_FriendListPrefabUI : MonoBehaviour
{
    public string charcterKey;
    private TG_ScriptableCharacterData _characterDataSO;

    [SerializeField]
    private Button friendListButton;
    [SerializeField]
    private Image photoProfile;
    [SerializeField]
    private Text profileNameText;
    [SerializeField]
    private Text profileInfoText;
    [SerializeField]
    private Image notificationImage;
    [SerializeField]
    private List<Image> indicatorImages;
    /// <summary>
    /// Indexed by the unlocked description count and sized four by default, so counts 0 to 3 each
    /// pick one sprite, which every lit indicator shares.
    /// </summary>
    [SerializeField]
    private Sprite[] indicatorLevelIconSprite = new Sprite[4];

    TG_CharacterUnlockedData _characterUnlockedData;

    public TG_CharacterUnlockedData CharacterUnlockedData
    {
        get
        {
            // Changing charcterKey invalidates the cache. A value assigned through the setter is
            // kept only while its Key matches charcterKey.
            if (_characterUnlockedData == null || _characterUnlockedData?.Key != charcterKey)
            {
                _characterUnlockedData = TG_Static.profileData.GetCharacterDataById(charcterKey);
            }
            return _characterUnlockedData;
        }

        set
        {
            _characterUnlockedData = value;
        }
    }

    public TG_ScriptableCharacterData CharacterDataSO
    {
        get
        {
            // Same key check as above, matched against characterNameKey.
            if (_characterDataSO == null || _characterDataSO?.characterNameKey != charcterKey)
            {
                _characterDataSO = TG_Static.GetCharacterDataScriptableObject(charcterKey);
            }
            return _characterDataSO;
        }

        set
        {
            _characterDataSO = value;
        }
    }

    public Image PhotoProfile { get => photoProfile; set => photoProfile = value; }
    public Text ProfileNameText { get => profileNameText; set => profileNameText = value; }
    public Text ProfileInfoText { get => profileInfoText; set => profileInfoText = value; }
    public Button FriendListButton { get => friendListButton; set => friendListButton = value; }
    public List<Image> IndicatorImages { get => indicatorImages; set => indicatorImages = value; }

    public void SetActiveNotification(bool setactive) => notificationImage.gameObject.SetActive(setactive);
    /// <summary>
    /// True only when both the row and its dot are active, so a hidden row never reports a
    /// notification.
    /// </summary>
    public bool GetActiveNotification() => gameObject.activeSelf && notificationImage.gameObject.activeSelf;

    public void UpdateNewUI(TG_ScriptableCharacterData characterDataSO)
    {
        charcterKey = characterDataSO.characterNameKey;
        ProfileInfoText.text = TG_Static.localizer.GetSocialMediaProfileLocalization(characterDataSO.generalInfoKey);
        UpdateUI();
    }

    public void UpdateUI()
    {
        TG_CharacterUnlockedData characterUnlockedData = CharacterUnlockedData;
        TG_ScriptableCharacterData characterDataSO = CharacterDataSO;

        if (characterDataSO)
        {
            // The picture comes from the profile-picture index saved for this character. If no
            // picture is found, the current sprite is left as it is.
            TG_CharacterProfilePictureScriptableObject profilePictureSO = characterDataSO.GetCharacterProfilePictureScriptableObject(characterUnlockedData.PhotoProfileSocialMediaIndex);
            if (profilePictureSO)
            {
                PhotoProfile.sprite = profilePictureSO.profilePictureSprite;
                PhotoProfile.preserveAspect = true;
            }
        }

        string characterName;

        // Name lookup order: the localized friend name, then the asset's own name when that is
        // blank. Without an asset, the name dictionary is used, then the raw key.
        if (characterDataSO)
        {
            characterName = TG_Static.localizer.GetFriendCharacterNameLocalization(characterUnlockedData.Key);
            if (string.IsNullOrWhiteSpace(characterName))
            {
                characterName = characterDataSO.characterName;
            }
        }
        else
        {
            TG_CharacterNameLocalizationData characterNameLocalizationData;
            TG_Static.characterNameLocaliztionDictionary.TryGetValue(characterUnlockedData.Key, out characterNameLocalizationData);
            characterName = characterNameLocalizationData != null ? characterNameLocalizationData.characterName : characterUnlockedData.Key;
        }

        ProfileNameText.text = characterName;

        SetActiveNotification(characterUnlockedData.Notification);

        // The row stays hidden until the character has introduced itself.
        gameObject.SetActive(characterUnlockedData.IntroducedSelf);
    }

    public void UpdateAffectionBar()
    {
        int unlockDescriptionCount = CharacterUnlockedData.UnlockDescriptionCount;
        int indicatorImagesCount = IndicatorImages.Count;
        // All indicators are cleared first, then the first UnlockDescriptionCount are lit; for
        // example, a count of 2 lights indicators 0 and 1 with sprite 2. The count must stay below
        // the sprite array's length and within IndicatorImages.Count.
        for (int i = 0; i < indicatorImagesCount; i++)
        {
            IndicatorImages[i].sprite = null;
            IndicatorImages[i].enabled = false;
        }

        var currentIconSprite = indicatorLevelIconSprite[unlockDescriptionCount];

        for (int i = 0; i < unlockDescriptionCount; i++)
        {
            IndicatorImages[i].sprite = currentIconSprite;
            IndicatorImages[i].enabled = true;
        }
    }
}
