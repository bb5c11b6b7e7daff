/*
 * Fungus command that picks a footstep sound from character data, by direction (coming in or going
 * out) and by walking or running, then plays it as a sound effect through the audio manager.
 */
using Fungus;
using UnityEngine;

//Using OUR AudioManager, NOT Fungus Audio System
[CommandInfo("Custom Audio", "Play Footsteep SFX", "Plays footsep SFX using OUR AudioManager, this bypasses the fungus audio system")]
public class TG_PlayFootstepSFXCommand : TG_AudioCommand {
    public TG_ScriptableCharacterData characterData;
    public FootstepType footstepType;
    public bool runningFootstep;
    protected override void PlayAudio() {
        if (characterData) {
            // Each case replaces the inspector clip only when the matching character clip is set,
            // so a missing character clip falls back to whatever clip already holds. The
            // replacement is written to the field, so it stays there for later runs.
            switch (footstepType) {
                case FootstepType.comein:
                    if (runningFootstep) {
                        if (characterData.comeInRunEffect)
                            clip = characterData.comeInRunEffect;
                    }
                    else {
                        if (characterData.comeInEffect)
                            clip = characterData.comeInEffect;
                    }

                    break;
                case FootstepType.comeout:
                    if (runningFootstep) {
                        if (characterData.comeOutRunEffect)
                            clip = characterData.comeOutRunEffect;
                    }
                    else {
                        if (characterData.comeOutEffect)
                            clip = characterData.comeOutEffect;
                    }
                    break;
            }
        }
        // Plays whichever clip was chosen above, or the inspector clip when no character data is
        // set.
        audioManager.PlaySfx(clip);
    }

    /// <summary>
    /// Example: a character named "Ann" going in reads "Play footstep Ann comein". The name is
    /// blank when there is no character data.
    /// </summary>
    public override string GetSummary() {
        return "Play footstep " + (characterData ? characterData.characterName : "")
                                + " " + footstepType;
    }
    public enum FootstepType {
        comein,
        comeout
    }
}
