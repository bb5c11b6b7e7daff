/*
 * Holds one ingredient's identity, mixing allowances, per-stat value arrays, and the sprites,
 * colour and sound used in the brew animation and for decoration. SetIngredientType fills the enum
 * field from ingredientID so both stay in step. The `using static` brings the Ingredients enum
 * from TG_Static into scope.
 */
using UnityEngine;
using static TG_Static;

/// <summary>
/// This structure is used to store the data of each ingredient in the game
/// </summary>
[System.Serializable]
[CreateAssetMenu(fileName = "ingredient", menuName = "Scriptable Objects/Ingredient/New Ingredient", order = 2)]
public class TG_ScriptableIngredient : ScriptableObject
{
    [Header("Ingredients Data Attribute")]
    public string ingredientID;
    /// <summary>
    /// Not derived automatically; it is correct only after SetIngredientType runs or is set by
    /// hand.
    /// </summary>
    public Ingredients ingredientType;
    
    public string ingredientName;
    public int base_allow;
    public int mix_allow;
    public string description;
    public Sprite icon;
	public int hotcoldType;
    
    [Header("Ingredients Stats")]
    public int[] warmth;
    public int[] coolness;
    public int[] sweetness;
    public int[] bitterness;
    public int[] spiciness;
    public int[] sourness;
    
    [Header("Brew Animation Attribute")]
    public Sprite ingredientAnimationImage;
    public Sprite ingredientWaterImage;
    public AudioClip ingredientsAnimationSFX;
    
    [Header("Base Type Attribute")]
    public Sprite baseDrinkImage;
    public Color drinkColor;
    
    [Header("Decoration Type Attribute")]
    public bool isDecoration;
    public Sprite decorationSprite;
    public Sprite decorationTransparntBaseSprite;
    
    public void SetIngredientType()
    {
        // Enum.Parse is case sensitive here and needs an exact enum name. For example, "milk"
        // yields Ingredients.milk, while "Milk" or an unknown id throws ArgumentException and a
        // null id throws ArgumentNullException.
        ingredientType = (Ingredients)System.Enum.Parse(typeof(Ingredients),ingredientID);
    }

}
