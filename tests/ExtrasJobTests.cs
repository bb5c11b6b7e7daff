/*
 * Checks the main menu's extras by playing the game through scripted input lines and reading the
 * screen through PlayerInput.Show(). The gallery test shows that a picture's new mark goes away
 * once the picture is opened and stays gone after a restart. The comic test pages through the
 * comics and zooms. The achievement test unlocks an achievement in a challenge run and reads it
 * from the reloaded profile. Restart keeps the same save folder, so LoadProfile picks up the
 * profile that NewProfile created before it.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

/// <summary>The main menu's extras: the gallery, the comics and the achievements.</summary>
public class ExtrasJobTests
{
    /// <summary>
    /// Script for an empty save folder: picks the language, skips the title with Space, fills the
    /// empty slot with a typed name and confirms with Yes.
    /// </summary>
    internal static readonly string[] NewProfile = { "wait 1", "click SelectLanguage", "wait 9", "key Space", "wait 2", "click ProfileSlot(Clone)", "wait 2",
        "click NameInput", "type Alice", "click SubmitName", "wait 1", "click Yes", "wait 3" };
    /// <summary>
    /// Script for after a Restart on the same folder. It has no language step and loads the
    /// existing slot instead of naming a new one.
    /// </summary>
    internal static readonly string[] LoadProfile = { "wait 9", "key Space", "wait 2", "click ProfileSlot(Clone)", "wait 1", "click LoadProfile", "wait 3" };
    static readonly string[] OpenGallery = { "click ExtrasButton", "wait 2", "click GalleryButton", "wait 2" };
    /// <summary>
    /// The two leading spaces belong to the line Show() returns, so Assert.Single and
    /// DoesNotContain match the whole line exactly.
    /// </summary>
    const string NewMark = "  Label \"New\"";

    [Fact]
    public void AnUnlockedPictureIsMarkedNewUntilSeenAndTheMarkStaysOffAfterBack()
    {
        using var run = new GameRun();
        run.Input(NewProfile);
        run.Input(OpenGallery);
        // Two gallery items show, but exactly one line carries the new mark.
        Assert.Single(PlayerInput.Show(), NewMark);
        Assert.Equal(2, PlayerInput.Show().Count(l => l.StartsWith("GalleryItem")));

        run.Input("click GalleryItem(Clone)", "wait 1");
        var shown = PlayerInput.Show();
        Assert.Contains("Description \"Art by R. Hartono\"", shown);
        Assert.Contains("BigPicturePage \"1/2\"", shown);
        // The mark is gone while the big picture is still open, before any Back or save.
        Assert.DoesNotContain(NewMark, shown);
        run.Input("click BigPictureRight", "wait 1");
        shown = PlayerInput.Show();
        Assert.Contains("BigPicturePage \"2/2\"", shown);
        // The second page has no Description line, so the description is tied to the page and not
        // to the whole picture.
        Assert.DoesNotContain(shown, l => l.StartsWith("Description"));

        run.Input("click BigPictureClose", "wait 1", "click GalleryBack", "wait 2");
        // State in memory is lost here, so the missing mark afterwards must come from the saved
        // profile.
        run.Restart();
        run.Input(LoadProfile);
        run.Input(OpenGallery);
        // Both items fit on one page, so the page counter reads 1/1.
        Assert.Contains("GalleryPage \"Page 1/1\"", PlayerInput.Show());
        Assert.DoesNotContain(NewMark, PlayerInput.Show());
    }

    [Fact]
    public void TheComicReaderShowsEachComicsPagesAndZooms()
    {
        using var run = new GameRun();
        run.Input(NewProfile);
        run.Input("click ExtrasButton", "wait 2", "click ComicButton", "wait 2");
        Assert.Equal(2, PlayerInput.Show().Count(l => l.StartsWith("ComicItem")));
        run.Input("click ComicItem(Clone)", "wait 1");
        Assert.Contains("ComicTitle \"The First Cup\"", PlayerInput.Show());
        Assert.Equal(new[] { "ComicFirstCupPage1En", "ComicFirstCupPage2En" }, Pages());

        // One zoom step sets the pages' scale to 4/3, which is compared to three decimals.
        run.Input("click ComicZoomIn");
        Assert.Equal(4 / 3f, GameObject.Find("ComicPages").transform.localScale.x, 3);
        // Moving to the next comic resets the zoom to a scale of 1 and loads that comic's three
        // pages.
        run.Input("click ComicNext", "wait 1");
        Assert.Contains("ComicTitle \"A Rainy Night\"", PlayerInput.Show());
        Assert.Equal(3, Pages().Length);
        Assert.Equal(1, GameObject.Find("ComicPages").transform.localScale.x);

        run.Input("click ComicClose", "wait 1", "click ComicBack", "wait 2");
        // Back leaves the comic list: the extras' ComicButton shows again and no ComicItem line is
        // left.
        Assert.Contains("ComicButton [button]", PlayerInput.Show());
        Assert.DoesNotContain(PlayerInput.Show(), l => l.StartsWith("ComicItem"));
    }

    [Fact]
    public void ServingDrinksUntilTheCountUnlocksAnAchievementKeptInTheProfile()
    {
        using var run = new GameRun();
        run.Input(EndlessJobTests.ToEndless);
        run.Input("click ChallengeButton", "wait 3");
        // Two rounds. Each reads the three ingredients the customer asks for from the balloon with
        // the regex and serves them. The achievement is asserted locked before each round, so
        // serving once is not enough; it unlocks only after the second serving.
        for (int i = 0; i < 2; i++)
        {
            Assert.False(TG_Static.profileData.GetAchievementStatusCompleted("onTheClock"));
            var asked = Regex.Match(EndlessJobTests.Shown("ChatBalloonText"), @"with (\w+), (\w+) and (\w+)\?").Groups;
            run.Input(EndlessJobTests.Serve(4, asked[1].Value, asked[2].Value, asked[3].Value));
        }
        // Waits out the run's clock and returns to the main menu, so the unlock must already be
        // saved when the restart comes.
        run.Input("wait 150", "key Return", "wait 1", "click BackToSelectModeButton", "wait 1", "click BackToMainMenuButton", "wait 4");

        run.Restart();
        run.Input(LoadProfile);
        run.Input("click ExtrasButton", "wait 2", "click AchievementsButton", "wait 2", "click AchievementIcon(Clone)");
        var shown = PlayerInput.Show();
        // The achievements screen counts one of five achievements as completed.
        Assert.Contains("ProgressNumber \"1/5\"", shown);
        Assert.Contains("AchievementName \"On the Clock\"", shown);
        Assert.Contains("AchievementDescription \"Served two drinks as asked in one challenge run.\"", shown);
    }

    /// <summary>
    /// Returns the sprite names of every Image under ComicPages in child order; the checks compare
    /// this list against each comic's pages.
    /// </summary>
    static string[] Pages() => GameObject.Find("ComicPages").GetComponentsInChildren<UnityEngine.UI.Image>().Select(i => i.sprite.name).ToArray();
}
