/*
 * Drives the game with scripted steps (clicks, keys, pad buttons, typed text and waits in seconds)
 * and checks the options screen in three places: the widget lines PlayerInput.Show lists, the live
 * audio and dialogue managers, and the SettingsData JSON under the run's data directory. Each test
 * owns a GameRun and feeds steps in order, so every click relies on the waits before it having
 * reached the right screen. Restart starts the game again on the same data directory, which is how
 * saved settings and the profile are shown to carry over to the next start.
 */
using System.IO;
using System.Linq;
using I2.Loc;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

/// <summary>Options from the main menu, in a day and in endless mode: each change shows its value, the audio and texts follow, the settings file keeps them, the next start applies them.</summary>
public class OptionsJobTests
{
    /// <summary>
    /// Steps from a fresh start to the main menu with a new profile named Alice: pick the language,
    /// wait out the splash, press Space, take the first slot, enter the name and confirm; the waits
    /// give scene loads and transitions time to finish.
    /// </summary>
    static readonly string[] NewProfile = { "wait 1", "click SelectLanguage", "wait 9", "key Space", "wait 2", "click ProfileSlot(Clone)", "wait 2",
        "click NameInput", "type Alice", "click SubmitName", "wait 1", "click Yes", "wait 3" };
    /// <summary>
    /// Used after Restart, when the language choice is no longer offered (StartJobTests checks
    /// this), so the steps begin at the splash and load the first saved profile.
    /// </summary>
    static readonly string[] LoadProfile = { "wait 9", "key Space", "wait 2", "click ProfileSlot(Clone)", "wait 1", "click LoadProfile", "wait 3" };

    /// <summary>
    /// Collects the volume of every normal music source so one Assert.All covers them all; an empty
    /// list would pass it.
    /// </summary>
    static float[] MusicVolumes => TG_AudioManager.Instance.normalBgmSources.Select(s => s.volume).ToArray();

    [Fact]
    public void OptionsChangeByClickAndKeyAndTheNextStartAppliesThem()
    {
        using var run = new GameRun();
        run.Input(NewProfile);
        // One MusicPlus click moves the music slider to 0.9.
        run.Input("click OptionsButton", "wait 3", "click MusicPlus");
        Assert.Contains("  MusicSlider [slider 0.9]", PlayerInput.Show());
        // Two Return presses, each with its own short wait so they are handled separately, bring
        // the slider to 1, and every music source follows at once.
        run.Input("key Return", "wait 0.1", "key Return", "wait 0.1");
        Assert.Contains("  MusicSlider [slider 1]", PlayerInput.Show());
        Assert.All(MusicVolumes, v => Assert.Equal(1f, v));

        // The language switch relabels the open screen immediately, as the Indonesian label Musik
        // shows, not only on the next start.
        run.Input("click LanguagePlus");
        var shown = PlayerInput.Show();
        Assert.Contains("  LanguageValue \"Bahasa Indonesia\"", shown);
        Assert.Contains("  Label \"Musik\"", shown);
        run.Input("key Return", "wait 0.1");
        Assert.Contains("  LanguageValue \"English\"", PlayerInput.Show());
        // LanguageMinus goes back to Bahasa Indonesia before the text speed changes, which is why
        // the speed names are Indonesian: Cepat after the click, Lambat after Return, and the
        // saved SLOW below confirms what Lambat maps to.
        run.Input("click LanguageMinus", "click TextSpeedPlus");
        Assert.Contains("  TextSpeedValue \"Cepat\"", PlayerInput.Show());
        run.Input("key Return", "wait 0.1");
        Assert.Contains("  TextSpeedValue \"Lambat\"", PlayerInput.Show());

        // Leaving with Escape writes the settings; the file is read straight from disk with
        // JsonUtility so the check does not go through the game's loader.
        run.Input("key Escape", "wait 3");
        var saved = JsonUtility.FromJson<TG_SettingData>(File.ReadAllText(Path.Combine(run.DataDir, "SaveData", "SettingsData")));
        Assert.Equal(("Indonesian", 1f, DialogueSpeed.SLOW), (saved.CurrentLanguage, saved.BGMVolume, saved.DialogueSpeed));

        // One second after the restart, before any profile is loaded, the music volume and the
        // language already have the saved values, so they come from the settings file.
        run.Restart();
        run.Input("wait 1");
        Assert.All(MusicVolumes, v => Assert.Equal(1f, v));
        Assert.Equal("Indonesian", LocalizationManager.CurrentLanguage);
        run.Input(LoadProfile);
        // The options widgets show the stored values when opened again.
        run.Input("click OptionsButton", "wait 3");
        shown = PlayerInput.Show();
        Assert.Contains("  MusicSlider [slider 1]", shown);
        Assert.Contains("  LanguageValue \"Bahasa Indonesia\"", shown);
        Assert.Contains("  TextSpeedValue \"Lambat\"", shown);
    }

    [Fact]
    public void TheDayTakesTheOptionsAndItsPauseMenuChangesThem()
    {
        using var run = new GameRun();
        run.Input(DayJobTests.NewGame.Take(13).ToArray());
        // Set on the main menu before PlayButton: one TextSpeedPlus click gives FAST and one
        // SkipTextPlus click turns skipping on, as the check on the dialogue manager confirms once
        // the day has started.
        run.Input("click OptionsButton", "wait 3", "click TextSpeedPlus", "click SkipTextPlus", "key Escape", "wait 3", "click PlayButton", "wait 5");
        run.Input(DayJobTests.ThroughTheOpening.Concat(new[] { "key Return", "wait 7", "click StartDayButton", "wait 1" }).ToArray());
        var dialogue = TG_GameManager.Instance.dialogueManager;
        Assert.Equal((DialogueSpeed.FAST, true), (dialogue.dialogueSpeed, dialogue.skipAllText));

        // The pause menu's options act on the running dialogue manager: TextSpeedPlus and Space
        // from FAST end on Normal (DEFAULT), and SkipTextMinus turns skipping off (Read).
        run.Input("click PauseButton", "wait 1", "click OptionsButton", "wait 2", "click TextSpeedPlus", "key Space", "wait 0.1", "click SkipTextMinus");
        var shown = PlayerInput.Show();
        Assert.Contains("  TextSpeedValue \"Normal\"", shown);
        Assert.Contains("  SkipTextValue \"Read\"", shown);
        Assert.Equal((DialogueSpeed.DEFAULT, false), (dialogue.dialogueSpeed, dialogue.skipAllText));
        run.Input("key Escape", "wait 2");
        // Leaving the pause menu's options writes the settings file as well.
        var saved = JsonUtility.FromJson<TG_SettingData>(File.ReadAllText(Path.Combine(run.DataDir, "SaveData", "SettingsData")));
        Assert.Equal((DialogueSpeed.DEFAULT, false), (saved.DialogueSpeed, saved.SkipAllText));
    }

    [Fact]
    public void FastForwardSkipsTheLinesReadInAnEarlierPlayAndAutoDialogueGoesOnByItself()
    {
        using var run = new GameRun();
        // On a first play fast-forward with LeftControl stops on the day's first line, since no
        // line of it has been read yet.
        run.Input(DayJobTests.NewGame.Concat(DayJobTests.ThroughTheOpening).Concat(new[] { "key Return", "wait 7", "click StartDayButton", "wait 1", "key LeftControl", "wait 1" }).ToArray());
        Assert.Equal("StoryText \"Evening, Alice. It is raining again.\"", DayJobTests.Said);
        // Saves on the second line, then plays past it and serves a mocha, so these lines count as
        // read.
        run.Input("key Return", "wait 1", "click PauseButton", "wait 1", "click SaveButton", "wait 1", "click Yes", "wait 1", "click ResumeButton", "wait 1");
        run.Input(new[] { "key Return", "wait 1", "key Return", "wait 3" }.Concat(DayJobTests.Serve("coffee", "chocolate", "milk")).ToArray());

        run.Restart();
        run.Input(LoadProfile);
        run.Input("click ContinueButton", "wait 8", "key Escape", "wait 1", "key LeftControl", "wait 1", "key Escape", "wait 1");
        Assert.Equal("StoryText \"Room for one more?\"", DayJobTests.Said);
        run.Input("key LeftControl", "wait 1", "pad RightBumper", "wait 3");
        Assert.Contains("chocolateButton [button]", PlayerInput.Show());
        // A different drink (coffee, milk, milk) is served than in the first play, so its reply
        // has not been read and fast-forward stops on it.
        run.Input(DayJobTests.Serve("coffee", "milk", "milk"));
        run.Input("key LeftControl", "wait 1");
        Assert.Equal("StoryText \"Hm, not quite what I asked for.\"", DayJobTests.Said);
        // Auto dialogue advances with no key presses; 2.5 seconds are enough to reach the closing
        // line.
        run.Input("click AutoDialogueButton", "wait 2.5");
        Assert.Equal("StoryText \"See you tomorrow, Alice.\"", DayJobTests.Said);
    }

    [Fact]
    public void EndlessModesPauseMenuChangesTheVolumesByClickAndByPad()
    {
        using var run = new GameRun();
        run.Input(EndlessJobTests.ToEndless);
        run.Input("click ChallengeButton", "wait 3", "click PauseButton", "wait 1", "click OptionsButton", "wait 3", "click MusicPlus");
        Assert.Contains("  MusicSlider [slider 0.9]", PlayerInput.Show());
        // The endless mode's options list no text speed rows.
        Assert.DoesNotContain(PlayerInput.Show(), l => l.StartsWith("TextSpeed"));
        // Two DPadDown presses and one DPadLeft leave the sound slider at 0.7.
        run.Input("pad DPadDown", "wait 0.1", "pad DPadDown", "wait 0.1", "pad DPadLeft", "wait 0.3");
        Assert.Contains("  SoundSlider [slider 0.7]", PlayerInput.Show());
        // Action2 leaves the options, which writes the settings; then two DPadDown presses and
        // Action1 pick the pause item that asks before returning to the main menu.
        run.Input("pad Action2", "wait 3", "pad DPadDown", "wait 0.1", "pad DPadDown", "wait 0.1", "pad Action1", "wait 1");
        Assert.Contains("Text \"Return to the main menu? Unsaved progress will be lost.\"", PlayerInput.Show());
        var saved = JsonUtility.FromJson<TG_SettingData>(File.ReadAllText(Path.Combine(run.DataDir, "SaveData", "SettingsData")));
        // Rounded to two places because values reached in 0.1 steps need not be exact floats.
        Assert.Equal((0.9, 0.7), (System.Math.Round(saved.BGMVolume, 2), System.Math.Round(saved.SFXVolume, 2)));
    }
}
