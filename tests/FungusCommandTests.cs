using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Fungus;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>The game's Fungus commands, each run by a block of its own in the café of day 1, to the block's end.</summary>
public sealed class FungusCommandTests : IDisposable
{
    readonly GameRun run = new GameRun();
    readonly Flowchart flowchart;
    static TG_GameManager Game => TG_GameManager.Instance;
    static T Data<T>(string name) where T : UnityEngine.Object => DataAssets.Load<T>(name);
    static object Field(object target, string name) => target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(target);

    public FungusCommandTests()
    {
        run.Input(DayJobTests.NewGame.Concat(DayJobTests.ThroughTheOpening).Concat(new[] { "key Return", "wait 7", "click StartDayButton", "wait 1" }).ToArray());
        flowchart = new GameObject("Commands").AddComponent<Flowchart>();
    }

    public void Dispose() => run.Dispose();

    T Make<T>(Action<T> set = null) where T : Command
    {
        var command = flowchart.gameObject.AddComponent<T>();
        set?.Invoke(command);
        return command;
    }

    /// <summary>Starts a block of the commands; true once it has run to its end.</summary>
    Func<bool> Start(params Command[] commands)
    {
        var block = flowchart.gameObject.AddComponent<Block>();
        block.CommandList.AddRange(commands);
        var done = false;
        flowchart.ExecuteBlock(block, 0, () => done = true);
        return () => done;
    }

    bool Run(float seconds, params Command[] commands)
    {
        var done = Start(commands);
        run.Input($"wait {seconds}");
        return done();
    }

    static bool Playing(List<AudioSource> sources, string clip) => sources.Any(s => s.isPlaying && s.clip != null && s.clip.name == clip);

    [Fact]
    public void CommandsChangeTheProfileAndTheCafe()
    {
        var aiko = Data<TG_ScriptableCharacterData>("CharacterAiko");
        var brew = Data<TG_BrewEventScriptableObject>("BrewAikoDay1");
        var umbrella = Data<TG_InventoryItem>("ItemUmbrella");
        var arc = ScriptableObject.CreateInstance<TG_StoryArcCommandScriptableObject>();
        arc.flag = ArcEndingStatus.GOOD;
        arc.storyArcData = Data<TG_ScriptableStoryArcData>("StoryArcAiko");
        var inventory = TG_InventoryManager.Instance.Inventory;
        var audio = TG_AudioManager.Instance;
        var rows = new (Action before, Command command, float seconds, Func<bool> after)[]
        {
            (null, Make<TG_RaiseAffectionCommand>(c => { c.character = aiko; c.raiseBy = 2; }), 0.1f, () => TG_Static.GetCharacterAllAffection("aiko") == 2),
            (null, Make<TG_ReadAffectionCommand>(c => c.character = aiko), 0.1f, () => flowchart.GetIntegerVariable("affection") == 2),
            (() => TG_Static.RaiseCharacterAffection(0, brew.Id, "aiko", 3), Make<TG_ResetAffectionCommand>(c => c.brewEventList.Add(brew)), 0.1f,
                () => TG_Static.GetCharacterAllAffection("aiko") == 2),
            (() => TG_Static.profileData.BrewData[brew.Id] = new TG_BrewSaveData { Ingredients = { TG_Static.Ingredients.coffee } },
                Make<TG_ResetBrewCommand>(c => c.brewEventList.Add(brew)), 0.1f, () => TG_SaveLoadManager.LoadProfileData(0).BrewData[brew.Id].Ingredients.Count == 0),
            (() => TG_InventoryManager.Instance.AddItem(umbrella), Make<TG_RemoveItemCommand>(c => { c.inventory = inventory; c.inventoryItem = umbrella; }), 0.1f,
                () => inventory.Count(umbrella) == 0),
            (null, Make<TG_UnlockAchievementCommand>(c => c.achievementData = Data<TG_AchievementData>("AchievementFirstServe")), 0.1f,
                () => TG_Static.profileData.GetAchievementSaveData("firstServe").Completed),
            (null, Make<TG_UnlockSongsCommand>(c => c.unlockSongsList.Add(Data<TG_ScriptableMusicSongApp>("SongRainyNight"))), 0.1f,
                () => TG_SaveLoadManager.LoadProfileData(0).SongUnlockedList.Contains("Rainy Night")),
            (null, Make<TG_StoryArcFlagCommand>(c => c.storyArc = arc), 0.1f,
                () => TG_SaveLoadManager.LoadProfileData(0).GetStoryArcData("aikoArc").EndingStatus == ArcEndingStatus.GOOD),
            (null, Make<TG_SetWeatherCommand>(c => { c.rainIntensity = 0.5f; c.mistEmission = 100; c.mistEffect = true; }), 0.1f,
                () => Game.rainParticleManager.GetWeatherData().rainIntensity == 0.5f && Game.rainParticleManager.bigRainMistPS.isPlaying),
            (null, Make<TG_ThunderEffectCommand>(), 0.1f, () => ((Animator)Field(TG_LightManager.Instance, "flashAnimation")).GetBool("isFlash")),
            (null, Make<TG_SetBackgroundSpawnAnimationCommand>(c => c.spawnCar = true), 0.1f,
                () => Enumerable.Range(0, 40).Any(_ => { run.Input("wait 0.5"); return GameObject.Find("Car(Clone)") != null; })),
            (null, Make<TG_ToggleSaveGameCommand>(c => c.enableSave = false), 0.1f, () => Game.optionsUIManager.gamePausedCanvasPanel.name == "DemoPausePanel"),
            (null, Make<TG_ToggleSaveGameCommand>(c => c.enableSave = true), 0.1f, () => Game.optionsUIManager.gamePausedCanvasPanel.name == "PausePanel"),
            (null, Make<TG_StopMusicBGMCommand>(), 0.1f, () => !audio.currentBGMAudioSource.isPlaying),
            (null, Make<TG_ResumeMusicBGMCommand>(), 0.1f, () => Playing(audio.normalBgmSources, "MorningBrew")),
            (null, Make<TG_ResetMusicBGMCommand>(), 0.1f, () => audio.currentBGMAudioSource == null && !Playing(audio.normalBgmSources, "MorningBrew")),
        };
        foreach (var (before, command, seconds, after) in rows)
        {
            before?.Invoke();
            Assert.True(Run(seconds, command), command.GetType().Name + " continues");
            Assert.True(after(), command.GetType().Name);
        }
    }

    [Fact]
    public void AudioCommandsPlayTheirClips()
    {
        var audio = TG_AudioManager.Instance;
        var rows = new (TG_AudioCommand command, List<AudioSource> sources, string clip)[]
        {
            (Make<TG_PlayAudioCommand>(c => { c.clip = new AudioClip { name = "Tune" }; c.loop = true; }), audio.normalBgmSources, "Tune"),
            (Make<TG_PlayAmbienceCommand>(c => { c.clip = new AudioClip { name = "Rain" }; c.loop = true; }), audio.ambientBgmSources, "Rain"),
            (Make<TG_PlaySFXCommand>(c => c.clip = new AudioClip { name = "Bell" }), audio.sfxSources, "Bell"),
            (Make<TG_PlayFootstepSFXCommand>(c => c.characterData = Data<TG_ScriptableCharacterData>("CharacterAiko")), audio.sfxSources, "FootstepsIn"),
        };
        foreach (var (command, sources, clip) in rows)
        {
            Assert.True(Run(1, command), command.GetType().Name + " continues");
            Assert.True(Playing(sources, clip), command.GetType().Name);
        }
        Assert.Equal("Tune", Game.saveLoadInGameManager.playingBgmKey);
    }

    [Fact]
    public void CharacterCommandsActOnTheCharacterOnStage()
    {
        var aiko = GameObject.Find("Aiko").GetComponent<CharacterSpine>();
        var stage = Stage.GetActiveStage();
        TG_Static.saveLastAnimation = true; // as after a phone reaction of the story
        stage.RunPortraitSpineCommand(new PortraitSpineOptions
        {
            characterSpine = aiko, display = DisplayType.Show, toPosition = stage.Positions[0],
            animationList = { new PortraitSpineAnimation { animationName = "aiko-look_front_idle", loop = true } },
        }, null);
        var spine = aiko.SpineState.characterSpineGameObject;
        var phone = Game.smartPhoneManager;

        Assert.True(Run(0.1f, Make<TG_SetSpineSkinCommand>(c => { c.characterSpine = aiko; c.skinName = "raincoat"; })));
        Assert.Equal("raincoat", spine.SkinName);
        Assert.True(Run(0.1f, Make<TG_ToggleBlockSmartPhoneCommand>(c => { c.character = aiko; c.blockToExecute = "PhoneReaction"; })));
        Assert.False(phone.canOpenSmartPhone);
        Assert.Equal("PhoneReaction", phone.blockToExecute);
        Assert.Equal("aiko-look_front_idle", TG_Static.smartPhoneReactionData.lastActiveAnimation);
        spine.skeletonAnimation.AnimationState.SetAnimation(0, "aiko-look_front_sad", false);
        Assert.True(Run(0.1f, Make<TG_RunLastActiveAnimationCommand>()));
        Assert.Equal("aiko-look_front_idle", spine.skeletonAnimation.AnimationState.GetCurrent(0).Animation.Name);
        Assert.True(TG_Static.saveLastAnimation);
        Assert.True(Run(0.1f, Make<TG_ToggleBlockSmartPhoneCommand>(c => c.character = aiko)));
        Assert.True(phone.canOpenSmartPhone);
    }

    [Fact]
    public void AnImageIsShownAndUnlocksItsGalleryItemUntilTheNextInput()
    {
        var image = ScriptableObject.CreateInstance<TG_ShowImageScriptableObject>();
        image.imageSprite = new Sprite { name = "Umbrella" };
        image.waitInput = true;
        ((List<TG_UnlockableSOBase>)Field(image, "_unlockableSO")).Add(Data<TG_ScriptableGalleryData>("GallerySecondDay"));
        var shown = (GameObject)Field(Game.dialogueManager.showImageUI, "imageGameObject");

        var done = Start(Make<TG_ShowImageCommand>(c => c.imageScriptableObject = image));
        run.Input("wait 2");
        Assert.False(done());
        Assert.True(shown.activeSelf);
        Assert.Equal("Umbrella", ((UnityEngine.UI.Image)Field(Game.dialogueManager.showImageUI, "image")).sprite.name);
        Assert.True(TG_Static.profileData.UnlockedGalleryDictionary["gallerySecondDay"].IsUnlocked);
        run.Input("key Return", "wait 1");
        Assert.True(done());
        Assert.False(shown.activeSelf);
    }

    [Fact]
    public void AComicLayoutOpensWithItsAnimationAndASecondCommandClosesIt()
    {
        var layout = ScriptableObject.CreateInstance<TG_ScriptableObjectComicLayout>();
        layout.comicPanelLayoutPrefab = Engine.Prefab(() =>
        {
            var go = new GameObject("ComicLayout", typeof(RectTransform), typeof(TG_ComicPanelCustomAnimationLuaBaileys));
            var ui = go.AddComponent<TG_ComicPanelLayoutUI>();
            ui.GetType().GetField("comicPanelAnimation", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(ui, go.GetComponent<ComicPanelAnimationBase>());
            return ui;
        });
        var comic = TG_ComicPanelManager.Instance;

        var opened = Start(Make<TG_ComicPanelCommand>(c => c.scriptableObjectComicLayout = layout));
        run.Input("wait 2");
        Assert.False(opened());
        Assert.True(comic.comicPanelActive);
        Assert.Equal("ComicLayout(Clone)", comic.currentComicLayout.name);
        run.Input("wait 5");
        Assert.True(opened());

        Assert.True(Run(0.1f, Make<TG_ComicPanelAnimationCommand>(c => { c.zoomAnimationTime = 1.2f; c.zoomEasing = DG.Tweening.Ease.Linear; })));
        Assert.Equal(1.2f, comic.currentComicLayout.zoomAnimationTime);
        Assert.True(Run(1, Make<TG_ComicPanelCommand>(c => c.setactiveComicPanel = false)));
        Assert.False(comic.comicPanelActive);
        Assert.Null(comic.currentComicLayout);
    }

    [Fact]
    public void TheEndingNoticeGoesBackToTheMainMenu()
    {
        Assert.False(Run(8, Make<TG_ShowEndingNotifCommand>()));
        Assert.Equal("MainMenuScene", SceneManager.GetActiveScene().name);
        Assert.True(TG_SaveLoadManager.LoadProfileData(0).GetSpecificChapterData("main").GameCleared);
    }
}
