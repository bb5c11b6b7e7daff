using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine.EventSystems;
using Xunit;

/// <summary>Endless mode from the main menu: a challenge run, and free brew's replies.</summary>
public class EndlessJobTests
{
    /// <summary>
    /// From first launch: language, title, a new profile named Alice, then the endless mode button.
    /// </summary>
    internal static readonly string[] ToEndless =
    {
        "wait 1", "click SelectLanguage", "wait 9", "key Space", "wait 2", "click ProfileSlot(Clone)", "wait 2",
        "click NameInput", "type Alice", "click SubmitName", "wait 1", "click Yes", "wait 3", "click EndlessModeButton", "wait 4",
    };

    /// <summary>The shown line of the object of that name, e.g. `CorrectOrders "01"`.</summary>
    internal static string Shown(string name) => PlayerInput.Show().Select(l => l.Trim()).FirstOrDefault(l => l.StartsWith(name + " "));

    /// <summary>Puts the ingredients in the cup, serves the drink and waits.</summary>
    internal static string[] Serve(float wait, params string[] ingredients) =>
        ingredients.Select(i => $"click {i}Button").Concat(new[] { "wait 2", "click ServeButton", $"wait {wait}" }).ToArray();

    [Fact]
    public void AChallengeRunCountsACorrectAndAWrongDrinkUntilTheTimeIsUp()
    {
        using var run = new GameRun();
        run.Input(ToEndless);
        run.Input("click ChallengeButton", "wait 3");
        // Three seconds after the challenge starts, the timer reads 1:28.
        Assert.Equal("Timer \"00:01:28\"", Shown("Timer"));

        // "Could I get something with coffee, milk and milk?": the ingredients in that order
        var asked = Regex.Match(Shown("ChatBalloonText"), @"with (\w+), (\w+) and (\w+)\?").Groups;
        // Serving the asked ingredients in the order asked counts as correct.
        run.Input(Serve(4, asked[1].Value, asked[2].Value, asked[3].Value));
        Assert.Equal("CorrectOrders \"01\"", Shown("CorrectOrders"));
        // A correct drink adds 15 seconds to the timer.
        Assert.Equal("TimeAddedText \"+15s\"", Shown("TimeAddedText"));

        asked = Regex.Match(Shown("ChatBalloonText"), @"with (\w+),").Groups;
        // Swapping the first ingredient for one that differs from the asked one makes the drink
        // wrong.
        run.Input(Serve(4, asked[1].Value == "coffee" ? "chocolate" : "coffee", "milk", "milk"));
        Assert.Equal("CorrectOrders \"01\"", Shown("CorrectOrders"));
        Assert.Equal("WrongOrders \"01\"", Shown("WrongOrders"));

        // A hundred seconds outlasts what remains, about 88 plus the 15-second bonus minus the
        // time spent serving.
        run.Input("wait 100");
        Assert.Equal("Timer \"00:00:00\"", Shown("Timer"));
        Assert.Equal("StoryText \"That's all for tonight.\"", Shown("StoryText"));
        run.Input("key Return", "wait 1");
        // The result screen carries the run's counts.
        Assert.Equal("CorrectResult \"= 01\"", Shown("CorrectResult"));
        Assert.Equal("WrongResult \"= 01\"", Shown("WrongResult"));
    }

    [Fact]
    public void FreeBrewRepliesByTheCharactersRulesThenItsListThenTheGenericList()
    {
        using var run = new GameRun();
        run.Input(ToEndless);
        run.Input("click FreeBrewButton", "wait 3");
        // Free brew opens with Ren, who says the generic greeting.
        Assert.Equal("ChatBalloonText \"Surprise me!\"", Shown("ChatBalloonText"));
        // Ren has no replies of its own: the generic reply to a new drink
        run.Input(Serve(1, "coffee", "milk", "chocolate"));
        Assert.Equal("ChatBalloonText \"I've never had this before!\"", Shown("ChatBalloonText"));

        // The character select switches the customer to Aiko.
        run.Input("wait 3", "click CharacterSelectButton", "wait 0.5", "click CharacterItem(Clone)", "wait 0.5");
        Assert.Equal("ChatBalloonText \"Surprise me, Alice. Something warm?\"", Shown("ChatBalloonText"));
        // Aiko's special rule for a mocha, before her own list
        run.Input(Serve(1, "coffee", "milk", "chocolate"));
        Assert.Equal("ChatBalloonText \"A mocha, just how I like it.\"", Shown("ChatBalloonText"));
        run.Input("wait 3");
        // a drink her rules don't name: a reply from her own list
        run.Input(Serve(1, "chocolate", "milk", "milk"));
        // Her list's reply is picked, not fixed, so either of her lines passes.
        Assert.Contains(Shown("ChatBalloonText"), new[] { "ChatBalloonText \"Mm. That hits the spot.\"", "ChatBalloonText \"Not bad, Alice.\"" });
    }
}
