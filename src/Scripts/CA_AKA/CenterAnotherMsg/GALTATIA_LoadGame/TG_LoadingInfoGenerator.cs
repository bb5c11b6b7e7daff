/*
 * Picks random drinks from the static ingredient and predefined drink tables. Start must run
 * first: it replaces the serialized lists with copies of those tables and keeps as base
 * ingredients those whose base_allow is 1. GeneratePredifinedDrink returns one predefined drink.
 * GenerateRandomDrink builds a three-ingredient list that starts with a base ingredient.
 */
using UnityEngine;
using System.Collections.Generic;


public class TG_LoadingInfoGenerator : MonoBehaviour
{

    [SerializeField]
    List<TG_ScriptableIngredient> ingredients;
    [SerializeField]
    List<TG_ScriptableIngredient> baseIngredients;
    [SerializeField]
    List<TG_ScriptablePredefinedDrink> predefinedDrinks;



    private void Start()
    {
        ingredients = new List<TG_ScriptableIngredient>(TG_Static.ingredientList.Values);
        predefinedDrinks = new List<TG_ScriptablePredefinedDrink>(TG_Static.allPredefinedDrinkList.Values);
        baseIngredients = new List<TG_ScriptableIngredient>();
        for (int i = 0; i < ingredients.Count; i++)
        {
            if (ingredients[i].base_allow == 1)
            {
                baseIngredients.Add(ingredients[i]);
            }
        }
    }

    public TG_ScriptablePredefinedDrink GeneratePredifinedDrink()
    {
        int len = predefinedDrinks.Count;
        // Random.Range with ints excludes 1000, so values 0..999 are folded into the list by
        // modulo. An empty list makes the modulo divide by zero.
        int rnd = (Random.Range(0, 1000) % len);

        return predefinedDrinks[rnd];
    }

    public List<TG_ScriptableIngredient> GenerateRandomDrink()
    {
        List<TG_ScriptableIngredient> list = new List<TG_ScriptableIngredient>();

        int len = baseIngredients.Count;
        int total_ingredients = ingredients.Count;
        while (list.Count < 3)
        {
            TG_ScriptableIngredient ingredient;
            if (list.Count == 0)
            {
                int rnd = (Random.Range(0, 1000) % len);
                ingredient = baseIngredients[rnd];
            }
            else
            {

                // The second and third picks are redrawn while they land on a base ingredient
                // other than the first pick. Non-base ingredients and the first pick itself are
                // accepted, so an ingredient can appear more than once.
                do
                {
                    int rnd = (Random.Range(0, 1000) % total_ingredients);
                    ingredient = ingredients[rnd];

                } while (baseIngredients.Contains(ingredient) && ingredient != list[0]);

            }
            list.Add(ingredient);
        }
        return list;

    }

}
