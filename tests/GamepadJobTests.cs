using System.Linq;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>Playing by gamepad: a new profile, the opening, the day's cutscene and newspaper, the dialogue and a drink brewed and served, with pad lines only;
/// the pause menu and the main menu's screens by pad.</summary>
public class GamepadJobTests
{
    static string Said => PlayerInput.Show().First(l => l.StartsWith("StoryText"));

    [Fact]
    public void ANewProfileServesItsFirstDrinkByGamepad()
    {
        using var run = new GameRun();
        run.Input("wait 1", "pad Action1", "wait 9", "pad Action1", "wait 2", "pad Action1", "wait 3");
        Assert.Contains("NameInput [input] \"Barista\"", PlayerInput.Show());
        run.Input("pad Start", "wait 1", "pad Action1", "wait 3");
        Assert.Equal("Barista", TG_Static.profileData.ProfileName);
        run.Input("pad Action1", "wait 5");
        Assert.Equal("OpeningCutScene", SceneManager.GetActiveScene().name);
        run.Input(DayJobTests.ThroughTheOpening.Select(l => l.Replace("key Return", "pad Action1")).ToArray());
        Assert.Contains("DayText \"Saturday, \\nMarch 22nd, 2025\"", PlayerInput.Show());
        run.Input("pad Action1", "wait 7", "pad Action1", "wait 1");
        Assert.Equal("StoryText \"Evening, Barista. It is raining again.\"", Said);
        run.Input("pad Action1", "wait 1", "pad Action1", "wait 1", "pad Action1", "wait 3");
        Assert.Equal("coffeeButton", EventSystem.current.currentSelectedGameObject.name);
        run.Input("pad Action1", "wait 1", "pad DPadRight", "wait 1", "pad DPadRight", "wait 1", "pad Action1", "wait 1", "pad DPadLeft", "wait 1", "pad Action1", "wait 3");
        Assert.Contains("DrinkName \"Mocha\"", PlayerInput.Show());
        run.Input("pad Action1", "wait 3");
        Assert.Equal("StoryText \"A mocha! Just what I wanted.\"", Said);
        Assert.True(TG_Static.profileData.CheckDrinkUnlockedContain("mocha"));
    }

    [Fact]
    public void ThePauseMenuAndTheMainMenuGoByGamepad()
    {
        using var run = new GameRun();
        run.Input(DayJobTests.NewGame.Concat(DayJobTests.ThroughTheOpening).Concat(new[] { "key Return", "wait 7", "click StartDayButton", "wait 1" }).ToArray());
        run.Input("pad Start", "wait 1", "pad DPadDown", "wait 0.1", "pad DPadDown", "wait 0.1", "pad DPadDown", "wait 0.1", "pad Action1", "wait 3");
        Assert.Contains("  SkipTextValue \"Read\"", PlayerInput.Show());
        Assert.DoesNotContain("ResumeButton [button]", PlayerInput.Show());
        run.Input("pad Action2", "wait 3", "pad DPadDown", "wait 0.1", "pad Action1", "wait 1");
        Assert.Contains("Text \"Return to the main menu? Unsaved progress will be lost.\"", PlayerInput.Show());

        // after a click, the first pad press switches the device
        run.Input("click Yes", "wait 5", "pad DPadDown", "wait 0.1", "pad DPadDown", "wait 0.1", "pad DPadDown", "wait 0.1", "pad DPadDown", "wait 0.1", "pad Action1", "wait 3");
        Assert.Contains("  LanguageValue \"English\"", PlayerInput.Show());
        run.Input("pad Action2", "wait 3", "pad DPadUp", "wait 0.1", "pad Action1", "wait 3");
        Assert.Contains("GalleryButton [button]", PlayerInput.Show());
        run.Input("pad Action2", "wait 3", "pad Action3", "wait 3");
        Assert.Contains("ModsCloseButton [button]", PlayerInput.Show());
        run.Input("click ModsCloseButton", "wait 3", "pad DPadUp", "wait 0.1", "pad DPadUp", "wait 0.1", "pad DPadUp", "wait 0.1", "pad Action1", "wait 5");
        Assert.Equal("EndlessModeScene", SceneManager.GetActiveScene().name);
    }
}
