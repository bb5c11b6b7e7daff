/*
 * Writes two mod folders under Application.dataPath before each test, and Dispose deletes the
 * whole Mods folder. Each mod's localization file overrides the Play button's text with its own
 * name. PlayLabel runs input lines, then reads the label shown after the Play button. The first
 * test shows that the later mod in the active order wins, that the gamepad can reorder the mods,
 * and that the order survives a restart. The second test shows that moddata.json is written when
 * missing and that a broken one halts initialization.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>Mods: two mod folders, each overriding the Play button's text; the mod menu, their order, the saved choice.</summary>
public class ModsJobTests : IDisposable
{
    static readonly string Mods = Path.Combine(Application.dataPath, "Mods");
    static readonly string[] OpenMods = { "click ModsButton", "wait 2" };
    static readonly string[] CloseMods = { "click ModsCloseButton", "wait 2" };

    public ModsJobTests()
    {
        foreach (var mod in new[] { "RedMod", "BlueMod" })
        {
            var folder = Directory.CreateDirectory(Path.Combine(Mods, mod, "Localization")).FullName;
            // A one-row CSV with the English column, which turns the generalUI/playGame key into
            // "Play RedMod" or "Play BlueMod".
            File.WriteAllText(Path.Combine(folder, "uiLocalization.csv"), $"Key,Type,Desc,English\ngeneralUI/playGame,Text,,Play {mod}\n");
        }
    }

    public void Dispose() => Directory.Delete(Mods, true);

    static string PlayLabel(GameRun run, params string[] lines)
    {
        run.Input(lines);
        var shown = PlayerInput.Show();
        // Returns the Show line that follows the Play button's line. If that line is missing,
        // IndexOf gives -1 and the first line is returned instead.
        return shown[shown.IndexOf("PlayButton [button]") + 1];
    }

    [Fact]
    public void ActiveModsOverrideTheMenuTextInTheirOrderAndAreBackAfterARestart()
    {
        using var run = new GameRun();
        Assert.Equal("  Label \"Play\"", PlayLabel(run, "wait 1", "click SelectLanguage", "wait 9", "key Space", "wait 2", "click ProfileSlot(Clone)", "wait 2",
            "click NameInput", "type Alice", "click SubmitName", "wait 1", "click Yes", "wait 3"));
        run.Input(OpenMods);
        Assert.Contains("RedMod [button]", PlayerInput.Show());
        Assert.Contains("BlueMod [button]", PlayerInput.Show());
        run.Input("click RedMod");
        Assert.Equal("  Label \"Play RedMod\"", PlayLabel(run, CloseMods));
        run.Input(OpenMods);
        run.Input("click BlueMod");
        // With both mods active, the one activated later decides the label.
        Assert.Equal("  Label \"Play BlueMod\"", PlayLabel(run, CloseMods));
        // X on the active list picks its first mod up, down moves it below the other, X puts it down, B closes
        run.Input(OpenMods);
        // Moving the first active mod, RedMod, below BlueMod makes RedMod last in the order, so
        // its text wins.
        Assert.Equal("  Label \"Play RedMod\"", PlayLabel(run, "pad RightBumper", "wait 0.1", "pad Action3", "wait 0.1", "pad DPadDown", "wait 0.1",
            "pad Action3", "wait 0.1", "pad Action2", "wait 2"));

        run.Restart();
        Assert.Equal("  Label \"Play RedMod\"", PlayLabel(run, "wait 9", "key Space", "wait 2", "click ProfileSlot(Clone)", "wait 1", "click LoadProfile", "wait 3"));
        // The reloaded active mods keep the reordered sequence: BlueMod, then RedMod.
        Assert.Equal(new[] { "BlueMod", "RedMod" }, TG_ModsManager.Instance.GetCurrentActiveModsDic().Keys);
    }

    [Fact]
    public void AMissingModDataIsWrittenAndABrokenOneStopsTheStart()
    {
        using var run = new GameRun();
        run.Input("wait 1");
        var file = Path.Combine(Mods, "RedMod", "moddata.json");
        // The game wrote moddata.json for RedMod on start, with its name, a default cover file
        // name and its one subfolder.
        var written = JsonUtility.FromJson<ModData>(File.ReadAllText(file));
        Assert.Equal(("RedMod", "modcover.jpg"), (written.Modname, written.ModCoverFileName));
        Assert.Equal(new[] { "Localization" }, written.ModsList);
        Assert.Contains("SelectLanguage [button]", PlayerInput.Show());

        // The scan reads the file unguarded: the start's coroutine ends on the error, and the language choice leads nowhere
        File.WriteAllText(file, "{ \"modname\": ");
        run.Restart();
        run.Input("wait 1", "click SelectLanguage", "wait 9");
        // After the broken file, initialization never completes and the game stays on InitScene
        // even after the language is chosen.
        Assert.False(TG_Static.haveBeenInitialized);
        Assert.Equal("InitScene", SceneManager.GetActiveScene().name);
    }
}
