/*
 * Holds the authored content of one social media story and works out its displayed text and author
 * when read. Localized strings from TG_Static.localizer are preferred, with the serialized values
 * as fallbacks. The author label is the handle name when one is set, otherwise the localized
 * character name. The photo is the handle photo when one is set, otherwise the character's profile
 * picture chosen through data from TG_Static. StoriesHyperLinkText wraps hashtags in anchor tags.
 * The action methods unlock the listed unlockables, run the look or like story arc command, or add
 * one affection point to an extra character.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "Stories Data", menuName = "Scriptable Objects/Stories Data/New Stories Data SO", order = 4)]
public class TG_SocialMediaStoriesDataSO : ScriptableObject
{
    [SerializeField]
    private string storiesKey;
    [SerializeField]
    private bool ringtone;
    [SerializeField]
    private TG_ScriptableCharacterData _characterData;
    [SerializeField]
    private List<TG_UnlockableSOBase> _unlockableSO = new List<TG_UnlockableSOBase>();
    [SerializeField]
    private Sprite storiesSprite;
    [SerializeField]
    private string storiesTextKey;
    [SerializeField, TextArea]
    private string storiesText;
    [SerializeField]
    private string likeDescriptionKey;
    [SerializeField, TextArea]
    private string likeDescription;
    [SerializeField]
    private int post_ingameDayKey;
    [SerializeField]
    private string handleName;
    [SerializeField]
    private Sprite handleNameCharacterPhoto;
    [SerializeField]
    private List<TG_SocialMediaStoriesDataSO> _replySO;
    [SerializeField]
    private List<string> _hashtags;
    [SerializeField]
    private List<TG_SpecificStoryArcRule> _enableStoryArcRule;

    /// <summary>
    /// Command run when the story is viewed, that is when ExecuteStoryArcCommand gets isPushLike
    /// false.
    /// </summary>
    [SerializeField]
    private TG_StoryArcCommandScriptableObject _LookExecuteStoryArcCommandSO;
    /// <summary>
    /// Command run when the story is liked, that is when ExecuteStoryArcCommand gets isPushLike
    /// true.
    /// </summary>
    [SerializeField]
    private TG_StoryArcCommandScriptableObject _LikeExecuteStoryArcCommandSO;

    [SerializeField]
    private TG_ScriptableCharacterData _additionalAffection;
    public TG_ScriptableCharacterData CharacterData 
    {
        get
        {
            return _characterData;
        }
        set
        {
            _characterData = value;
        }
    }
    
    /// <summary>
    /// Looks up the friend-name localization of the character's name key and falls back to the
    /// serialized characterName when that is blank; returns an empty string when no character data
    /// is assigned.
    /// </summary>
    public string CharacterName
    {
        get
        {
            if (_characterData != null)
            {
                var name = _characterData.characterNameKey;
                var friendName = TG_Static.localizer.GetFriendCharacterNameLocalization(name);
                if (string.IsNullOrWhiteSpace(friendName))
                {
                    friendName = _characterData.characterName;
                }
                return friendName;
            }
            return "";
        }
    }
    /// <summary>
    /// A null or whitespace-only handle comes back as an empty string, never null.
    /// </summary>
    public string CharacterHandle
    {
        get
        {
            if (!string.IsNullOrWhiteSpace(handleName))
            {
                return handleName;
            }
            return "";
        }
    }
    /// <summary>
    /// For example, with a blank handle and character data assigned, the label is the localized
    /// friend name; with neither, it is an empty string.
    /// </summary>
    public string StoriesCharacterName 
    { 
        get
        {
            if (!string.IsNullOrWhiteSpace(CharacterHandle))
            {
                return CharacterHandle;
            }
            return CharacterName;
        } 
    }

    /// <summary>
    /// Checks the explicit handle photo first, then the character's profile picture, then returns
    /// null; a missing picture asset for the chosen index also gives null.
    /// </summary>
    public Sprite StoriesCharacterPhoto
    {
        get
        {
            if (handleNameCharacterPhoto != null)
            {
                return handleNameCharacterPhoto;
            }
            if (_characterData != null)
            {
                // Gets the record for this character's name key from TG_Static; its
                // PhotoProfileSocialMediaIndex picks which profile picture is shown.
                var unlockableCharacterData = TG_Static.CheckAndUnlockCharacterData(_characterData.characterNameKey);
                var characterProfilePicture = _characterData.GetCharacterProfilePictureScriptableObject(unlockableCharacterData.PhotoProfileSocialMediaIndex);
                return characterProfilePicture?.profilePictureSprite;
            }
            return null;
        }
    }

    /// <summary>
    /// A localized string from storiesTextKey wins; a blank key or a blank localization result
    /// falls back to the serialized storiesText.
    /// </summary>
    public string StoriesText
    {
        get
        {
            string friendStoriesText = "";
            if (!string.IsNullOrWhiteSpace(storiesTextKey))
            {
                friendStoriesText = TG_Static.localizer.DirectLocalization(storiesTextKey);
            }

            if (!string.IsNullOrWhiteSpace(friendStoriesText))
            {
                return friendStoriesText;
            }

            return storiesText;
        }
    }

    /// <summary>
    /// Replaces every occurrence of each localized hashtag with an anchor whose href is the raw
    /// hashtag in quotes, so the link id stays the same in every language; for example, raw "sun"
    /// localized as "#sun" becomes &lt;a href="sun"&gt;#sun&lt;/a&gt;.
    /// </summary>
    public string StoriesHyperLinkText
    {
        get
        {
            string completeStory = StoriesText;
            for(int i=0; i < _hashtags.Count; i++)
            {
                string completeHastag = "\"" + _hashtags[i]+"\"";
                string completeHashtagString = TG_SocialMediaStoriesDataSO.HashtagText(_hashtags[i]);
                completeStory = completeStory.Replace(completeHashtagString, "<a href=" + completeHastag + ">" + completeHashtagString + "</a>");
            }
            return completeStory;
        }
    }

    /// <summary>
    /// Same fallback order as StoriesText, using likeDescriptionKey and likeDescription.
    /// </summary>
    public string LikeDescription 
    { 
        get
        {
            string friendLikeDescription = "";
            if (!string.IsNullOrWhiteSpace(likeDescriptionKey))
            {
                friendLikeDescription = TG_Static.localizer.DirectLocalization(likeDescriptionKey);
            }

            if (!string.IsNullOrWhiteSpace(friendLikeDescription))
            {
                return friendLikeDescription;
            }
            return likeDescription;
        }
    }
    public string StoriesKey
    {
        get
        {
            return storiesKey;
        }
        set
        {
            storiesKey = value;
        }
    }
    public Sprite StoriesSprite
    {
        get
        {
            return storiesSprite;
        }
        set
        {
            storiesSprite = value;
        }
    }
    public string StoriesTextKey
    {
        get
        {
            return storiesTextKey;
        }
    }
    public string LikeDescriptionKey
    {
        get
        {
            return likeDescriptionKey;
        }
    }
    public bool Ringtone
    {
        get
        {
            return ringtone;
        }
        set
        {
            ringtone = value;
        }
    }
    public int Post_IngameDayKey
    {
        get
        {
            return post_ingameDayKey;
        }
        set
        {
            post_ingameDayKey = value;
        }
    }
    public string HandleName
    {
        get
        {
            return handleName;
        }
        set
        {
            handleName = value;
        }
    }
    public Sprite HaandleNameCharacterPhoto
    {
        get
        {
            return handleNameCharacterPhoto;
        }
        set
        {
            handleNameCharacterPhoto = value;
        }
    }
    public List<TG_SocialMediaStoriesDataSO> ReplySO
    {
        get
        {
            return _replySO;
        }
        set
        {
            _replySO = value;
        }
    }
    public List<string> Hashtags
    {
        get
        {
            return _hashtags;
        }
        set
        {
            _hashtags = value;
        }
    }

    /// <summary>
    /// Looks up the "hashTagLoc/" prefix plus the hashtag and returns the raw hashtag when the
    /// lookup comes back blank.
    /// </summary>
    public static string HashtagText(string hashtag)
    {
        var hashtagLoc = TG_Static.localizer.DirectLocalization("hashTagLoc/" + hashtag);
        if (!string.IsNullOrWhiteSpace(hashtagLoc))
        {
            return hashtagLoc;
        }
        return hashtag;
    }

    public List<TG_SpecificStoryArcRule> EnableStoryArcRule
    {
        get
        {
            return _enableStoryArcRule;
        }
        set
        {
            _enableStoryArcRule = value;
        }
    }

    /// <summary>
    /// Calls Unlock on every listed unlockable and skips null entries.
    /// </summary>
    public void UnlockAllUnlockableContent()
    {
        for(int i=0; i < _unlockableSO.Count; i++)
        {
            _unlockableSO[i]?.Unlock();
        }
    }

    /// <summary>
    /// Runs only the command that matches the action, and only if it is assigned; Execute(false)
    /// means no profile save happens here.
    /// </summary>
    public void ExecuteStoryArcCommand(bool isPushLike = false)
    {
        if (isPushLike)
        {
            if (_LikeExecuteStoryArcCommandSO)
            {
                _LikeExecuteStoryArcCommandSO.Execute(false);
            }
        }
        else
        {
            if (_LookExecuteStoryArcCommandSO)
            {
                _LookExecuteStoryArcCommandSO.Execute(false);
            }
        }
    }

    /// <summary>
    /// Adds one affection point to the extra character, tagged with the given day key and this
    /// story's key, and only when that character is assigned.
    /// </summary>
    public void ExecuteAdditionalAffection(int ingameDayKey)
    {
        if (_additionalAffection)
        {
            TG_Static.AddCharacterAffection(ingameDayKey, this.StoriesKey, _additionalAffection.characterNameKey, 1, false);
        }
    }
}
