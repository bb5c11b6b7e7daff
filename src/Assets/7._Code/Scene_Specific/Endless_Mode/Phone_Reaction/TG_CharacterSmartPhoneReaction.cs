/*
 * Serializable record of a character's last animation state, character name and block name.
 */
using UnityEngine;

[System.Serializable]
public class TG_CharacterSmartPhoneReaction
{
    public string lastActiveAnimation;
    public bool loopLastActive;
    public int lastActiveID;

    public string characterName;
    public string blockName;

}
