/*
 * Describes a drink recipe made of a base, a primary and a secondary ingredient, with hot and cold
 * availability and unlock rules. The list methods return the three slots in that fixed order.
 * CheckUnlockCondition treats a drink as unlocked when it has no rules or is already in profile
 * data. Otherwise every rule must pass against the profile and the current content's chapter data.
 * IsNewFutureDrink flags drinks by their hot setting and by specific ingredients.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// This structure is used to store the data of each predefinedDrink in the game
/// </summary>
[CreateAssetMenu(fileName = "PredefinedDrink", menuName = "Scriptable Objects/Drinks/New PredefinedDrink",order = 3)]
public class TG_ScriptablePredefinedDrink : ScriptableObject
{
	public string drinkID;
	public string drinkName;
	public Sprite drinkColorImage;
	public AnimatorOverrideController drinkAnimationController;
	public bool fillFull;
	[TextArea]
	public string description;
    public TG_Static.Ingredients baseIngredient;
	public TG_Static.Ingredients primaryIngredient;
	public TG_Static.Ingredients secondaryIngredient;
	public bool enableLatteArt;
	public bool enable_hot = true;
	public bool enable_cold = true;
	
	public bool unlock;
	
	[SerializeField]
	List<PredefinedDrinkRule> _predefinedDrinkUnlockRuleList;
	
	public List<TG_Static.Ingredients> GetIngredientList()
	{
		// Builds a new list on each call, ordered base, primary, secondary.
		return new List<TG_Static.Ingredients>()  { baseIngredient, primaryIngredient, secondaryIngredient };
	}
	
	public List<TG_ScriptableIngredient> GetIngredientSOList()
	{
		// One lookup per slot, in the same order as GetIngredientList.
		return new List<TG_ScriptableIngredient>()  { 
			TG_Static.GetIngredientScriptableObject(baseIngredient), 
			TG_Static.GetIngredientScriptableObject(primaryIngredient),
			TG_Static.GetIngredientScriptableObject(secondaryIngredient)
			};
	}
	
	/// <summary>
	/// Checks if the drink has a Condition
	/// </summary>
	/// <returns></returns>
	public bool HasUnlockCondition()
	{
		// This is the first gate in CheckUnlockCondition; an empty rule list means the drink is
		// always available.
		return (_predefinedDrinkUnlockRuleList.Count > 0);
	}
	
	/// <summary>
	/// Check if the drink has fulfilled all the Condition
	/// </summary>
	/// <returns></returns>
	public bool CheckUnlockCondition()
	{
		// With no rules, returns before profile data is touched.
		if (!HasUnlockCondition()) return true;
		
		var profileData = TG_Static.profileData;
		var hasDrink = profileData.CheckDrinkUnlockedContain(drinkID);
		
		//if player have this drink return true
		if(hasDrink) return true;
		
		// Chapter data is fetched for the current content key and handed to every rule.
		var currentKey = TG_Static.currentContentData.key;
		var specificChapterData = profileData.GetSpecificChapterData(currentKey);
		
		var isTrue = true;
		

		// Stops at the first failing rule. For example, with rules A true, B false, C, the result
		// is false and C is never checked.
		foreach (var rule in _predefinedDrinkUnlockRuleList)
		{
			isTrue = rule.CheckRule(profileData, specificChapterData);
			if(!isTrue) break;
		}

		return isTrue;
	}
	
	/// <summary>
	/// if any of the ingredient is new, return true.
	/// </summary>
	/// <returns></returns>
	public bool IsNewFutureDrink()
	{
		// The checks run in order and the first match returns true. For example, hot enabled with
		// a milk base and no other listed ingredient passes the first four checks and returns true
		// at the milk test.
		if (!enable_hot)
		{
			return true;
		}
		
		if (baseIngredient == TG_Static.Ingredients.hojicha)
		{
			return true;
		}

		if (secondaryIngredient == TG_Static.Ingredients.cream || secondaryIngredient == TG_Static.Ingredients.icecream)
		{
			return true;
		}

		if (primaryIngredient == TG_Static.Ingredients.yuzu ||
		    secondaryIngredient == TG_Static.Ingredients.yuzu ||
		    primaryIngredient == TG_Static.Ingredients.mango ||
		    secondaryIngredient == TG_Static.Ingredients.mango ||
		    primaryIngredient == TG_Static.Ingredients.lychee ||
		    secondaryIngredient == TG_Static.Ingredients.lychee)
		{
			return true;
		}

		if (baseIngredient == TG_Static.Ingredients.milk ||
		    primaryIngredient == TG_Static.Ingredients.milk ||
		    secondaryIngredient == TG_Static.Ingredients.milk)
		{
			return true;
		}
		
		
		
		// Reached only when hot is enabled and none of the listed ingredients appear in any slot.
		return false;
	}
}
