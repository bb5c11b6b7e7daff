/*
 * Shows the sprite for a brew level, clamped to the array, e.g. with 4 sprites level 7 shows
 * sprite 3 and level -1 shows sprite 0; an empty array leaves the image unchanged.
 */
using UnityEngine;
using UnityEngine.UI;

public class TG_BrewIndicatorUI : MonoBehaviour
{
    [SerializeField] private Image brewIndicatorImage;
    [SerializeField] private Sprite[] brewIndicatorSprites;

    public void SetBrewIndicator(int level)
    {
        int totalSprites = brewIndicatorSprites.Length;

        if (totalSprites == 0) return;
        
        if (level < 0)
        {
            brewIndicatorImage.sprite = brewIndicatorSprites[0];
        }
        else if (level >= totalSprites)
        {
            brewIndicatorImage.sprite = (brewIndicatorSprites[totalSprites - 1]);
        }
        else
        {
            brewIndicatorImage.sprite = brewIndicatorSprites[level];
        }
    }
}
