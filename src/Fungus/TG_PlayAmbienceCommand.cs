/*
 * Fungus command that passes its assigned clip and loop flag to the audio manager's ambient track,
 * and does nothing without a clip.
 */
using Fungus;
using UnityEngine;

//Using OUR AudioManager, NOT Fungus Audio System
[CommandInfo("Custom Audio", "Play Ambience",
    "Plays Ambience audio using OUR AudioManager, this bypasses the fungus audio system")]
public class TG_PlayAmbienceCommand : TG_AudioCommand {
    protected override void PlayAudio() {
        if (clip) {
            audioManager.PlayAmbientBgm(loop, clip);
        }
    }
}
