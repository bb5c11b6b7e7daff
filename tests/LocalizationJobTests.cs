/*
 * On first run, picks the next language from the default one. The test checks the menu label
 * changes, the settings file saves the choice, and the second day's dialogue appears in that
 * language.
 */
using System.IO;
using System.Linq;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>The first-run language choice and the day's own texts in that language.</summary>
public class LocalizationJobTests
{
    [Fact]
    public void TheChosenLanguageShowsInTheMenusAndInTheDaysLines()
    {
        using var run = new GameRun();
        run.Input("wait 1");
        Assert.Contains("  Label \"Select\"", PlayerInput.Show());
        run.Input("click NextLanguage");
        Assert.Contains("  Label \"Pilih\"", PlayerInput.Show());
        run.Input(DayJobTests.NewGame.Skip(1).ToArray());
        // The settings file under the run's own save folder must name the chosen language.
        Assert.Contains("Indonesian", File.ReadAllText(Path.Combine(run.DataDir, "SaveData", "SettingsData")));

        // Advances at most 20 rounds of Return and 7 seconds, stopping once InGameScene is active.
        // It does not fail by itself; the StoryText assert after it does.
        for (int i = 0; i < 20 && SceneManager.GetActiveScene().name != "InGameScene"; i++) run.Input("key Return", "wait 7");
        run.Input("click StartDayButton", "wait 1");
        Assert.Contains("StoryText \"Malam, Alice. Hujan lagi.\"", PlayerInput.Show());
    }
}
