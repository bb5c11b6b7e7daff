/*
 * Renders a drink in the UI from a BrewDrinkData. An animator and a base image show the liquid's
 * animation, color and sprite, and decoration images layer ingredient toppings on top.
 * SetDrinkImage always resets first, so decorations from an earlier drink are hidden before new
 * ones are chosen. Predefined drinks with their own sprite skip decorations, while other drinks
 * lower the liquid panel and build decorations from the ingredient list. SetUpLatteArtDrinkImage
 * swaps the base image for a raw image carrying a latte art texture, and ResetDrinkImage undoes
 * that by re-enabling the base image.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TG_DrinkImageUI : MonoBehaviour
{
    [SerializeField]
    Image drinkBaseImage;
    [SerializeField]
    Animator drinkAnimator;
    [SerializeField]
    Image[] decorationImage;
    [SerializeField]
    Sprite drinkColorDefaultSprite;
    [SerializeField]
    AnimatorOverrideController defaultAnimatorController;

    [SerializeField]
    RawImage latteArtWaterRawImage;
    [SerializeField]
    RectTransform drinkWaterPanel;

    /// <summary>
    /// Falls back to the base image's RectTransform when drinkWaterPanel holds null, and stores it
    /// so later calls reuse it.
    /// </summary>
    RectTransform DrinkWaterPanel
    {
        get
        {
            return drinkWaterPanel ?? (drinkWaterPanel = drinkBaseImage.GetComponent<RectTransform>());
        }
    }

    public void SetDrinkImage(BrewDrinkData brewDrinkData)
    {
        SetDrinkImage(brewDrinkData.DrinkIngredientsSOList, brewDrinkData.IsPredefinedDrink, brewDrinkData.drinkAnimatorOverrideController, brewDrinkData.DrinkSprite, brewDrinkData.DrinkColor, brewDrinkData.IsFillFull);
    }

    void SetDrinkImage(List<TG_ScriptableIngredient> drinkIngredientsSOList, bool isPredefinedDrink, AnimatorOverrideController drinkAnimation, Sprite drinkSprite, Color drinkColor, bool isFillFull)
    {
        ResetDrinkImage();

        // Drinks without their own override controller fall back to defaultAnimatorController.
        drinkAnimator.runtimeAnimatorController = drinkAnimation ? drinkAnimation : defaultAnimatorController;
        drinkAnimator.Play("Animate");
        drinkAnimator.Rebind();

        // The color must be set before SetDrinkDecoration runs, since that method chooses
        // transparent decoration sprites from this color's alpha.
        drinkBaseImage.color = drinkColor;
        drinkBaseImage.sprite = drinkSprite ?? drinkColorDefaultSprite;

        // A predefined drink with its own sprite sits at y 0 when full and y -10 otherwise, and
        // gets no decorations; every other case sits at y -10 with decorations.
        if (isPredefinedDrink)
        {
            if (drinkSprite)
            {
                DrinkWaterPanel.anchoredPosition = new Vector2(0, isFillFull ? 0 : -10);
            }
            else
            {
                DrinkWaterPanel.anchoredPosition = new Vector2(0, -10);
                SetDrinkDecoration(drinkIngredientsSOList);
            }
        }
        else
        {
            DrinkWaterPanel.anchoredPosition = new Vector2(0, -10);
            SetDrinkDecoration(drinkIngredientsSOList);
        }
    }

    /// <summary>
    /// Showing latte art disables the base image and shows the raw image with the given texture;
    /// hiding does the reverse and leaves the last texture in place. Nothing happens when no raw
    /// image is assigned.
    /// </summary>
    public void SetUpLatteArtDrinkImage(bool setActive, Texture texture = null)
    {
        if (latteArtWaterRawImage)
        {
            if (setActive)
                latteArtWaterRawImage.texture = texture;

            drinkBaseImage.enabled = !setActive;
            latteArtWaterRawImage.gameObject.SetActive(setActive);
        }

    }

    /// <summary>
    /// Re-enabling the base image undoes SetUpLatteArtDrinkImage(true), so a later drink is shown
    /// through the normal image again.
    /// </summary>
    public void ResetDrinkImage()
    {
        ResetDrinkDecoration();
        drinkBaseImage.enabled = true;
        drinkBaseImage.sprite = drinkColorDefaultSprite;
        drinkAnimator.StopPlayback();
    }

    void ResetDrinkDecoration()
    {
        for (int i = 0; i < decorationImage.Length; i++)
        {
            decorationImage[i].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Ingredient 0 is skipped. i walks the ingredients from 1 and j walks the decoration slots in
    /// step, so a non-decoration ingredient still uses up a slot, which stays hidden from the
    /// reset.
    /// </summary>
    void SetDrinkDecoration(List<TG_ScriptableIngredient> ingredients)
    {
        // A liquid with alpha below 1 uses each ingredient's transparent-base sprite instead of
        // its normal decoration sprite.
        bool isTransparentDecorationSprite = drinkBaseImage.color.a < 1;
        for (int i = 1, j = 0; i < ingredients.Count; i++, j++)
        {
            if (ingredients[i].isDecoration)
            {
                Sprite decorationSprite = isTransparentDecorationSprite ? ingredients[i].decorationTransparntBaseSprite : ingredients[i].decorationSprite;
                if (decorationSprite)
                {
                    decorationImage[j].sprite = decorationSprite;
                    // Honey or cinnamon landing in slot 1 trades sprites with slot 0, so it is
                    // drawn in slot 0 and the earlier decoration is drawn in slot 1.
                    if (j == 1)
                    {
                        if (ingredients[i].ingredientType == TG_Static.Ingredients.honey || ingredients[i].ingredientType == TG_Static.Ingredients.cinnamon)
                        {
                            decorationImage[j].sprite = decorationImage[j - 1].sprite;
                            decorationImage[j - 1].sprite = decorationSprite;
                        }
                    }

                    // Mango landing in slot 0 is moved to slot 1, and j is pulled back so the next
                    // decoration reuses slot 0. Example: [base, mango, honey] puts mango in slot 1
                    // and honey in slot 0.
                    if (j == 0 && ingredients[i].ingredientType == TG_Static.Ingredients.mango)
                    {
                        decorationImage[j + 1].sprite = decorationSprite;
                        decorationImage[j + 1].gameObject.SetActive(true);
                        j--;
                        continue;
                    }
                }

                // The slot is shown only when a sprite was found, through Unity's object-to-bool
                // conversion.
                decorationImage[j].gameObject.SetActive(decorationSprite);
            }
        }
    }
}
