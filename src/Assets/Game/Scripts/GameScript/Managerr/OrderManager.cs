/*
 * Plain data holder for one drink: its key and name, its ingredients as enum values and as
 * scriptable assets, an animator override, several flags, and a display colour and sprite.
 */
using System.Collections.Generic;
using UnityEngine;

public class BrewDrinkData
{
    public string DrinkKey { get; set; }
    public string DrinkName { get; set; }
    public List<TG_Static.Ingredients> DrinkIngredientsList { get; set; }
    public List<TG_ScriptableIngredient> DrinkIngredientsSOList { get; set; }
    public AnimatorOverrideController drinkAnimatorOverrideController;
    public bool IsPredefinedDrink { get; set; }
    public bool IsHotDrink { get; set; } = true;
    public bool IsFillFull { get; set; }
    /// <summary>
    /// Defaults to opaque white.
    /// </summary>
    public Color DrinkColor { get; set; } = new Color(1, 1, 1, 1);
    public bool CanLatteArt { get; set; }
    public Sprite DrinkSprite { get; set; }
}
