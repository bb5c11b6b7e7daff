using System.Linq;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>The ending: the last day's end, the story arcs' endings, the credits and their skip, the notice and the main menu.</summary>
public class EndingJobTests
{
    // a latte where Aiko asked for a mocha: her arc does not end well
    static readonly string[] ThroughTheFirstDay =
    {
        "key Return", "wait 7", "click StartDayButton", "wait 1", "key Return", "wait 1", "key Return", "wait 1", "key Return", "wait 3",
        "click coffeeButton", "click milkButton", "click milkButton", "wait 3", "click ServeButton", "wait 3",
        "key Return", "wait 3", "key Return", "wait 12", "key Return", "wait 15"
    };
    // the last day, never saved (each day saves itself as it starts): the storm's picture, the letter, Ren's latte and Aiko's letter back
    static readonly string[] ThroughTheLastDay =
    {
        "key Return", "wait 7", "click StartDayButton", "wait 1", "key Return", "wait 1", "key Return", "wait 1", "key Return", "wait 1", "key Return", "wait 3",
        "click coffeeButton", "click milkButton", "click milkButton", "wait 3", "click ServeButton", "wait 3", "key Return", "wait 1"
    };

    static string Shown(string name) => EndlessJobTests.Shown(name);
    static string Scene => SceneManager.GetActiveScene().name;

    [Fact]
    public void TheLastDayEndsInTheEndingAndCreditsAndTheNoticeReturnsToTheMainMenu()
    {
        using var run = new GameRun();
        // A whole new game from the menu through both nights, so the ending reads the hearts and
        // arcs that play left behind.
        run.Input(DayJobTests.NewGame.Concat(DayJobTests.ThroughTheOpening).Concat(ThroughTheFirstDay).Concat(ThroughTheLastDay).ToArray());
        Assert.Equal("StoryText \"My letter. Thank you, Alice.\"", Shown("StoryText")); // too few hearts for her other line
        // The last line's press leads into the ending scene about six seconds later.
        run.Input("key Return", "wait 6");
        Assert.Equal("EndingScene", Scene);
        Assert.Equal("EndingTheme", TG_AudioManager.Instance.currentBGMAudioSource.clip.name);
        Assert.Equal("EndingText \"Aiko kept her songs to herself.\"", Shown("EndingText"));
        run.Input("wait 8");
        Assert.Equal("EndingText \"Ren opened his own shop.\"", Shown("EndingText"));
        run.Input("wait 12");
        // Credits follow about twenty seconds after the first ending line.
        Assert.Equal("CreditText \"Coffee Talk: made by the cafe crew\"", Shown("CreditText"));

        // one press shows how to skip, until the repeat time has passed; two skip the credits
        run.Input("key Return", "wait 0.5");
        // The first press shows only the hint and does not skip.
        Assert.Equal("Text \"Press any key to skip\"", Shown("Text"));
        run.Input("wait 3");
        // After the repeat time the hint is gone, and a single press would only show it again.
        Assert.Null(Shown("Text"));
        // Two presses half a second apart fall inside the repeat time and skip the credits.
        run.Input("key Return", "wait 0.5", "key Return", "wait 7");
        Assert.Equal("InGameScene", Scene);
        Assert.Equal("StoryText \"One more night at the cafe, Alice.\"", Shown("StoryText"));
        Assert.Null(TG_AudioManager.Instance.currentBGMAudioSource); // the music reset after the credits
        // The in-game save manager records the reset as the playing music key.
        Assert.Equal("ResetMusic", TG_GameManager.Instance.saveLoadInGameManager.playingBgmKey);
        run.Input("key Return", "wait 1");
        Assert.Equal("StoryText \"Thank you for playing.\"", Shown("StoryText"));

        run.Input("key Return", "wait 2");
        // The notice follows the game's last line.
        Assert.Equal("EndingNotificationText \"You have seen every night. A new game keeps your drinks and gallery.\"", Shown("EndingNotificationText"));
        run.Input("wait 6");
        Assert.Equal("MainMenuScene", Scene);
        // The profile is read back from slot 0 on disk, so the clear and the achievement must have
        // been saved, not only held in memory.
        var profile = TG_SaveLoadManager.LoadProfileData(0);
        Assert.True(profile.GetSpecificChapterData("main").GameCleared);
        Assert.True(profile.GetAchievementStatusCompleted("storyEnd"));

        // the storm's picture of the second night unlocked the second picture
        run.Input("click ExtrasButton", "wait 2", "click GalleryButton", "wait 2");
        // Both pictures show as new: the one a new profile starts with and the storm's, since
        // neither has been opened in this run.
        Assert.Equal(2, PlayerInput.Show().Count(l => l == "  Label \"New\""));
        run.Input("click GalleryItem(Clone)", "wait 1", "click BigPictureRight", "wait 1");
        Assert.Equal("Description \"Art by M. Sato\"", Shown("Description"));
    }
}
