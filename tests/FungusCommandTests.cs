/*
 * Runs the game's Fungus commands through the first two nights and checks each command's effect
 * right after the input that sets it off. The constructor brings every test to the first night's
 * newspaper, and Dispose deletes that run's save folder. Values written into TG_Static.profileData
 * before a night stand for an earlier play of an order, so the tests can show that the commands
 * reset them rather than add to them. The last test builds its own Flowchart and runs one command
 * per Block to reach the branches the days never take.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Fungus;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

/// <summary>The game's Fungus commands as the shipped days run them, each checked once it has run; a block of the test's own only for a branch the days do not take.</summary>
public sealed class FungusCommandTests : IDisposable
{
    /// <summary>
    /// xUnit makes a new instance for each test, so each test gets its own GameRun and its own
    /// temporary save folder.
    /// </summary>
    readonly GameRun run = new GameRun();
    static TG_GameManager Game => TG_GameManager.Instance;
    static TG_AudioManager Audio => TG_AudioManager.Instance;
    /// <summary>
    /// Reads an instance field by name whether it is public or not. GetField returns null for a
    /// name the runtime type does not have, and the GetValue call then throws.
    /// </summary>
    static object Field(object target, string name) => target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(target);
    static string Said => EndlessJobTests.Shown("StoryText");

    // at the first night's newspaper
    public FungusCommandTests() => run.Input(DayJobTests.NewGame.Concat(DayJobTests.ThroughTheOpening).Concat(new[] { "key Return", "wait 7" }).ToArray());

    public void Dispose() => run.Dispose();

    /// <summary>
    /// True when any of the sources is playing a clip with that name. Sources with no clip are
    /// skipped.
    /// </summary>
    static bool Playing(List<AudioSource> sources, string clip) => sources.Any(s => s.isPlaying && s.clip != null && s.clip.name == clip);

    [Fact]
    public void TheFirstNightSetsTheMusicTheStreetAndAikoAndTakesHerOrderAfresh()
    {
        // Aiko's total is 3 before her order runs and 0 after it, which shows the order clears
        // this earlier point instead of adding to it.
        TG_Static.RaiseCharacterAffection(0, "BrewAikoDay1", "aiko", 3); // a point left by an earlier run of her order
        run.Input("click StartDayButton", "wait 1");
        Assert.True(Playing(Audio.normalBgmSources, "MorningBrew"));
        Assert.Equal("MorningBrew", Game.saveLoadInGameManager.playingBgmKey);
        Assert.True(Playing(Audio.sfxSources, "FootstepsIn"));
        Assert.Equal("raincoat", GameObject.Find("Aiko").GetComponent<CharacterSpine>().SpineState.characterSpineGameObject.SkinName);
        // Polls for a spawned car up to 40 times at half a second each, 20 seconds in all. Any
        // stops at the first frame where the car is found.
        Assert.True(Enumerable.Range(0, 40).Any(_ => { run.Input("wait 0.5"); return GameObject.Find("Car(Clone)") != null; }));
        Assert.Equal(3, TG_Static.GetCharacterAllAffection("aiko"));
        run.Input("key Return", "wait 1", "key Return", "wait 1", "key Return", "wait 3");
        Assert.Equal(0, TG_Static.GetCharacterAllAffection("aiko"));
    }

    [Fact]
    public void TheSecondNightShowsTheStormInAPictureRensThanksInAComicAndAikoTakesHerLetterBack()
    {
        // Plays the first night through: Aiko's order served with coffee, chocolate and milk, then
        // on to the second night's newspaper.
        run.Input(new[] { "click StartDayButton", "wait 1", "key Return", "wait 1", "key Return", "wait 1", "key Return", "wait 3" }
            .Concat(DayJobTests.Serve("coffee", "chocolate", "milk")).Concat(new[] { "key Return", "wait 1", "key Return", "wait 3", "key Return", "wait 12", "key Return", "wait 15", "key Return", "wait 7" }).ToArray());
        // Ren's order gets a saved serving of one coffee before the night starts. Later the saved
        // entry is empty, which shows that taking the order clears it.
        TG_Static.profileData.BrewData["BrewRenDay2"] = new TG_BrewSaveData { Ingredients = { TG_Static.Ingredients.coffee } }; // an earlier serving of Ren's order
        run.Input("click StartDayButton", "wait 1");
        // The weather's intensity is compared exactly against the float 0.8f, so any other stored
        // value fails.
        Assert.True(Game.rainParticleManager.GetWeatherData().rainIntensity == 0.8f && Game.rainParticleManager.bigRainMistPS.isPlaying);
        Assert.True(Game.rainParticleManager.bigRainPS.main.maxParticles > 0);
        Assert.True(Playing(Audio.ambientBgmSources, "RainAmbience"));

        // the thunder, and the storm's picture until the next input, which unlocks its gallery picture
        run.Input("key Return", "wait 1");
        // The flash flag lives on a private Animator, so it is read through Field.
        Assert.True(((Animator)Field(TG_LightManager.Instance, "flashAnimation")).GetBool("isFlash"));
        Assert.True(Playing(Audio.sfxSources, "Thunder"));
        // Keeps a reference to the image object, so the same object can be checked as inactive
        // after the next Return.
        var shown = (GameObject)Field(Game.dialogueManager.showImageUI, "imageGameObject");
        Assert.True(shown.activeSelf);
        Assert.Equal("GallerySecondDayPicture", ((UnityEngine.UI.Image)Field(Game.dialogueManager.showImageUI, "image")).sprite.name);
        Assert.True(TG_Static.profileData.UnlockedGalleryDictionary["gallerySecondDay"].IsUnlocked);
        run.Input("key Return", "wait 1");
        Assert.False(shown.activeSelf);
        run.Input("key Return", "wait 1");
        Assert.Equal("StoryText \"Make him a latte, he looks cold.\"", Said);
        run.Input("key Return", "wait 3");
        // LoadProfileData(0) reads the profile from disk, so this checks what was saved and not
        // only the live data.
        Assert.Empty(TG_SaveLoadManager.LoadProfileData(0).BrewData["BrewRenDay2"].Ingredients);

        // Ren's thanks in a comic layout, opened with its zoom set; the phone's hotkey waits for it
        run.Input(DayJobTests.Serve("coffee", "milk", "milk"));
        var comic = TG_ComicPanelManager.Instance;
        Assert.True(comic.comicPanelActive);
        Assert.Equal("ComicLayoutCounter(Clone)", comic.currentComicLayout.name);
        Assert.Equal(0.4f, comic.currentComicLayout.zoomAnimationTime);
        // Tab would normally open the phone. While the comic is open it leaves the phone inactive.
        run.Input("key Tab", "wait 2");
        Assert.False(Game.smartPhoneManager.gameObject.activeSelf);
        run.Input("key Return", "wait 1");
        Assert.False(comic.comicPanelActive);
        Assert.Null(comic.currentComicLayout);
        // Closing the comic clears the layout and saves Ren's arc with a GOOD ending.
        Assert.Equal(ArcEndingStatus.GOOD, TG_SaveLoadManager.LoadProfileData(0).GetStoryArcData("renArc").EndingStatus);

        // Aiko's hearts, read, pick her line; her letter handed back
        Assert.Equal("StoryText \"My letter, thank you. It was meant for you, Alice.\"", Said);
        run.Input("key Return", "wait 0.1");
        // After Aiko's line, no copy of the ItemLetter asset is left in the inventory.
        Assert.Equal(0, TG_InventoryManager.Instance.Inventory.Count(DataAssets.Load<TG_InventoryItem>("ItemLetter")));
    }

    [Fact]
    public void CommandsTakeTheBranchesTheDaysDoNot()
    {
        run.Input("click StartDayButton", "wait 1");
        var flowchart = new GameObject("Commands").AddComponent<Flowchart>();
        // Adds a command of type T to the test's own flowchart object and lets each row set its
        // fields before it runs.
        T Make<T>(Action<T> set) where T : Command
        {
            var command = flowchart.gameObject.AddComponent<T>();
            set(command);
            return command;
        }
        // Each row pairs a command with the check run after it. Order matters: save is turned off
        // before it is turned back on, and the music is stopped before the resume command is
        // tested.
        var rows = new (Command command, Func<bool> after)[]
        {
            // an achievement not yet unlocked: the days' one comes after serving has unlocked it
            (Make<TG_UnlockAchievementCommand>(c => c.achievementData = DataAssets.Load<TG_AchievementData>("AchievementFirstServe")),
                () => TG_Static.profileData.GetAchievementSaveData("firstServe").Completed),
            (Make<TG_ToggleSaveGameCommand>(c => c.enableSave = false), () => Game.optionsUIManager.gamePausedCanvasPanel.name == "DemoPausePanel"),
            (Make<TG_ToggleSaveGameCommand>(c => c.enableSave = true), () => Game.optionsUIManager.gamePausedCanvasPanel.name == "PausePanel"),
            (Make<TG_StopMusicBGMCommand>(c => { }), () => !Audio.currentBGMAudioSource.isPlaying),
            // the music resumed after a stop: after the credits it follows a reset
            (Make<TG_ResumeMusicBGMCommand>(c => { }), () => Playing(Audio.normalBgmSources, "MorningBrew")),
        };
        // Each command gets a Block of its own, run from index 0. The callback sets done when the
        // block finishes, and a single 0.1 second wait has to be enough for that; a command that
        // never continues fails the first assert.
        foreach (var (command, after) in rows)
        {
            var block = flowchart.gameObject.AddComponent<Block>();
            block.CommandList.Add(command);
            var done = false;
            flowchart.ExecuteBlock(block, 0, () => done = true);
            run.Input("wait 0.1");
            Assert.True(done, command.GetType().Name + " continues");
            Assert.True(after(), command.GetType().Name);
        }
    }
}
