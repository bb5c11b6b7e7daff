using Fungus;
using UnityEngine;

//Base of the commands that play audio with OUR AudioManager, NOT the Fungus Audio System
public abstract class TG_AudioCommand : Command {
    public AudioClip clip;
    public bool loop;
    protected TG_AudioManager audioManager;

    protected bool _Loop => loop;

    public override void OnEnter() {
        audioManager = TG_GenericSingelton<TG_AudioManager>.Instance;
        PlayAudio();
        Continue();
    }

    protected abstract void PlayAudio();
}
