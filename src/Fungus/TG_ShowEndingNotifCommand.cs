/*
 * Fungus command that asks the game manager to show the ending notice and return to the main menu.
 * It never calls Continue, so the block stops here.
 */
using Fungus;
using UnityEngine;

[CommandInfo("End Game", "Show Notif End game", "Show notif and back to main menu")]
public class TG_ShowEndingNotifCommand : Command
{
    public string description;
    public override void OnEnter()
    {
        TG_GenericSingelton<TG_GameManager>.Instance.ShownewGamePlusNotifAndBackToMainMenu();
    }
    public override string GetSummary()
    {
        // The summary overwrites the description field each time it is read.
        description = "Show notif n back to main menu";
        return description;
    }
}
