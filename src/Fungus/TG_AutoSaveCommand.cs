/*
 * A Fungus command that, when its block reaches it, has the game manager's save handler auto-save
 * with this flowchart, block and command index, then goes on.
 */
using Fungus;
using UnityEngine;

[CommandInfo("Save Stuff", "Auto Save", "Save the game where it stands in this block")]
public class TG_AutoSaveCommand : Command
{
    public override void OnEnter()
    {
        TG_GenericSingelton<TG_GameManager>.Instance.saveLoadInGameManager.AutoSaveGame(GetFlowchart(), ParentBlock, CommandIndex);
        Continue();
    }

    public override string GetSummary()
    {
        return "Saves the game, to continue with the next command";
    }
    public override Color GetButtonColor()
    {
        return new Color32(128, 255, 255, 255);
    }
}
