/*
 * Fungus command that plays its clip as a sound effect with the _Loop flag and optional pitch
 * randomizing. Without a clip it plays nothing.
 */
using Fungus;

//Using OUR AudioManager, NOT Fungus Audio System
[CommandInfo("Custom Audio", "Play SFX", "Plays SFX using OUR AudioManager, this bypasses the fungus audio system")]
public class TG_PlaySFXCommand : TG_AudioCommand {
    public bool randomizePitch;

    protected override void PlayAudio() {
        if (clip) {
            audioManager.PlaySfx(clip, _Loop, randomizePitch);
        }
    }
}
