/*
 * Fungus command that tells the game manager to stop its music player and then continues.
 */
using Fungus;

[CommandInfo("Custom/Audio", "Stop Music BGM Command", "")]
public class TG_StopMusicBGMCommand : Command
{
    public override void OnEnter()
    {
        TG_GenericSingelton<TG_GameManager>.Instance.StopMusicPlayer();
        Continue();
    }
    public override string GetSummary()
    {
        return "Stop Music BGM";
    }
}
