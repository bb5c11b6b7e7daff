/*
 * Shows a drink's cup icon in a locked state (tinted black) or an unlocked state (white). Either
 * way it sets the drink sprite and drives two hot/cold brew indicators.
 */
using UnityEngine;
using UnityEngine.UI;

public class TG_DrinkRecipeCupUI : MonoBehaviour
{
    public Image cupImage;
    public Image cupHandleImage;
    public Image drinkImage;

    [SerializeField] private TG_BrewIndicatorUI brewHotColdUI;
    [SerializeField] private TG_BrewIndicatorUI brewHotColdUI2;

    public void SetColor(Color color)
    {
        cupImage.color = color;
        cupHandleImage.color = color;
        drinkImage.color = color;
    }

    public void SetDrinkSprite(Sprite sprite)
    {
        drinkImage.sprite = sprite;
        // The aspect ratio is preserved, so sprites of any shape are not stretched to fit the
        // image.
        drinkImage.preserveAspect = true;
    }

    public void SetLocked(Sprite sprite, bool is_hot_normal)
    {
        SetColor(Color.black);
        SetDrinkSprite(sprite);
        // Index 0 is used when is_hot_normal is true and 1 otherwise. Both indicators always
        // receive the same index.
        brewHotColdUI.SetBrewIndicator(is_hot_normal ? 0 : 1);
        brewHotColdUI2.SetBrewIndicator(is_hot_normal ? 0 : 1);
    }

    public void SetUnlocked(Sprite sprite, bool is_hot_normal)
    {
        SetColor(Color.white);
        SetDrinkSprite(sprite);
        brewHotColdUI.SetBrewIndicator(is_hot_normal ? 0 : 1);
        brewHotColdUI2.SetBrewIndicator(is_hot_normal ? 0 : 1);
    }
}
