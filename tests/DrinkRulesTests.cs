/*
 * Calls the drink rules of TG_Static and TG_DrinkManager directly instead of going through the
 * brew panel. Tests that look up ingredients, recipes or drinks start a GameRun and wait one
 * second first. StatsFallInTiers starts none, so tiers are computed without any loaded game data.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;
using I = TG_Static.Ingredients;
using Rule = TG_Static.DrinkRulesets;

/// <summary>The brewing rules the drink manager and the dialogue's branching rest on, over the game's data.</summary>
public class DrinkRulesTests
{
    /// <summary>
    /// Maps each ingredient to its scriptable object, keeping the given order.
    /// </summary>
    static List<TG_ScriptableIngredient> Cup(params I[] ingredients) => ingredients.Select(TG_Static.GetIngredientScriptableObject).ToList();

    [Fact]
    public void TheRecipeMatchesFromItsBaseWhateverTheOrderOfTheRest()
    {
        using var run = new GameRun();
        run.Input("wait 1");
        Assert.Equal("mocha", TG_Static.GetPredefinedDrinkScriptableObject(new[] { I.coffee, I.chocolate, I.milk }, true).drinkID);
        Assert.Equal("mocha", TG_Static.GetPredefinedDrinkScriptableObject(new[] { I.coffee, I.milk, I.chocolate }, false).drinkID);
        // The same three ingredients with chocolate first match no recipe, so the first ingredient
        // must be the recipe's base.
        Assert.Null(TG_Static.GetPredefinedDrinkScriptableObject(new[] { I.chocolate, I.coffee, I.milk }, true));
        Assert.Equal("Cafe Latte", TG_DrinkManager.GenerateDrinkName(Cup(I.coffee, I.milk, I.milk), true));
    }

    [Fact]
    public void ADrinkWithoutARecipeIsNamedByTheFormulaItsIngredientsCall()
    {
        using var run = new GameRun();
        run.Input("wait 1");
        Assert.Equal("Chocolate Coffee", TG_DrinkManager.GenerateDrinkName(Cup(I.coffee, I.chocolate), true));
        Assert.Equal("Chocolate Latte", TG_DrinkManager.GenerateDrinkName(Cup(I.chocolate, I.milk), true));
        Assert.Equal("Double Chocolate Coffee", TG_DrinkManager.GenerateDrinkName(Cup(I.coffee, I.chocolate, I.chocolate), true));
    }

    [Fact]
    public void StatsFallInTiers()
    {
        // Worked values: 0 gives tier 0, 2 gives 10, 4 gives 20 and 4.5 gives 30.
        Assert.Equal(new[] { 0, 10, 20, 30 }, new[] { 0f, 2f, 4f, 4.5f }.Select(TG_DrinkManager.GetTier));
        // Each stat maps to its tier in argument order: 5 gives 30, 0 gives 0, 1 gives 10 and 3
        // gives 20.
        Assert.Equal(new List<int> { 30, 0, 10, 20 }, TG_DrinkManager.GetDrinkTierList(5, 0, 1, 3));
    }

    [Fact]
    public void BranchingRulesMustAllHold()
    {
        using var run = new GameRun();
        run.Input("wait 1");
        var mocha = new TG_SpecificBranchingRule { rule = Rule.predefined_drink, predefinedDrink = TG_Static.GetPredefinedDrinkScriptableObject("mocha") };
        var oneMilk = new TG_SpecificBranchingRule { rule = Rule.ingredients, mustContainIngredient = I.milk };
        var sweet = new TG_SpecificBranchingRule { rule = Rule.drink_stats, sweetTier = 10 };
        var tiers = new List<int> { 0, 0, 10, 0 };
        I[] made = { I.coffee, I.milk, I.chocolate };

        Assert.True(TG_Static.CheckSpecificRules(new[] { mocha, oneMilk, sweet }, made, tiers, false, false, true, singleIngredientCheck: true));
        // The cup was made coffee, milk, chocolate, while the recipe matched above in the order
        // coffee, chocolate, milk, so exactSequence fails.
        Assert.False(TG_Static.CheckSpecificRules(new[] { mocha }, made, tiers, false, false, true, exactSequence: true));
        // Two milks break the milk rule once singleIngredientCheck is set.
        Assert.False(TG_Static.CheckSpecificRules(new[] { oneMilk }, new[] { I.coffee, I.milk, I.milk }, tiers, false, false, true, singleIngredientCheck: true));
        // Raising that tier from 10 to 20 fails the pair while mocha still matches. Every rule
        // must hold, and a higher tier does not meet the stat rule.
        Assert.False(TG_Static.CheckSpecificRules(new[] { mocha, sweet }, made, new List<int> { 0, 0, 20, 0 }, false, false, true));
    }
}
