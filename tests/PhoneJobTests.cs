/*
 * Tests of the phone during a day: each run reaches the first day with shared step arrays, then
 * opens an app through Open, which presses Tab and clicks that app's button. Checks combine the
 * shown lines, narrowed by Shown to one object name, with live state read through static
 * singletons such as TG_GameManager.Instance, TG_AudioManager.Instance and TG_Static.profileData.
 * Some tests call game code directly between inputs, as when unlocking a character description, or
 * Restart and reload the profile to see what persisted.
 */
using System.Collections.Generic;
using System.Linq;
using Fungus;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

/// <summary>The phone in a day: its social media, music, newspaper and drink recipe apps; the chat log.</summary>
public class PhoneJobTests
{
    /// <summary>
    /// New game, opening and start of the first day: the run stands on the day's first line.
    /// </summary>
    static readonly string[] ToTheDay = DayJobTests.NewGame.Concat(DayJobTests.ThroughTheOpening).Concat(new[] { "key Return", "wait 7", "click StartDayButton", "wait 1" }).ToArray();
    /// <summary>
    /// Three Return presses reach the first order and leave the run on the brewing screen.
    /// </summary>
    static readonly string[] ToTheRequest = { "key Return", "wait 1", "key Return", "wait 1", "key Return", "wait 3" };
    /// <summary>
    /// Coffee, chocolate and milk, which the recipes test shows is the Mocha.
    /// </summary>
    static readonly string[] ServeAMocha = { "click coffeeButton", "click chocolateButton", "click milkButton", "wait 3", "click ServeButton", "wait 3" };

    /// <summary>
    /// The app button's name is the app name followed by AppButton, e.g. MusicAppButton.
    /// </summary>
    static string[] Open(string app) => new[] { "key Tab", "wait 2", $"click {app}AppButton", "wait 2" };

    /// <summary>The shown lines of the objects of that name, e.g. `DrinkName "Mocha"`.</summary>
    static List<string> Shown(string name) => PlayerInput.Show().Select(l => l.Trim()).Where(l => l.StartsWith(name + " ")).ToList();

    static TG_SmartPhoneManager Phone => TG_GameManager.Instance.smartPhoneManager;

    [Fact]
    public void SocialMediaListsTheFriendsAndTheDaysStoriesAndALikeRunsTheStorysCommand()
    {
        using var run = new GameRun();
        run.Input(ToTheDay);
        run.Input(Open("SocialMedia"));
        // Only Aiko is listed as a friend on the first day.
        Assert.Equal(new[] { "profileNameText \"Aiko\"" }, Shown("profileNameText"));
        run.Input("click Friend(Clone)", "wait 2");
        Assert.Equal(new[] { "Information \"Friends\"", "Information \"Friends\"", "Information \"Close friends\"" }, Shown("Information"));

        // a description unlocked before the ones above it shows in its own slot
        run.Input("click buttonBackDetailProfile", "wait 1");
        // Unlocks description index 2 alone; on reopening the detail, the third slot shows that
        // text while the two before it keep showing Friends.
        TG_Static.UnlockCharacter("aiko", new List<int> { 2 }, true);
        run.Input("click Friend(Clone)", "wait 2");
        Assert.Equal(new[] { "Information \"Friends\"", "Information \"Friends\"", "Information \"Never forgets her umbrella.\"" }, Shown("Information"));

        run.Input("click buttonBackDetailProfile", "wait 1", "click StoriesTab", "wait 1");
        // Both stories of the day are listed, and each carries a New mark.
        Assert.Equal(new[] { "ProfileName \"Aiko\"", "ProfileName \"Ren\"" }, Shown("ProfileName"));
        Assert.Equal(2, Shown("New").Count);
        // A like sets the story's LikeStatus in the social media save data and runs its command,
        // which here makes the aikoArc ending GOOD.
        run.Input("click LikeButton", "wait 1");
        Assert.True(Phone.socialMediaScreenPanel.GetStoriesSaveDatas().Single(s => s.StoriesKey == "aikoStory1").LikeStatus);
        Assert.Equal(ArcEndingStatus.GOOD, TG_Static.profileData.GetStoryArcData("aikoArc").EndingStatus);
        // The post text keeps the hashtag as a link, and one New mark is gone, so opening a story
        // clears its mark.
        run.Input("click Post(Clone)", "wait 2");
        Assert.Equal("storiesText \"Found a cozy cafe tonight. <a href=\"#RainyNight\">#RainyNight</a>\"", Shown("storiesText").Single());
        Assert.Single(Shown("New"));

        run.Input("click buttonBackDetailProfile", "wait 1", "click HashtagsTab", "wait 1");
        Assert.Equal(new[] { "ProfileName \"#RainyNight\"" }, Shown("ProfileName"));
        run.Input("click Hashtag(Clone)", "wait 1");
        // The hashtag's page lists the statuses that end with it, two here.
        Assert.Equal(2, Shown("StatusText").Count(l => l.EndsWith("#RainyNight\"")));
    }

    [Fact]
    public void MusicPlaysSkipsAndKeepsTheFavouritesInTheProfile()
    {
        using var run = new GameRun();
        run.Input(ToTheDay);
        run.Input(ToTheRequest);
        run.Input(Open("Music"));
        // Opening the app shows the song already playing.
        Assert.Equal("SongName \"Morning Brew\"", Shown("SongName").Single());
        // changePlaylistButton cycles through the playlists; two clicks reach the list of both
        // unlocked songs.
        run.Input("click PlaylistButton", "wait 1", "click changePlaylistButton", "click changePlaylistButton", "wait 1");
        Assert.Equal(new[] { "SongTitle \"Morning Brew\"", "SongTitle \"Rainy Night\"" }, Shown("SongTitle"));
        // the playing song's button pauses it; the playlist's next plays the next song in sorted order, the player's previous the one before in the shuffle
        run.Input("click Song(Clone)", "wait 1");
        // The first song entry is Morning Brew, the song playing, so clicking it pauses the music.
        Assert.False(TG_AudioManager.Instance.currentBGMAudioSource.isPlaying);
        run.Input("click nextButton", "wait 2");
        Assert.Equal("SongName \"Rainy Night\"", Shown("SongName").Single());
        // The shown title and the clip name differ: Rainy Night against RainyNight.
        Assert.Equal("RainyNight", TG_AudioManager.Instance.currentBGMAudioSource.clip.name);
        run.Input("click PreviousSongButton", "wait 2");
        Assert.Equal("MorningBrew", TG_AudioManager.Instance.currentBGMAudioSource.clip.name);

        // In add-favourite mode a click on the first song adds it instead of playing it; after
        // leaving the mode, two more playlist clicks show Favorites with only that song.
        run.Input("click addFavSongModeButton", "click Song(Clone)", "click addFavSongModeButton", "click changePlaylistButton", "click changePlaylistButton", "wait 1");
        Assert.Equal("playlistNameText \"Favorites\"", Shown("playlistNameText").Single());
        Assert.Equal(new[] { "SongTitle \"Morning Brew\"" }, Shown("SongTitle"));
        run.Restart();
        run.Input("wait 9", "key Space", "wait 2", "click ProfileSlot(Clone)", "wait 1", "click LoadProfile", "wait 3");
        var profile = TG_Static.profileData;
        Assert.Equal(new[] { "Morning Brew" }, profile.FavoriteSongPlaylist);
        Assert.Contains("Rainy Night", profile.SongUnlockedList);
        // The played record is keyed by the song title, not by the clip name.
        Assert.True(profile.MusicSongPlayedSaveData.ContainsKey("Rainy Night"));
    }

    [Fact]
    public void TheNewspaperHasAPageForEachDaySoFar()
    {
        using var run = new GameRun();
        run.Input(ToTheDay);
        run.Input(Open("Newspaper"));
        // On the first day the paper has one page.
        Assert.Equal("NewsTitle \"Rain returns to the city\"", Shown("NewsTitle").Single());
        Assert.Single(Shown("Page(Clone)"));
        run.Input("key Tab", "wait 2");
        run.Input(ToTheRequest);
        run.Input(ServeAMocha);
        // Serves the mocha, ends the first day and starts the second; the long waits cover the end
        // of the day and the scene changes.
        run.Input("key Return", "wait 1", "key Return", "wait 3", "key Return", "wait 12", "key Return", "wait 15", "key Return", "wait 7", "click StartDayButton", "wait 1");
        run.Input(Open("Newspaper"));
        Assert.Equal("NewsTitle \"Storm warning tonight\"", Shown("NewsTitle").Single());
        // The second day adds a page, and PreviousDayButton turns back to the first day's date and
        // title.
        Assert.Equal(2, Shown("Page(Clone)").Count);
        run.Input("click PreviousDayButton", "wait 1");
        Assert.Equal("NewsDate \"March 22nd, 2025\"", Shown("NewsDate").Single());
        Assert.Equal("NewsTitle \"Rain returns to the city\"", Shown("NewsTitle").Single());
    }

    [Fact]
    public void TheRecipesShowADrinkOnceItWasBrewed()
    {
        using var run = new GameRun();
        run.Input(ToTheDay);
        run.Input(ToTheRequest);
        run.Input(Open("DrinkRecipes"));
        // Cafe Latte is known from the start; the other recipe slot stays hidden until its drink
        // is brewed.
        Assert.Equal(new[] { "DrinkName \"Cafe Latte\"", "DrinkName \"Undiscovered recipe\"" }, Shown("DrinkName"));
        run.Input("key Tab", "wait 2");
        run.Input(ServeAMocha);
        run.Input(Open("DrinkRecipes"));
        // Serving the mocha names the entry.
        Assert.Equal(new[] { "DrinkName \"Cafe Latte\"", "DrinkName \"Mocha\"" }, Shown("DrinkName"));
        Assert.Equal("DrinkIngredient \"Coffee, Chocolate, Milk\"", Shown("DrinkIngredient").Last());
        run.Input("click DrinkIngredient", "wait 1");
        Assert.Equal("DescriptionText \"Coffee with steamed milk.\"", Shown("DescriptionText").Single());
        // the tabs filter by the base ingredient
        run.Input("click milkTab", "wait 1");
        Assert.Empty(Shown("DrinkName"));
        run.Input("click coffeeTab", "wait 1");
        Assert.Equal(2, Shown("DrinkName").Count);
    }

    [Fact]
    public void TheChatLogListsTheLinesSaidSoFarAndAgainAfterALoad()
    {
        using var run = new GameRun();
        run.Input(ToTheDay);
        // After one Return the log holds both lines said so far, each under its speaker's name.
        run.Input("key Return", "wait 1", "click ChatLogButton", "wait 1");
        var lines = new[] { "CharacterName \"Aiko\"", "DialogueText \"Evening, Alice. It is raining again.\"", "CharacterName \"Student\"", "DialogueText \"Room for one more?\"" };
        Assert.Equal(lines, PlayerInput.Show().Select(l => l.Trim()).Where(l => l.StartsWith("CharacterName ") || l.StartsWith("DialogueText ")));
        run.Input("click ChatLogBack", "wait 1");
        // Leaving the log takes its lines off the screen.
        Assert.Empty(Shown("DialogueText"));

        // saved on the second line, continued from the menu: the line said again keeps its speaker's name
        run.Input("click PauseButton", "wait 1", "click SaveButton", "wait 1", "click Yes", "wait 1", "click ResumeButton", "wait 1");
        // Quits to the menu and continues, so the log is rebuilt from the save and must match the
        // list above.
        run.Input("click PauseButton", "wait 1", "click QuitButton", "wait 1", "click Yes", "wait 5", "click ContinueButton", "wait 8", "click ChatLogButton", "wait 1");
        Assert.Equal(lines, PlayerInput.Show().Select(l => l.Trim()).Where(l => l.StartsWith("CharacterName ") || l.StartsWith("DialogueText ")));
    }

    [Fact]
    public void ThePhoneIsLockedWhileAikoHandsOverHerUmbrellaAndTheHotkeyRunsHerReaction()
    {
        using var run = new GameRun();
        // Serving the mocha and one Return reach the line where Aiko hands over her umbrella.
        run.Input(ToTheDay.Concat(ToTheRequest).Concat(ServeAMocha).Concat(new[] { "key Return", "wait 1" }).ToArray());
        Assert.Equal("StoryText \"Here, keep my umbrella for tonight.\"", Shown("StoryText").Single());
        // While this line is shown the phone cannot open, and blockToExecute names the block the
        // hotkey runs instead.
        Assert.False(Phone.canOpenSmartPhone);
        Assert.Equal("PhoneReaction", Phone.blockToExecute);
        // Aiko's spine animation state; track 0 holds her current pose.
        var aiko = GameObject.Find("Aiko").GetComponent<CharacterSpine>().SpineState.characterSpineGameObject.skeletonAnimation.AnimationState;
        // she frowns at the phone, which closes again, then looks as she did
        run.Input("key Tab", "wait 1.2");
        Assert.Equal("aiko-look_front_sad", aiko.GetCurrent(0).Animation.Name);
        run.Input("wait 2");
        Assert.Equal("aiko-look_front_idle", aiko.GetCurrent(0).Animation.Name);
        Assert.False(Phone.gameObject.activeSelf);
        run.Input("key Return", "wait 1");
        // On the next line the phone can be opened again.
        Assert.True(Phone.canOpenSmartPhone);
    }
}
