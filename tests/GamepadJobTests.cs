using System.Linq;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>Playing by gamepad: a new profile, the opening, the day's cutscene and newspaper, the dialogue, the phone's apps and a drink brewed and served,
/// with pad lines only; the profiles, the pause menus, the main menu's screens, endless mode's result and the pop-ups' Yes by pad.</summary>
public class GamepadJobTests
{
    /// <summary>
    /// Fails the test at once if no dialogue line is shown.
    /// </summary>
    static string Said => PlayerInput.Show().First(l => l.StartsWith("StoryText"));
    static string Welcome => PlayerInput.Show().First(l => l.Contains("Welcome "));

    /// <summary>Pad presses a frame apart.</summary>
    static string[] Pad(params string[] controls) => controls.SelectMany(c => new[] { "pad " + c, "wait 0.1" }).ToArray();

    [Fact]
    public void ANewProfileServesItsFirstDrinkByGamepad()
    {
        using var run = new GameRun();
        // Action1 confirms the language, the title screen and the empty slot.
        run.Input("wait 1", "pad Action1", "wait 9", "pad Action1", "wait 2", "pad Action1", "wait 3");
        // The name field starts filled with "Barista", so a pad player can accept it as it is.
        Assert.Contains("NameInput [input] \"Barista\"", PlayerInput.Show());
        // Start submits the name, and Action1 answers Yes.
        run.Input("pad Start", "wait 1", "pad Action1", "wait 3");
        Assert.Equal("Barista", TG_Static.profileData.ProfileName);
        run.Input("pad Action1", "wait 5");
        Assert.Equal("OpeningCutScene", SceneManager.GetActiveScene().name);
        // The opening is replayed with Return swapped for Action1, so it uses pad input only.
        run.Input(DayJobTests.ThroughTheOpening.Select(l => l.Replace("key Return", "pad Action1")).ToArray());
        Assert.Contains("DayText \"Saturday, \\nMarch 22nd, 2025\"", PlayerInput.Show());
        run.Input("pad Action1", "wait 7", "pad Action1", "wait 1");
        Assert.Equal("StoryText \"Evening, Barista. It is raining again.\"", Said);
        run.Input("pad Action1", "wait 1", "pad Action1", "wait 1", "pad Action1", "wait 3");
        // After the dialogue, the focus lands on the first ingredient button so that the pad can
        // navigate.
        Assert.Equal("coffeeButton", EventSystem.current.currentSelectedGameObject.name);
        // the phone opens on its home screen at the recipes: up to the social media, up and right to the music, right to the news
        run.Input("pad Action3", "wait 2");
        run.Input(Pad("DPadUp", "Action1"));
        run.Input("wait 2");
        Assert.Contains("FriendsTab [button]", PlayerInput.Show());
        run.Input("pad Action2", "wait 2");
        run.Input(Pad("DPadUp", "DPadRight", "Action1"));
        run.Input("wait 2");
        Assert.Contains("PlayPauseButton [button]", PlayerInput.Show());
        run.Input("pad Action2", "wait 2");
        run.Input(Pad("DPadRight", "Action1"));
        run.Input("wait 2");
        Assert.Contains("NewsTitle \"Rain returns to the city\"", PlayerInput.Show());
        // The first back press closes the app and the second closes the phone, returning the focus
        // to the ingredients.
        run.Input("pad Action2", "wait 2", "pad Action2", "wait 2");
        Assert.Equal("coffeeButton", EventSystem.current.currentSelectedGameObject.name);
        // Three ingredients are picked with the d-pad to make a mocha, and the last Action1 serves
        // it.
        run.Input("pad Action1", "wait 1", "pad DPadRight", "wait 1", "pad DPadRight", "wait 1", "pad Action1", "wait 1", "pad DPadLeft", "wait 1", "pad Action1", "wait 3");
        Assert.Contains("DrinkName \"Mocha\"", PlayerInput.Show());
        run.Input("pad Action1", "wait 3");
        Assert.Equal("StoryText \"A mocha! Just what I wanted.\"", Said);
        Assert.True(TG_Static.profileData.CheckDrinkUnlockedContain("mocha"));
    }

    [Fact]
    public void TheProfilesPauseMenusMainMenuAndPopUpsGoByGamepad()
    {
        using var run = new GameRun();
        // a second profile, then the first loaded again and the second deleted, from profile select; once the gamepad has been used,
        // the first pad press after a click only switches back to it
        run.Input(DayJobTests.NewGame.Take(13).ToArray());
        run.Input("click ChangeProfileButton", "wait 2");
        // Right moves to an empty slot, and Start then accepts the default name.
        run.Input(Pad("DPadRight", "Action1"));
        run.Input("wait 2");
        run.Input(Pad("Start", "Action1"));
        run.Input("wait 3");
        Assert.Equal("  Welcome \"Welcome, Barista\"", Welcome);
        run.Input("click ChangeProfileButton", "wait 2");
        run.Input(Pad("DPadLeft", "Action1"));
        // From the first slot, a further Action1 loads it.
        run.Input("wait 1", "pad Action1", "wait 3");
        Assert.Equal("  Welcome \"Welcome, Alice\"", Welcome);
        // No in the delete pop-up leaves the slot, Yes deletes it
        run.Input("click ChangeProfileButton", "wait 2");
        run.Input(Pad("DPadRight", "DPadRight", "Action1"));
        // Action3 opens the delete pop-up, and Action1 on its default answer leaves the slot
        // alone.
        run.Input("wait 1", "pad Action3", "wait 1", "pad Action1", "wait 3");
        Assert.Contains("  DeleteProfile [button]", PlayerInput.Show());
        Assert.Equal("  Welcome \"Welcome, Alice\"", Welcome);
        // Left moves to Yes, which deletes the slot.
        run.Input("pad Action3", "wait 1");
        run.Input(Pad("DPadLeft", "Action1"));
        run.Input("wait 3");
        // The deleted slot shows as a new profile again.
        Assert.Equal(2, PlayerInput.Show().Count(l => l.Contains("NewProfile")));

        run.Input("click ProfileBackButton", "wait 2", "click PlayButton", "wait 5");
        run.Input(DayJobTests.ThroughTheOpening.Concat(new[] { "key Return", "wait 7", "click StartDayButton", "wait 1" }).ToArray());
        // The first Start only switches back from the mouse; the second opens the pause menu.
        run.Input("pad Start", "wait 0.1", "pad Start", "wait 1");
        run.Input(Pad("DPadDown", "DPadDown", "DPadDown", "Action1"));
        run.Input("wait 3");
        Assert.Contains("  SkipTextValue \"Read\"", PlayerInput.Show());
        // The settings screen replaces the pause list.
        Assert.DoesNotContain("ResumeButton [button]", PlayerInput.Show());
        run.Input("pad Action2", "wait 3");
        run.Input(Pad("DPadDown", "Action1"));
        Assert.Contains("Text \"Return to the main menu? Unsaved progress will be lost.\"", PlayerInput.Show());
        // Left selects Yes in the pop-up.
        run.Input(Pad("DPadLeft", "Action1"));
        run.Input("wait 5");
        Assert.Equal("MainMenuScene", SceneManager.GetActiveScene().name);

        run.Input(Pad("DPadDown", "DPadDown", "DPadDown", "DPadDown", "Action1"));
        run.Input("wait 3");
        Assert.Contains("  LanguageValue \"English\"", PlayerInput.Show());
        run.Input("pad Action2", "wait 3");
        run.Input(Pad("DPadUp", "Action1"));
        run.Input("wait 3");
        Assert.Contains("GalleryButton [button]", PlayerInput.Show());
        // Action3 on the main menu opens the mods screen, which is closed here by click.
        run.Input("pad Action2", "wait 3", "pad Action3", "wait 3");
        Assert.Contains("ModsCloseButton [button]", PlayerInput.Show());
        run.Input("click ModsCloseButton", "wait 3");
        run.Input(Pad("DPadUp", "DPadUp", "DPadUp", "DPadUp", "Action1"));
        run.Input("wait 5");
        Assert.Equal("EndlessModeScene", SceneManager.GetActiveScene().name);

        // a challenge run's result: continue starts the next run
        run.Input("click ChallengeButton", "wait 103", "key Return", "wait 1");
        // This press only switches back to the gamepad after the click.
        run.Input("pad DPadRight", "wait 0.5");
        run.Input(Pad("DPadRight", "Action1"));
        run.Input("wait 4");
        Assert.Contains("coffeeButton [button]", PlayerInput.Show());
        // Continue starts a new challenge run instead of returning to mode select.
        Assert.DoesNotContain("FreeBrewButton [button]", PlayerInput.Show());
        // Pause, then quit to the main menu and answer Yes with left and Action1.
        run.Input(Pad("Start", "DPadDown", "DPadDown", "Action1", "DPadLeft", "Action1"));
        run.Input("wait 5");
        // On the main menu, Start opens the quit pop-up, and Yes asks the engine to quit.
        run.Input(Pad("Start", "DPadLeft", "Action1"));
        Assert.True(UnityEngine.Engine.QuitRequested);
    }
}
