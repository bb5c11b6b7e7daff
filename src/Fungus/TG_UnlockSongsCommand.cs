/*
 * Fungus command that unlocks the listed songs in the phone music app's playlist. When Fungus
 * leaves the command, it refreshes the phone notification and plays the notification sound.
 */
using Fungus;
using System.Collections.Generic;
using UnityEngine;

[CommandInfo("Unlock Stuff", "Unlock Songs", "Unlock Songs by Custom Command")]
public class TG_UnlockSongsCommand : Command {
    public List<TG_ScriptableMusicSongApp> unlockSongsList = new();

    public override void OnEnter() {
        // An empty list unlocks nothing, but OnExit still refreshes the notification and plays the
        // sound.
        if (unlockSongsList.Count > 0) {
            (TG_GenericSingelton<TG_GameManager>.Instance.smartPhoneManager.musicScreenPanel as TG_MusicApp)
                .musicAppPlaylistUI.UnlockNewSong(unlockSongsList.ToArray());
        }

        Continue();
    }

    /// <summary>
    /// Fungus calls this when Continue moves past the command.
    /// </summary>
    public override void OnExit() {
        TG_GenericSingelton<TG_GameManager>.Instance.smartPhoneManager.RefreshSmartPhoneNotification();
        TG_GenericSingelton<TG_AudioManager>.Instance.PlaySmartphoneNotif();
    }

    public override string GetSummary() {
        return $"Unlock";
    }
    public override Color GetButtonColor() {
        return new Color32(200, 178, 97, 255);
    }
}
