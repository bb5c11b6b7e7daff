using UnityEngine;

/// <summary>
/// This class used to find data for ingredients
/// Attach this to the TG_Static.cs
/// </summary>
[System.Serializable]
[CreateAssetMenu(fileName = "ingredient", menuName = "Scriptable Objects/Ingredient/Ingredient Library", order = 2)]
public class TG_IngredientLibrarySO : ScriptableObjectLibraryBase<TG_ScriptableIngredient>
{
    
}
