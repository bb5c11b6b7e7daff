/*
 * In endless mode's free brew, brews a drink with milk, pours latte art with a single click on the
 * picture and serves it. The test then checks that the art texture on the drink is not a single
 * colour, that the latte-art time statistic went up, and that the customer reacts to the art.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Latte art in endless mode's free brew: poured with the pour tool, on the drink served.</summary>
public class LatteArtJobTests
{
    [Fact]
    public void MilkPouredOnTheCupIsOnTheServedDrinkAndCountsItsTime()
    {
        using var run = new GameRun();
        run.Input(EndlessJobTests.ToEndless);
        run.Input("click FreeBrewButton", "wait 3", "click CharacterSelectButton", "wait 0.5", "click CharacterItem(Clone)", "wait 0.5");
        run.Input("click coffeeButton", "click coffeeButton", "click milkButton", "wait 2", "click LatteArtButton", "wait 2");
        Assert.Equal("ActionText \"Pour the milk\"", EndlessJobTests.Shown("ActionText"));

        run.Input("click LatteArtPicture", "wait 1", "click ServeLatteArtButton", "wait 2");
        // Single fails the test unless exactly one RawImage is named LatteArtOnDrink.
        var onDrink = Object.FindObjectsOfType<RawImage>().Single(image => image.name == "LatteArtOnDrink");
        var picture = (Texture2D)onDrink.texture;
        // The corner pixel stands for the plain coffee, so any pixel unlike it shows that milk was
        // drawn.
        var coffee = picture.GetPixel(0, 0);
        Assert.Contains(picture.GetPixels(), pixel => pixel != coffee);
        Assert.True(TG_Static.profileData.GetGameStatisticProgress("LATTE_ART/TIME") >= 1);

        run.Input("click ServeButton", "wait 1");
        Assert.Equal("ChatBalloonText \"You drew on the foam! Almost too pretty to drink.\"", EndlessJobTests.Shown("ChatBalloonText"));
    }
}
