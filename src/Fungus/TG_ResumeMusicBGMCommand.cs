/*
 * Fungus command that tells the game manager to resume its music player and then continues.
 */
using Fungus;

[CommandInfo("Custom/Audio", "Resume Music BGM Command", "")]
public class TG_ResumeMusicBGMCommand : Command
{
    public override void OnEnter()
    {
        TG_GenericSingelton<TG_GameManager>.Instance.ResumeMusicPlayer();
        Continue();
    }
    public override string GetSummary()
    {
        return "Resume Music BGM";
    }
}
