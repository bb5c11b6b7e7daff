/*
 * Checks the main chapter's quick save: a pause-menu save with its overwrite question, Continue
 * from the main menu bringing back the line, stage, affection and inventory of that save, a save
 * taken while brewing, and loading an earlier day from the calendar. Assertions read the shown
 * lines, the characters on every active stage, the inventory and the chapter's QuickSaveData,
 * whose RunningCommandIdx grows by one per line advanced.
 */
using System.Linq;
using Fungus;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>Save in the middle of a day, Continue from the main menu, and load a past day from the calendar.</summary>
public class SaveLoadJobTests
{
    /// <summary>
    /// Stops on the first day's second line.
    /// </summary>
    static readonly string[] ToTheSecondLine = DayJobTests.NewGame.Concat(DayJobTests.ThroughTheOpening)
        .Concat(new[] { "key Return", "wait 7", "click StartDayButton", "wait 1", "key Return", "wait 1" }).ToArray();
    /// <summary>
    /// Ends at the confirmation; each caller clicks Yes or No.
    /// </summary>
    static readonly string[] Save = { "click PauseButton", "wait 1", "click SaveButton", "wait 1" };

    /// <summary>
    /// First throws when no story line is shown.
    /// </summary>
    static string Said => PlayerInput.Show().First(l => l.StartsWith("StoryText"));
    /// <summary>
    /// Each character on an active stage as name@position, e.g. Aiko@Left.
    /// </summary>
    static string[] OnStage => Stage.ActiveStages.SelectMany(s => s.CharactersSpineOnStage).Select(c => c.DialogueNameId + "@" + c.SpineState.position.name).ToArray();
    static string[] Items => TG_InventoryManager.Instance.GetInventorySaveData().Select(i => i.ItemStack.ItemKey).ToArray();
    /// <summary>
    /// Null until a quick save exists.
    /// </summary>
    static TG_SaveStateData QuickSave => TG_Static.profileData.GetSpecificChapterData("main").QuickSaveData;

    [Fact]
    public void ASaveInTheDayContinuesAtTheNextLine()
    {
        using var run = new GameRun();
        run.Input(ToTheSecondLine);
        Assert.Equal("StoryText \"Room for one more?\"", Said);
        run.Input(Save);
        Assert.Contains("Text \"Overwrite this save?\"", PlayerInput.Show());
        run.Input("click Yes", "wait 1", "click ResumeButton", "wait 1");
        Assert.Equal(new[] { "Aiko@Left" }, OnStage);

        // played on past the save: the mocha earns affection and the umbrella, then back to the menu without saving
        run.Input(new[] { "key Return", "wait 1", "key Return", "wait 3" }.Concat(DayJobTests.Serve("coffee", "chocolate", "milk")).ToArray());
        run.Input("key Return", "wait 1", "key Return", "wait 3");
        // The mocha earned 3 affection and the umbrella; neither was saved.
        Assert.Equal(3, TG_Static.GetCharacterAllAffection("aiko"));
        Assert.Equal(new[] { "umbrella" }, Items);
        run.Input("click PauseButton", "wait 1", "click QuitButton", "wait 1", "click Yes", "wait 5");
        Assert.Contains("  Label \"Continue\"", PlayerInput.Show());

        run.Input("click ContinueButton", "wait 8");
        Assert.Equal("StoryText \"Room for one more?\"", Said);
        // Continue rolls affection and inventory back to the save, and the stage is rebuilt as it
        // was.
        Assert.Equal(0, TG_Static.GetCharacterAllAffection("aiko"));
        Assert.Empty(Items);
        Assert.Equal(new[] { "Aiko@Left" }, OnStage);
        run.Input("key Return", "wait 1");
        Assert.Equal("StoryText \"Something warm, please. Sweet, with coffee in it.\"", Said);
    }

    [Fact]
    public void ASaveWhileBrewingKeepsTheLastSaveAndTheOrderGoesOn()
    {
        using var run = new GameRun();
        run.Input(DayJobTests.NewGame.Concat(DayJobTests.ThroughTheOpening).Concat(DayJobTests.ToTheRequest).ToArray());
        // Taken before saving: a save while brewing must log no exception and leave the index
        // unchanged.
        var saved = QuickSave.RunningCommandIdx;
        run.Input(Save);
        run.Input("click Yes", "wait 1", "click ResumeButton", "wait 1");
        Assert.DoesNotContain(run.Log, l => l.StartsWith("[exception]"));
        Assert.Equal(saved, QuickSave.RunningCommandIdx);
        run.Input(DayJobTests.Serve("coffee", "chocolate", "milk"));
        // The order goes on after the save, and the mocha gets its reply.
        Assert.Equal("StoryText \"A mocha! Just what I wanted.\"", Said);
    }

    [Fact]
    public void TheCalendarLoadsAPastDayFromItsBeginning()
    {
        using var run = new GameRun();
        // A wrong drink (coffee, milk, milk) ends the first day, and the steps below start the
        // second.
        run.Input(DayJobTests.NewGame.Concat(DayJobTests.ThroughTheOpening).Concat(DayJobTests.ToTheRequest).Concat(DayJobTests.Serve("coffee", "milk", "milk")).ToArray());
        run.Input("key Return", "wait 3", "key Return", "wait 12", "key Return", "wait 15", "key Return", "wait 7", "click StartDayButton", "wait 1");
        Assert.Equal("StoryText \"Quite a storm tonight.\"", Said);
        // Loading from the calendar asks first, since unsaved progress is lost.
        run.Input("click PauseButton", "wait 1", "click LoadButton", "wait 2", "click CalendarCell6", "wait 1");
        Assert.Contains("Text \"Load this save? Unsaved progress will be lost.\"", PlayerInput.Show());
        run.Input("click Yes", "wait 15", "key Return", "wait 7");
        // The first day's headline shows again before StartDayButton, so the day loads from its
        // beginning and not from a quick save.
        Assert.Contains("Headline \"Rain returns to the city\"", PlayerInput.Show());
        run.Input("click StartDayButton", "wait 1");
        Assert.Equal("StoryText \"Evening, Alice. It is raining again.\"", Said);
    }

    [Fact]
    public void ContinueWithNoQuickSaveStartsTheOpening()
    {
        using var run = new GameRun();
        run.Input(DayJobTests.NewGame.Take(13).ToArray());
        // ShowContinue is set by hand with no quick save; the options round trip refreshes the
        // menu, whose button then still reads Play and starts the opening.
        TG_Static.profileData.GetSpecificChapterData("main").ShowContinue = true;
        run.Input("click OptionsButton", "wait 2", "click OptionsBack", "wait 2");
        Assert.Null(QuickSave);
        Assert.Contains("  Label \"Play\"", PlayerInput.Show());
        run.Input("click ContinueButton", "wait 5");
        Assert.Equal("OpeningCutScene", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void AnOverwriteAsksFirst()
    {
        using var run = new GameRun();
        run.Input(ToTheSecondLine);
        run.Input(Save);
        run.Input("click Yes", "wait 1", "click ResumeButton", "wait 1", "key Return", "wait 1");
        var saved = QuickSave.RunningCommandIdx;
        run.Input(Save);
        Assert.Contains("Text \"Overwrite this save?\"", PlayerInput.Show());
        // No keeps the earlier save.
        run.Input("click No", "wait 1");
        Assert.Equal(saved, QuickSave.RunningCommandIdx);
        run.Input("click SaveButton", "wait 1", "click Yes", "wait 1");
        // After one Return past the first save, a confirmed save moves the index on by one.
        Assert.Equal(saved + 1, QuickSave.RunningCommandIdx);
    }
}
