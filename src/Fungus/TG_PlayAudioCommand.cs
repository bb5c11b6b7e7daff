/*
 * Fungus command that plays its clip through the audio manager's menu music call, records the clip
 * name as the playing music key and then syncs the phone music app with it.
 */
using Fungus;
using UnityEngine;

//Using OUR AudioManager, NOT Fungus Audio System
[CommandInfo("Custom Audio", "Play BGM", "Plays audio using OUR AudioManager, this bypasses the fungus audio system")]
public class TG_PlayAudioCommand : TG_AudioCommand {
    protected override void PlayAudio() {
        var songTarget = clip;
        if (songTarget) {
            // The clip goes in as a one-item list, with 0.3f as the second argument.
            audioManager.PlayMenuBgm(new() { songTarget }, 0.3f);
            // The clip's asset name is the key stored on the in-game save-load manager.
            TG_GenericSingelton<TG_GameManager>.Instance.saveLoadInGameManager.playingBgmKey = songTarget.name;
            // A looping clip puts the music app into maintenance and stops the shuffled player. A
            // non-looping clip takes the app out of maintenance, sets the current album and
            // restarts the shuffled player.
            if (loop) {
                if (TG_GenericSingelton<TG_GameManager>.Instance != null) {
                    var musicApp = ((TG_MusicApp)TG_GenericSingelton<TG_GameManager>.Instance.smartPhoneManager
                        .musicScreenPanel);
                    musicApp.SetAppMaintenance(true);
                    musicApp.UpdateIndexPlayAudioCommand(songTarget);
                    TG_GenericSingelton<TG_GameManager>.Instance.StopShuffledMusicPlayer();
                }
            }
            else {
                if (TG_GenericSingelton<TG_GameManager>.Instance != null) {
                    var app = ((TG_MusicApp)TG_GenericSingelton<TG_GameManager>.Instance.smartPhoneManager
                        .musicScreenPanel);
                    app.SetAppMaintenance(false);
                    app.UpdateIndexPlayAudioCommand(songTarget);
                    app.SettingCurrentPlaySongAlbum();
                    TG_GenericSingelton<TG_GameManager>.Instance.PlayShuffledMusicPlayer();
                }
            }
        }
    }
}
