/*
 * Fungus command that sets the playing music key to "ResetMusic", resets the game manager's music
 * player and puts the phone music app into maintenance, then continues.
 */
using Fungus;

[CommandInfo("Custom/Audio", "Reset Music BGM Command", "")]
public class TG_ResetMusicBGMCommand : Command {
    public override void OnEnter() {
        TG_GenericSingelton<TG_GameManager>.Instance.saveLoadInGameManager.playingBgmKey = "ResetMusic";
        if (TG_GenericSingelton<TG_GameManager>.Instance != null) {
            TG_GenericSingelton<TG_GameManager>.Instance.ResetMusicPlayer();
            ((TG_MusicApp)TG_GenericSingelton<TG_GameManager>.Instance.smartPhoneManager.musicScreenPanel).
                SetAppMaintenance(true);
        }

        Continue();
    }

    public override string GetSummary() {
        return "Reset Music BGM";
    }
}
