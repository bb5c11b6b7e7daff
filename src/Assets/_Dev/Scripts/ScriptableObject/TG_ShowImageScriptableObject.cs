/*
 * Describes an image to show with a description, whether to wait for input, and a wait time that
 * defaults to 2.1. DescriptionText prefers the localized text for descriptionKey and falls back to
 * the inline text. UnlockAllUnlockableContent unlocks each listed entry in order.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using static TG_Static;

[System.Serializable]
[CreateAssetMenu(fileName = "ShowImage", menuName = "Scriptable Objects/Show Image/New ShowImage SO", order = 4)]
public class TG_ShowImageScriptableObject : ScriptableObject
{
    [SerializeField]
    List<TG_UnlockableSOBase> _unlockableSO = new List<TG_UnlockableSOBase>();
        
    public Sprite imageSprite;
    public bool waitInput;
    public string descriptionKey;
    [TextArea]
    public string descriptionText;
    public float waitTime = 2.1f;

    public string DescriptionText
    {
        get
        {
            string descText = "";
            if (!string.IsNullOrWhiteSpace(descriptionKey))
            {
                descText = localizer.DirectLocalization(descriptionKey);
            }


            // A localization result that is whitespace only also falls back to the inline text.
            if (!string.IsNullOrWhiteSpace(descText))
            {
                return descText;
            }

            return descriptionText;
        }
        
        // Only writes the inline text, so a key with a non-blank translation still wins on read.
        set { descriptionText = value; }
    }

    public void UnlockAllUnlockableContent()
    {
        for (int i = 0; i < _unlockableSO.Count; i++)
        {
            // Null slots in the list are skipped instead of stopping the loop.
            _unlockableSO[i]?.Unlock();
        }
    }
}
