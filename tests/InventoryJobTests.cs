/*
 * Follows the barista's items from the good first night into the second. The umbrella is kept
 * through a save, a restart and Continue, then given to Ren on the tray. A tray left empty gives
 * nothing, and the letter given wrongly is handed back. Items reads the live inventory, while
 * Saved reads the main chapter's saved items from disk. Each test builds its input from the shared
 * scripts below, in order: first night, second day, then Ren's latte and the tray.
 */
using System.Linq;
using UnityEngine.EventSystems;
using Xunit;

/// <summary>The barista's items: Aiko's umbrella in the drawer after the good first night, the letter of the second, saved with the chapter, back after a restart and Continue, and given on the tray while brewing.</summary>
public class InventoryJobTests
{
    /// <summary>
    /// A new game through the first night, where Aiko's order is served with coffee, chocolate and
    /// milk, followed by the Returns that end her scene.
    /// </summary>
    static readonly string[] TheUmbrellaGiven = DayJobTests.NewGame.Concat(DayJobTests.ThroughTheOpening).Concat(DayJobTests.ToTheRequest)
        .Concat(DayJobTests.Serve("coffee", "chocolate", "milk")).Concat(new[] { "key Return", "wait 1", "key Return", "wait 3" }).ToArray();
    /// <summary>
    /// From the end of the first night, through the day's change and the newspaper, to the second
    /// day started.
    /// </summary>
    static readonly string[] ToTheSecondDay = { "key Return", "wait 12", "key Return", "wait 15", "key Return", "wait 7", "click StartDayButton", "wait 1" };
    /// <summary>
    /// Reaches Ren's order, brews it with coffee, milk and milk, and opens the drawer over the tray
    /// with GiveItemButton.
    /// </summary>
    static readonly string[] RensLatteAndTheTray =
        { "key Return", "wait 1", "key Return", "wait 1", "key Return", "wait 1", "key Return", "wait 3", "click coffeeButton", "click milkButton", "click milkButton", "wait 3", "click GiveItemButton", "wait 2" };

    static string Said => PlayerInput.Show().First(l => l.StartsWith("StoryText"));
    static string[] Items => TG_InventoryManager.Instance.GetInventorySaveData().Select(i => i.ItemStack.ItemKey).ToArray();
    static string[] Saved => TG_SaveLoadManager.LoadProfileData(0).GetSpecificChapterData("main").InventoryItemSaveDatas.Select(i => i.ItemStack.ItemKey).ToArray();

    [Fact]
    public void TheUmbrellaIsKeptThroughARestartAndGivenToRenOnTheTray()
    {
        using var run = new GameRun();
        run.Input(TheUmbrellaGiven);
        run.Input("click InventoryButton", "wait 2");
        Assert.Contains("Umbrella [clickable]", PlayerInput.Show());
        // The umbrella is already in the saved chapter data before any manual save.
        Assert.Equal(new[] { "umbrella" }, Saved);

        // the next day, saved; a restart and Continue
        run.Input(new[] { "click InventoryClose", "wait 2" }.Concat(ToTheSecondDay).ToArray());
        run.Input("click PauseButton", "wait 1", "click SaveButton", "wait 1", "click Yes", "wait 1");
        run.Restart();
        // Loads the same profile after the restart and continues the saved chapter at the second
        // night.
        run.Input("wait 9", "key Space", "wait 2", "click ProfileSlot(Clone)", "wait 1", "click LoadProfile", "wait 3", "click ContinueButton", "wait 8");
        Assert.Equal("StoryText \"Quite a storm tonight.\"", Said);
        Assert.Equal(new[] { "umbrella" }, Items);

        // the glass's give button opens the drawer over the empty tray; the pad selects its leftmost item, right goes to the next;
        // RT held and down puts the umbrella on it
        run.Input(RensLatteAndTheTray);
        Assert.Contains("Umbrella [clickable]", PlayerInput.Show());
        run.Input("pad DPadUp", "wait 1");
        // The pad starts on the leftmost item. If the letter lies left of the umbrella, one step
        // right reaches the umbrella.
        if (UnityEngine.GameObject.Find("Letter").transform.position.x < UnityEngine.GameObject.Find("Umbrella").transform.position.x) run.Input("pad DPadRight", "wait 1");
        // With the right trigger held, down puts the selected item on the tray, and the tray's
        // Proceed button then shows.
        run.Input("pad RightTrigger", "pad DPadDown", "wait 1");
        Assert.Contains("TrayProceed [button]", PlayerInput.Show());
        run.Input("click TrayProceed", "wait 2", "click ServeButton", "wait 3");
        Assert.Equal("StoryText \"Aiko's umbrella? I will walk it back to her.\"", Said);
        // Giving the umbrella takes it out of both the live inventory and the saved chapter, and
        // leaves the letter.
        Assert.Equal(new[] { "letter" }, Items);
        Assert.Equal(new[] { "letter" }, Saved);
        run.Input("key Return", "wait 2");
        Assert.Equal("StoryText \"Thanks for the coffee.\"", Said);
    }

    [Fact]
    public void AnEmptyTrayGivesNothingAndTheOrderGoesOn()
    {
        using var run = new GameRun();
        run.Input(TheUmbrellaGiven.Concat(ToTheSecondDay).Concat(RensLatteAndTheTray).ToArray());

        // an item put on the tray and taken back off is clicked for its description, not put on the tray again
        run.Input("pad DPadUp", "wait 1");
        // Whichever item the pad selects is remembered by name, so it can be clicked again after
        // it comes off the tray.
        var taken = EventSystem.current.currentSelectedGameObject.name;
        // The item goes on the tray and is discarded back off it. The click that follows opens its
        // description and does not put it on the tray again.
        run.Input("pad RightTrigger", "pad DPadDown", "wait 1", "click TrayDiscard", "wait 1", "click " + taken, "wait 1");
        Assert.Contains($"nameText \"{taken}\"", PlayerInput.Show());
        var tray = PlayerInput.Show();
        Assert.Contains("TrayBack [button]", tray);
        // With the tray empty, only Back is offered and Proceed is not.
        Assert.DoesNotContain("TrayProceed [button]", tray);
        run.Input("click TrayBack", "wait 2", "click ServeButton", "wait 3");
        Assert.Equal("StoryText \"Thanks for the coffee.\"", Said);
        // Nothing is given, so both items stay, live and saved, with the umbrella first.
        Assert.Equal(new[] { "umbrella", "letter" }, Items);
        Assert.Equal(new[] { "umbrella", "letter" }, Saved);
    }

    [Fact]
    public void OnlyTheGoodFirstNightCarriesTheUmbrellaOverAndTheLetterGetsTheWrongItemReaction()
    {
        using var run = new GameRun();
        // The first night served with coffee, milk and milk is not the good night. That night's
        // scene ends after a single Return.
        run.Input(DayJobTests.NewGame.Concat(DayJobTests.ThroughTheOpening).Concat(DayJobTests.ToTheRequest).Concat(DayJobTests.Serve("coffee", "milk", "milk"))
            .Concat(new[] { "key Return", "wait 3" }).Concat(ToTheSecondDay).ToArray());
        // No umbrella is carried over from that night.
        Assert.Empty(Items);
        run.Input(RensLatteAndTheTray);
        Assert.Equal(new[] { "letter" }, Items);
        // Ren gets the letter, reacts with the wrong-item line, and the letter stays in the
        // inventory afterwards.
        run.Input("pad RightTrigger", "pad DPadDown", "wait 1", "click TrayProceed", "wait 2", "click ServeButton", "wait 3");
        Assert.Equal("StoryText \"They look at it, puzzled, and hand it back.\"", Said);
        run.Input("key Return", "wait 2");
        Assert.Equal("StoryText \"Thanks for the coffee.\"", Said);
        Assert.Equal(new[] { "letter" }, Items);
    }
}
