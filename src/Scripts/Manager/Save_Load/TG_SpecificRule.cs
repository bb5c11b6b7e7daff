/*
 * Holds serializable settings for one drink branching rule: a ruleset, ingredient conditions, a
 * predefined drink and four stat tiers, editable in Unity's Inspector.
 */
using UnityEngine;

[System.Serializable]
public class TG_SpecificBranchingRule {
	public TG_Static.DrinkRulesets rule;
    public TG_Static.Ingredients mustContainIngredient;
    public TG_Static.Ingredients mustContainAsBase;
    public TG_Static.Ingredients mustNotContainIngredient;
    public TG_ScriptablePredefinedDrink predefinedDrink;
    
    [Header("Drink Stat Tier")]
    public int sweetTier = -1;
    public int bitterTier = -1;
    public int warmTier = -1;
    public int coolTier = -1;
}
