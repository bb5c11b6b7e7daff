/*
 * Covers the way from the first launch to the main menu: language choice, splash, press any key,
 * creating, loading and deleting profiles, and quitting. State is checked through
 * TG_GameStateManager's current state, the active scene, the shown lines and the profile file
 * ProfileData0 under SaveData/Steam in the run's data directory.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using Xunit;
using State = TG_GameStateManager.State;

/// <summary>The start: language choice, splash, press any key, profiles, the main menu.</summary>
public class StartJobTests
{
    /// <summary>
    /// Stops on the name entry of a new profile in the first slot.
    /// </summary>
    static readonly string[] ToNameEntry = { "wait 1", "click SelectLanguage", "wait 9", "key Space", "wait 2", "click ProfileSlot(Clone)", "wait 2" };
    static readonly string[] NewProfile = ToNameEntry.Concat(new[] { "click NameInput", "type Alice", "click SubmitName", "wait 1", "click Yes", "wait 3" }).ToArray();
    /// <summary>
    /// Used after Restart, when the language choice is no longer asked.
    /// </summary>
    static readonly string[] ToProfiles = { "wait 9", "key Space", "wait 2" };
    static readonly string[] LoadFirst = { "click ProfileSlot(Clone)", "wait 1", "click LoadProfile", "wait 3" };

    static State GameState => TG_GameStateManager.Instance.currentState;
    static string ProfileFile(GameRun run) => Path.Combine(run.DataDir, "SaveData", "Steam", "ProfileData0");

    [Fact]
    public void NewProfileReachesTheMainMenuAndLoadsOnTheNextRun()
    {
        using var run = new GameRun();
        run.Input(NewProfile);
        var menu = PlayerInput.Show();
        Assert.Contains("PlayButton [button]", menu);
        Assert.Contains("  Welcome \"Welcome, Alice\"", menu);
        Assert.Equal(State.MAIN_MENU, GameState);

        run.Restart();
        run.Input(ToProfiles);
        // On the second run the language choice is skipped and the saved profile is listed.
        Assert.DoesNotContain("SelectLanguage [button]", PlayerInput.Show());
        Assert.Contains("  ProfileName \"Alice\"", PlayerInput.Show());
        run.Input(LoadFirst);
        Assert.Equal("Alice", TG_Static.profileData.ProfileName);
        Assert.Equal(State.MAIN_MENU, GameState);

        run.Input("wait a second", "click QuitButton", "wait 1");
        Assert.Contains("Text \"Quit the game?\"", PlayerInput.Show());
        run.Input("click Yes");
        // Confirming quit only sets Engine.QuitRequested, which the test reads.
        Assert.True(Engine.QuitRequested);
    }

    [Fact]
    public void AnEmptyNameIsRefused()
    {
        using var run = new GameRun();
        run.Input(ToNameEntry);
        // Backspace in the empty input, then submit: the name is refused with a message and no
        // confirmation.
        run.Input("click NameInput", "key Backspace", "wait 0.1", "click SubmitName", "wait 0.1");
        var shown = PlayerInput.Show();
        Assert.Contains("NameInput [input] \"\"", shown);
        Assert.Contains("Text \"Please enter a name\"", shown);
        Assert.DoesNotContain("Yes [button]", shown);
        run.Input("wait 1");
        Assert.Equal(State.INPUT_NAME, GameState);
        // Still on name entry, and no profile file was written.
        Assert.False(File.Exists(ProfileFile(run)));
    }

    [Fact]
    public void DeletingAProfileAsksFirst()
    {
        using var run = new GameRun();
        run.Input(NewProfile);
        run.Restart();
        run.Input(ToProfiles);
        run.Input("click ProfileSlot(Clone)", "wait 1", "click DeleteProfile", "wait 0.1");
        Assert.Contains("Text \"Delete this profile?\"", PlayerInput.Show());
        // The question opens a confirmation state; No returns to profile selection and keeps the
        // file.
        Assert.Equal(State.POP_UP_CONFIRMATION, GameState);
        run.Input("click No", "wait 0.1");
        Assert.True(File.Exists(ProfileFile(run)));
        Assert.Equal(State.SELECT_PROFILE, GameState);
        run.Input("click DeleteProfile", "wait 0.1", "click Yes", "wait 1");
        Assert.False(File.Exists(ProfileFile(run)));
        // Yes removes the file, and all three slots offer a new profile.
        Assert.Equal(3, PlayerInput.Show().Count(l => l == "  NewProfile \"New profile\""));
    }

    [Fact]
    public void TheSplashReachesTheMainMenuWhileTimeIsStopped()
    {
        using var run = new GameRun();
        run.Input("wait 1", "click SelectLanguage", "wait 3");
        Assert.Equal("SplashScene", SceneManager.GetActiveScene().name);
        // With time stopped the splash still reaches the menu, so its timing does not follow
        // Time.timeScale, and the loading transition flag is cleared.
        Time.timeScale = 0;
        run.Input("wait 8");
        Assert.Equal("MainMenuScene", SceneManager.GetActiveScene().name);
        Assert.False(TG_ChangeScreen.Instance.onLoadingTransition);
    }

    [Fact]
    public void AProfileRoundTripsThroughItsFile()
    {
        using var run = new GameRun();
        run.Input(NewProfile);
        var profile = TG_Static.profileData;
        // Sets fields directly, then SaveProfileData writes them, so each is read back after
        // Restart from the file alone.
        profile.AddDrinkUnlocked("mocha");
        TG_Static.AddCharacterAffection(1, "brew1", "aiko", 5, false);
        profile.UnlockDay(1);
        // The second call, with true, is what makes CheckDayFinished(1) true below.
        profile.UnlockDay(1, true);
        var chapter = profile.GetSpecificChapterData("main");
        chapter.ShowContinue = true;
        chapter.MaxDayReached = 2;
        chapter.QuickSaveData = new TG_SaveStateData { RunningFlowchartLocID = "day1", RunningBlockName = "Morning", CurrentDay = 1 };
        TG_SaveLoadManager.SaveProfileData();

        run.Restart();
        run.Input(ToProfiles);
        run.Input(LoadFirst);
        profile = TG_Static.profileData;
        Assert.True(profile.CheckDrinkUnlockedContain("mocha"));
        Assert.Equal(5, TG_Static.GetCharacterAllAffection("aiko"));
        Assert.True(profile.CheckDayFinished(1));
        chapter = profile.GetSpecificChapterData("main");
        Assert.Equal(2, chapter.MaxDayReached);
        Assert.Equal("Morning", chapter.QuickSaveData.RunningBlockName);
        // ShowContinue with a quick save makes the menu offer Continue.
        Assert.Contains("  Label \"Continue\"", PlayerInput.Show());
    }
}
