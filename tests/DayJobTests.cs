/*
 * Plays a whole game by feeding scripted input lines to a GameRun, then checks the lines
 * PlayerInput.Show lists and the profile saved in slot 0. The static arrays chain in order.
 * NewGame ends in the opening cutscene, ThroughTheOpening steps through it to the first day's
 * text, and ToTheRequest goes from there to the first brew request. EndingJobTests reuses NewGame
 * and ThroughTheOpening, so changing their steps or waits moves where that test starts too. Each
 * test opens its own GameRun in a using statement.
 */
using System.Linq;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>A new game and its first day: the opening, the day's cutscene, the newspaper, the dialogue, the brew request and the next day.</summary>
public class DayJobTests
{
    internal static readonly string[] NewGame =
    {
        "wait 1", "click SelectLanguage", "wait 9", "key Space", "wait 2", "click ProfileSlot(Clone)", "wait 2",
        "click NameInput", "type Alice", "click SubmitName", "wait 1", "click Yes", "wait 3", "click PlayButton", "wait 5"
    };
    /// <summary>
    /// Six pairs of "key Return", "wait 7" are flattened to 12 lines, and one more "wait 7" makes
    /// 13.
    /// </summary>
    internal static readonly string[] ThroughTheOpening = Enumerable.Repeat(new[] { "key Return", "wait 7" }, 6).SelectMany(l => l).Concat(new[] { "wait 7" }).ToArray();
    internal static readonly string[] ToTheRequest = { "key Return", "wait 7", "click StartDayButton", "wait 1", "key Return", "wait 1", "key Return", "wait 1", "key Return", "wait 3" };

    /// <summary>
    /// Serve("coffee", "chocolate", "milk") gives click coffeeButton, click chocolateButton, click
    /// milkButton, wait 3, click ServeButton, wait 3.
    /// </summary>
    internal static string[] Serve(params string[] ingredients) =>
        ingredients.Select(i => $"click {i}Button").Concat(new[] { "wait 3", "click ServeButton", "wait 3" }).ToArray();

    /// <summary>
    /// Show indents a line two spaces per shown ancestor, so StartsWith matches only an unindented
    /// StoryText line, and First throws when there is none.
    /// </summary>
    internal static string Said => PlayerInput.Show().First(l => l.StartsWith("StoryText"));
    /// <summary>
    /// The [filled and [sprite parts come only from PlayerInput.GameState, since Describe adds no
    /// such parts itself. The lines keep Show's hierarchy order and indentation, so the expected
    /// strings below depend on both.
    /// </summary>
    static string Stats => string.Join(" ", PlayerInput.Show().Where(l => l.Contains(" [filled ") || l.Contains(" [sprite ")));

    [Fact]
    public void ANewGamePlaysItsFirstDayIntoTheNext()
    {
        using var run = new GameRun();
        run.Input(NewGame);
        Assert.Equal("OpeningCutScene", SceneManager.GetActiveScene().name);
        run.Input(ThroughTheOpening);
        Assert.Contains("DayText \"Saturday, \\nMarch 22nd, 2025\"", PlayerInput.Show());
        run.Input("key Return", "wait 7");
        Assert.Contains("Headline \"Rain returns to the city\"", PlayerInput.Show());
        run.Input("click StartDayButton", "wait 1");
        Assert.Equal("StoryText \"Evening, Alice. It is raining again.\"", Said);
        run.Input("key Return", "wait 1", "key Return", "wait 1", "key Return", "wait 3");
        Assert.Contains("chocolateButton [button]", PlayerInput.Show());
        run.Input(Serve("coffee", "chocolate", "milk"));
        Assert.Equal("StoryText \"A mocha! Just what I wanted.\"", Said);
        run.Input("key Return", "wait 1", "key Return", "wait 3");
        Assert.Equal("StoryText \"See you tomorrow, Alice.\"", Said);
        run.Input("key Return", "wait 12", "key Return", "wait 15");
        Assert.Contains("DayText \"Sunday, \\nMarch 23rd, 2025\"", PlayerInput.Show());

        // The profile is read back from slot 0 as saved, so these checks see what the finished day
        // wrote.
        var profile = TG_SaveLoadManager.LoadProfileData(0);
        Assert.True(profile.CheckDayFinished(1));
        Assert.True(profile.CheckDrinkUnlockedContain("mocha"));
        Assert.Contains(profile.GetSpecificChapterData("main").InventoryItemSaveDatas, item => item.ItemStack.ItemKey == "umbrella");
        run.Input("key Return", "wait 7");
        Assert.Contains("Headline \"Storm warning tonight\"", PlayerInput.Show());
        // The loaded profile replaces the static one, so CheckUnlockedDay reads the saved data.
        TG_Static.profileData = TG_SaveLoadManager.LoadProfileData(0);
        Assert.True(TG_Static.profileData.CheckUnlockedDay(2));
        Assert.Equal(3, TG_Static.GetCharacterAllAffection("aiko"));
    }

    [Fact]
    public void TheOtherRulesDrinkTakesTheOtherBlock()
    {
        using var run = new GameRun();
        // The three arrays together leave the game at the first brew request.
        run.Input(NewGame.Concat(ThroughTheOpening).Concat(ToTheRequest).ToArray());
        // the brew panel's bars fill to the drink's stats; a trashed drink's cup starts again, here made cold
        run.Input("click coffeeButton", "click chocolateButton", "click chocolateButton", "wait 3");
        Assert.Equal("Sweetness [filled 3/6] Bitterness [filled 4/6] Warmth [filled 3/6] Coolness [filled 0/6] HotColdIndicator [sprite Hot]", Stats);
        // Trash empties the cup. HotColdButton is clicked before the ingredients, and the
        // indicator below reads Cold.
        run.Input("click TrashButton", "wait 3", "click HotColdButton", "click coffeeButton", "click milkButton", "click milkButton", "wait 3");
        Assert.Equal("Sweetness [filled 2/6] Bitterness [filled 3/6] Warmth [filled 2/6] Coolness [filled 1/6] HotColdIndicator [sprite Cold]", Stats);
        run.Input("click ServeButton", "wait 3");
        Assert.Equal("StoryText \"Hm, not quite what I asked for.\"", Said);
        run.Input("key Return", "wait 3");
        Assert.Equal("StoryText \"See you tomorrow, Alice.\"", Said);
        Assert.Equal(0, TG_Static.GetCharacterAllAffection("aiko"));
        // This reads the in-memory profile. The run stops before the day ends, unlike the first
        // test, where the saved profile holds the umbrella.
        Assert.Empty(TG_Static.profileData.GetSpecificChapterData("main").InventoryItemSaveDatas);
    }
}
