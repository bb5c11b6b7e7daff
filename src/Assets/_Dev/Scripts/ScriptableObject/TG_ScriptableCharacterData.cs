using System;
using System.Collections.Generic;
using UnityEngine;
using Spine.Unity;

/// <summary>
/// This structure is used to store all the data of the each characters in the game
/// </summary>
[System.Serializable]
[CreateAssetMenu(fileName = "CharacterData", menuName = "Scriptable Objects/Character/New Character Data", order = 2)]
public class TG_ScriptableCharacterData : ScriptableObject
{
    public string characterNameKey;
    public bool unlock = false;

    #region CHARACTER DATA
    [Header("Character Data")]
    public string characterName;
    public SkeletonDataAsset skeletonDataCharacter;
    public string defaultSkinName;
    public SkeletonDataAsset skeletonDataCharacterFlashEffect;
    public int baseAffectionPoint;
    public Sprite characterSaveIcon;
    public AudioClip drinkEffect;
    
    [Header("Ringtone settings")]
    public AudioClip ringtoneEffect;

    [Header("Footstep SFX")]
    public AudioClip comeInEffect;
    public AudioClip comeOutEffect;
    public AudioClip comeInRunEffect;
    public AudioClip comeOutRunEffect;
    public string generalInfoKey;
    public TG_CharacterProfilePictureScriptableObject[] characterProfilePicture;
    [TextArea] public List<string> description;

    
    [Header("Brew Data")]
    public Sprite baristaHandSprite;
    [Header("Cutin Drink Animation")] 
    public string correctAnimation;
    public string wrongAnimation;
    #endregion

    [Header("Pitch dialogue stuff")]
    public float pitchValue;
    public bool randomizedPitch;

    [Header("Endless Free Brew Response stuff")]
    public string requestDrinkDialogue;
    public List<string> newDrinkResponseList;
    public List<string> normalResponseList;
    public List<TG_FreeBrewSpecialResponseSO> specialResponseList;

    /// <summary>
    /// Try to get the character profile picture (this store filter and character profile pic) its in a list since there is more than 1 page of profile pic
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    public TG_CharacterProfilePictureScriptableObject GetCharacterProfilePictureScriptableObject(int index)
    {
        if (index >= 0 && index < characterProfilePicture.Length)
        {
            return characterProfilePicture[index];
        }
        
        return null;
    }

    public List<TG_CharacterSpineEventHandler> characterSpineEventHandlerList = new List<TG_CharacterSpineEventHandler>();
    public float vibrateIntensity = 0.5f;
    public float durationVibrate = 0.3f;

    [Header("Socialmedia Data")]
    public bool hasSocialMedia = true;
    public float defaultYPosFaceCamera = 0.1f;
}
