/*
 * Central audio singleton that plays background music, sound effects and ambient loops through
 * three pools of AudioSource components set up in the inspector. A menu BGM request first checks
 * whether a pooled BGM source already plays a clip from the requested list. If one does, nothing
 * changes; if another clip plays, a coroutine crossfades to the next source in the pool, wrapping
 * to the first; if nothing plays, a random clip starts with a DOTween fade-in. SFX and ambient
 * calls take the first idle source in their pool and may grow the pool up to a cap. Volumes are
 * read from and written back to TG_Static.userSettingsData, which every play, stop and fade path
 * reads.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class TG_AudioManager : TG_GenericSingelton<TG_AudioManager>
{
    /// <summary>
    /// Cap on pool growth for both the SFX and the ambient pool; once a pool holds this many
    /// sources and all are busy, element 0 is reused instead.
    /// </summary>
    [SerializeField]
    private int maxExpandedSource = 25;

    [Header("Audio Source")]
    public List<AudioSource> ambientBgmSources;
    public List<AudioSource> normalBgmSources;
    public List<AudioSource> sfxSources;
    /// <summary>
    /// Gates growth of both the SFX pool and the ambient pool, not only the SFX pool.
    /// </summary>
    [SerializeField]
    private bool expandSfxSource;

    [Header("BGM Clip")]
    public List<AudioClip> bgmList = new List<AudioClip>();
    public List<AudioClip> openingCutsceneBgmList = new List<AudioClip>();
    public List<AudioClip> dailyCutsceneBgmList = new List<AudioClip>();
    [Header("Ambience Clip")]
    public AudioClip rainAmbience;
    /// <summary>
    /// Set whenever a BGM clip starts; StopAllBGMSources clears it right away even though the
    /// fade-out is still running.
    /// </summary>
    public AudioClip currentBGMAudioClip;
    /// <summary>
    /// The source that Pause, Unpause and StopCurrentBGM act on; set by PlayRandomBgm and by the
    /// crossfade.
    /// </summary>
    public AudioSource currentBGMAudioSource;

    [Header("Sfx Clip")]
    [SerializeField]
    private AudioClip doorBellSfx;
    [SerializeField]
    private AudioClip drinkAudio;
    [SerializeField]
    private AudioClip ringtoneAudio;
    [SerializeField]
    private AudioClip poofAudioSFX;
    [SerializeField]
    private AudioClip carPassingAudio;
    [SerializeField]
    private AudioClip sliderAudioSFX;
    [SerializeField]
    private AudioClip buttonHoverSFX;
    [SerializeField]
    private AudioClip buttonClickSFX;
    [SerializeField]
    private AudioClip smartPhoneNotifSFX;

    /// <summary>
    /// Each setter writes its value back into the same settings field it was read from, so this
    /// only pushes the saved levels onto every pooled source.
    /// </summary>
    public void SetAllVolumeFromSettingData()
    {
        SetBgmVolume(TG_Static.userSettingsData.BGMVolume);
        SetSfxVolume(TG_Static.userSettingsData.SFXVolume);
        SetAmbienceVolume(TG_Static.userSettingsData.AmbienceVolume);
    }

    #region Play Special BGM
    public void PlayOpeningCutsceneBGM()
    {
        // Goes through PlayMenuBgm, so a call while a clip from this list already plays leaves the
        // music untouched.
        this.PlayMenuBgm(openingCutsceneBgmList, 0.3f);
    }

    public void PlayDailyCutsceneBGM()
    {
        this.PlayMenuBgm(dailyCutsceneBgmList, 0.3f);
    }

    public void PlayMainMenuBGM()
    {
        this.PlayMenuBgm(bgmList, 0.3f);
    }
    #endregion

    #region Play Special SFX
    public void PlayDoorBell()
    {
        this.PlaySfx(doorBellSfx);
    }

    public void PlayDrinkSFX()
    {
        this.PlaySfx(drinkAudio);
    }

    public void PlayPoofSFX()
    {
        this.PlaySfx(poofAudioSFX);
    }

    public void PlayRingtoneSFX()
    {
        this.PlaySfx(ringtoneAudio);
    }

    public void PlayButtonHoverSFX()
    {
        this.PlaySfx(buttonHoverSFX);
    }

    public void PlayButtonClickSFX()
    {
        this.PlaySfx(buttonClickSFX);
    }

    public void PlaySmartphoneNotif()
    {
        this.PlaySfx(smartPhoneNotifSFX);
    }

    /// <summary>
    /// The volume argument is applied as given, not multiplied by the saved SFX volume, and the
    /// pitch is not set here.
    /// </summary>
    public void PlaySliderSFX(float volume)
    {
        var source = GetAvailableSfxSource();
        source.volume = volume;
        source.loop = false;
        source.clip = sliderAudioSFX;
        source.Play();
    }
    #endregion

    #region Play Special Ambient

    public void PlayCarAmbient()
    {
        this.PlayAmbientBgm(false, carPassingAudio);
    }
    #endregion

    /// <summary>
    /// Stop All BGM, SFX, and Ambient Sources
    /// </summary>
    public void StopAllSources()
    {
        // Each call starts a coroutine, so this returns before the 0.3 second fade-outs finish.
        this.StopAllBGMSources();
        this.StopAllSFXSources();
        this.StopAllAmbientSources();
    }

    /// <summary>
    /// Utilities to play AudioClip to an AudioSource
    /// </summary>
    public void PlayAudioClip(bool isLooping, AudioSource source, AudioClip clip)
    {
        // Volume is not touched here, so callers set it before or after; assigning the clip and
        // calling Play restarts from the start.
        source.loop = isLooping;
        source.clip = clip;
        source.Play();
    }

    /// <summary>
    /// Pause Currently Played BGM
    /// </summary>
    public void PauseCurrentBGM()
    {
        currentBGMAudioSource?.Pause();
    }

    /// <summary>
    /// Unpause Currently Played BGM
    /// </summary>
    public void UnpauseCurrentBGM()
    {
        currentBGMAudioSource?.UnPause();
    }

    /// <summary>
    /// Stop Currently Played BGM
    /// </summary>
    public void StopCurrentBGM()
    {
        // StopBgmSource zeroes the volume, so whoever reuses this source must restore it;
        // PlayRandomBgm and the crossfade both set volumes explicitly.
        StopBgmSource(currentBGMAudioSource);
        currentBGMAudioSource = null;
    }

    /// <summary>
    /// Stop Current BGM Source
    /// </summary>
    /// <param name="source">Audio Source</param>
    public void StopBgmSource(AudioSource source)
    {
        // Lets StopCurrentBGM run safely when no BGM source is tracked.
        if (source == null)
        {
            return;
        }
        source.Stop();
        source.clip = null;
        source.volume = 0;
    }

    /// <summary>
    /// Stop All BGM Under BGM Sources
    /// </summary>
    public void StopAllBGMSources()
    {
        // Fades every BGM source to 0 and then restores it to the saved BGM volume;
        // currentBGMAudioSource keeps its reference.
        StartCoroutine(this.ResetSource(this.normalBgmSources, TG_Static.userSettingsData.BGMVolume));
        currentBGMAudioClip = null;
    }

    /// <summary>
    /// Find BGM AudioClip by Name
    /// </summary>
    /// <param name="audioClipList">AudioClip List</param>
    /// <param name="name">Clip Name</param>
    public AudioClip FindBGMByName(List<AudioClip> audioClipList, string name)
    {
        // Returns the first clip whose asset name matches exactly, or null when none matches or
        // the list is empty.
        AudioClip curClip = null;
        for (int i = 0; i < audioClipList.Count; i++)
        {
            if (name == audioClipList[i].name)
            {
                curClip = audioClipList[i];
                return curClip;
            }
        }
        return curClip;
    }

    /// <summary>
    /// Get the volume of the BGM AudioSource
    /// </summary>
    public float GetBgmVolume()
    {
        // Reports the first playing source's volume and falls back to source 0 when all are
        // silent; an empty pool throws on that index.
        for (int i = 0; i < normalBgmSources.Count; i++)
        {
            if (normalBgmSources[i].isPlaying)
            {
                return normalBgmSources[i].volume;
            }
        }
        return normalBgmSources[0].volume;
    }

    /// <summary>
    /// Set the volume of the BGM AudioSource
    /// </summary>
    public void SetBgmVolume(float volume)
    {
        for (int i = 0; i < normalBgmSources.Count; i++)
        {
            normalBgmSources[i].volume = volume;
        }
        // Saved so later fade-ins and crossfades target this level.
        TG_Static.userSettingsData.BGMVolume = volume;
    }

    /// <summary>
    /// Play Menu BGM AudioClip
    /// </summary>
    /// <param name="clips">AudioClip List</param>
    /// <param name="crossFadeDuration">CrossFade Duration</param>
    public void PlayMenuBgm(List<AudioClip> clips, float crossFadeDuration = 0.3f)
    {
        // Counts idle sources; only when every source is idle does playback start fresh on source
        // 0. Example: with two sources, source 0 idle and source 1 playing an unrelated clip, the
        // count reaches 1, then source 1 triggers a crossfade and the method returns.
        int isNoSourcePlayed = 0;

        for (int i = 0; i < normalBgmSources.Count; ++i)
        {
            if (normalBgmSources[i].isPlaying)
            {
                // Compares clip references, so the request is ignored when any clip from the same
                // list is already playing.
                if (clips.Contains(normalBgmSources[i].clip))
                {
                    return;
                }
                else
                {
                    this.CrossFadeBgm(crossFadeDuration, 0.0f, true, true, clips);
                    return;
                }
            }
            else
            {
                ++isNoSourcePlayed;
            }
        }

        if (isNoSourcePlayed == this.normalBgmSources.Count)
        {
            this.PlayRandomBgm(true, this.normalBgmSources[0], clips);
        }
    }

    /// <summary>
    /// Play Random BGM AudioClip on AudioSource
    /// </summary>
    /// <param name="isLooping">Music Should Loop</param>
    /// <param name="source">AudioSource</param>
    /// <param name="clips">AudioClip List</param>
    /// <param name="setVolume">Set the volume from 0</param>
    public void PlayRandomBgm(bool isLooping, AudioSource source, List<AudioClip> clips, bool setVolume = true)
    {
        // With setVolume true the source starts at 0 and tweens to the saved BGM volume; with
        // false the caller, such as the crossfade, controls the volume.
        if (setVolume)
        {
            source.volume = 0;
        }

        // Random.Range with int bounds excludes the upper bound, so every index from 0 to Count-1
        // can be chosen; an empty list throws.
        var randomClip = GetRandomClip(clips);
        PlayAudioClip(isLooping, source, randomClip);
        currentBGMAudioClip = randomClip;

        if (setVolume)
        {
            if (TG_Static.userSettingsData.BGMVolume > 0f)
            {
                // The fade duration scales with the target, e.g. volume 0.8 gives 0.24 s;
                // SetUpdate(true) runs the tween on unscaled time so it continues while
                // Time.timeScale is 0. At a saved volume of 0 the source stays silent.
                source.DOFade(TG_Static.userSettingsData.BGMVolume, TG_Static.userSettingsData.BGMVolume * 0.3f).SetUpdate(true);
            }
        }

        // Remembered so PauseCurrentBGM, UnpauseCurrentBGM and StopCurrentBGM reach this source.
        currentBGMAudioSource = source;
    }

    /// <summary>
    /// CrossFade BGM Function to change the BGM on the scene
    /// </summary>
    public void CrossFadeBgm(float fadeTime, float delayStartTime, bool isRandom, bool isLooping, List<AudioClip> clips)
    {
        // Returns at once; overlapping calls run their coroutines side by side over the same
        // sources.
        StartCoroutine(DOCrossFadeBgm(fadeTime, delayStartTime, isRandom, isLooping, clips));
    }

    /// <summary>
    /// CrossFade BGM Coroutine
    /// </summary>
    private IEnumerator DOCrossFadeBgm(float fadeTime, float delayStartTime, bool isRandom, bool isLooping, List<AudioClip> clips)
    {
        // Only the first playing source is faded out; its successor, or source 0 when it is the
        // last, takes the new clip, then the loop breaks.
        for (int i = 0; i < normalBgmSources.Count; ++i)
        {
            if (normalBgmSources[i].isPlaying)
            {
                if (i < normalBgmSources.Count - 1)
                {
                    // Pins the outgoing source at the saved level and the incoming one at 0 before
                    // the delay, so the fade starts from known volumes.
                    normalBgmSources[i].volume = TG_Static.userSettingsData.BGMVolume;
                    normalBgmSources[i + 1].volume = 0;

                    // Real-time wait, so the delay holds even with Time.timeScale at 0.
                    yield return new WaitForSecondsRealtime(delayStartTime);
                    
                    if (isRandom)
                    {
                        this.PlayRandomBgm(isLooping, normalBgmSources[i + 1], clips, false);
                    }
                    else
                    {
                        // Without randomness the first clip of the list is always used and tracked
                        // by hand, since PlayRandomBgm is skipped.
                        var _curClip = clips[0];
                        this.PlayAudioClip(isLooping, normalBgmSources[i + 1], _curClip);
                        currentBGMAudioClip = _curClip;
                        currentBGMAudioSource = normalBgmSources[i + 1];
                    }
                    
                    if (TG_Static.userSettingsData.BGMVolume > 0f)
                    {
                        // The outgoing source falls at 1/(3*fadeTime) per second and the incoming
                        // rises at 1/fadeTime per second, both clamped to the saved volume.
                        // Example: fadeTime 0.3 and volume 1 bring the new track to full in 0.3 s
                        // while the old one needs 0.9 s, so they overlap.
                        while (normalBgmSources[i].volume > 0 || normalBgmSources[i + 1].volume < TG_Static.userSettingsData.BGMVolume)
                        {
                            if (normalBgmSources[i].volume > 0f)
                            {
                                normalBgmSources[i].volume =
                                Mathf.Clamp(normalBgmSources[i].volume - (1 / (fadeTime * 3)) * Time.unscaledDeltaTime, 0f, TG_Static.userSettingsData.BGMVolume);
                            }
                            if (normalBgmSources[i + 1].volume < TG_Static.userSettingsData.BGMVolume)
                            {
                                normalBgmSources[i + 1].volume =
                                Mathf.Clamp(normalBgmSources[i + 1].volume + (1 / fadeTime) * Time.unscaledDeltaTime, 0f, TG_Static.userSettingsData.BGMVolume);
                            }

                            yield return null;
                        }
                    }

                    // Clears the outgoing source and snaps the incoming one to the exact saved
                    // level, since the clamped steps can stop just short of it.
                    this.StopBgmSource(normalBgmSources[i]);
                    normalBgmSources[i + 1].volume = TG_Static.userSettingsData.BGMVolume;          //back fix the volume if at last is not matching
                    break;

                }
                else if (i == normalBgmSources.Count - 1)
                {
                    // Wrap-around case: the last source is playing, so source 0 receives the new
                    // clip, with the same steps and rates as above.
                    normalBgmSources[i].volume = TG_Static.userSettingsData.BGMVolume;
                    normalBgmSources[0].volume = 0;
                    yield return new WaitForSecondsRealtime(delayStartTime);
                    if (isRandom)
                    {
                        this.PlayRandomBgm(isLooping, normalBgmSources[0], clips, false);
                    }
                    else
                    {
                        var _curClip = clips[0];
                        this.PlayAudioClip(isLooping, normalBgmSources[0], _curClip);
                        currentBGMAudioClip = _curClip;
                        currentBGMAudioSource = normalBgmSources[0];
                    }
                    if (TG_Static.userSettingsData.BGMVolume > 0f)
                    {
                        while (normalBgmSources[i].volume > 0f || normalBgmSources[0].volume < TG_Static.userSettingsData.BGMVolume)
                        {
                            if (normalBgmSources[i].volume > 0)
                            {
                                normalBgmSources[i].volume = Mathf.Clamp(normalBgmSources[i].volume - (1 / (fadeTime * 3)) * Time.unscaledDeltaTime, 0f, TG_Static.userSettingsData.BGMVolume);
                            }
                            if (normalBgmSources[0].volume < TG_Static.userSettingsData.BGMVolume)
                            {
                                normalBgmSources[0].volume = Mathf.Clamp(normalBgmSources[0].volume + (1 / fadeTime) * Time.unscaledDeltaTime, 0f, TG_Static.userSettingsData.BGMVolume);
                            }

                            yield return null;
                        }
                    }

                    // Same cleanup as above, with source 0 as the incoming source.
                    this.StopBgmSource(normalBgmSources[i]);
                    normalBgmSources[0].volume = TG_Static.userSettingsData.BGMVolume;          //back fix the volume if at last is not matching
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Play Sfx on the SFX Source on the Play
    /// </summary>
    /// <param name="clip">AudioClip</param>
    /// <param name="loop">Loop</param>
    /// <param name="randomizePitch">Randomize Pitch of SFX</param>
    public void PlaySfx(AudioClip clip, bool loop = false, bool randomizePitch = false, float volumeLevel = -1)
    {
        // A clip named "_Sfx_stop" acts as a command: every SFX source stops and is reset to the
        // saved volume and no loop, and nothing is played.
        if (clip != null && clip.name == "_Sfx_stop")
        {
            for (int i = 0; i < sfxSources.Count; i++)
            {
                int num = i;
                // Killing tweens first keeps a pending ResetSource fade from changing the source
                // after this reset.
                sfxSources[num].DOKill();
                sfxSources[num].Stop();
                sfxSources[num].volume = TG_Static.userSettingsData.SFXVolume;
                sfxSources[num].loop = false;
            }
            return;
        }
        var source = GetAvailableSfxSource();

        // Drawn every call but applied only when randomizePitch is true.
        float pitch = Random.Range(0.9f, 1.1f);

        // -1 means the full saved SFX volume; any other value is a multiplier, e.g. a saved 0.8
        // with level 0.5 gives 0.4.
        if (volumeLevel != -1)
        {
            source.volume = TG_Static.userSettingsData.SFXVolume * volumeLevel;
        }
        else
        {
            source.volume = TG_Static.userSettingsData.SFXVolume;
        }

        // Pitch is reset to 1 otherwise because pooled sources keep the pitch from their last use.
        source.pitch = randomizePitch ? pitch : 1.0f;
        source.loop = loop;
        source.clip = clip;
        source.Play();
    }

    /// <summary>
    /// Stop All SFX Under SFX Source
    /// </summary>
    public void StopAllSFXSources()
    {
        StartCoroutine(this.ResetSource(this.sfxSources, TG_Static.userSettingsData.SFXVolume));
    }

    /// <summary>
    /// Kills running tweens, fades each source to 0 over 0.3 s, then stops it, restores the given
    /// volume and clears looping. The copy into num gives each callback its own index; the yield
    /// spaces the fades one frame apart. These tweens lack SetUpdate(true), so they run on scaled
    /// time.
    /// </summary>
    public IEnumerator ResetSource(List<AudioSource> sources, float volume = 1f)
    {
        for (int i = 0; i < sources.Count; i++)
        {
            int num = i;
            sources[num].DOKill();
            sources[num].DOFade(0f, 0.3f)
                .OnComplete(delegate
                {
                    sources[num].Stop();
                    sources[num].volume = volume;
                    sources[num].loop = false;

                });
            yield return null;
        }
    }

    /// <summary>
    /// Get the volume of the SFX AudioSource
    /// </summary>
    public float GetSfxVolume()
    {
        // Reads source 0 only; sources can differ after PlaySfx calls that pass a volumeLevel.
        return sfxSources[0].volume;
    }

    /// <summary>
    /// Set the volume of the SFX AudioSource
    /// </summary>
    public void SetSfxVolume(float volume)
    {
        // Applies to every current source and saves the value, which PlaySfx later uses for each
        // new sound.
        for (int i = 0; i < sfxSources.Count; i++)
        {
            sfxSources[i].volume = volume;
        }
        TG_Static.userSettingsData.SFXVolume = volume;
    }

    /// <summary>
    /// Play Ambience Clip on the Scene
    /// </summary>
    public void PlayAmbientBgm(bool isLooping, AudioClip clip)
    {
        // Picks an idle ambient source, or grows or reuses one, and sets the saved ambience volume
        // before playing.
        var source = GetAvailableAmbientBgmSource();
        source.volume = TG_Static.userSettingsData.AmbienceVolume;
        PlayAudioClip(isLooping, source, clip);
    }

    /// <summary>
    /// Stop All Ambience Sources
    /// </summary>
    public void StopAllAmbientSources()
    {
        StartCoroutine(this.ResetSource(this.ambientBgmSources, TG_Static.userSettingsData.AmbienceVolume));
    }

    /// <summary>
    /// Set the volume of the Ambience AudioSources
    /// </summary>
    public void SetAmbienceVolume(float volume)
    {
        for (int i = 0; i < ambientBgmSources.Count; i++)
        {
            ambientBgmSources[i].volume = volume;
        }
        TG_Static.userSettingsData.AmbienceVolume = volume;
    }

    #region Utilities 

    /// <summary>
    /// Get Random AudioClip from the list
    /// </summary>
    private AudioClip GetRandomClip(List<AudioClip> clips)
    {
        return clips[Random.Range(0, clips.Count)];
    }

    /// <summary>
    /// Returns the first idle source; when all are busy and growth is on below the cap, a new
    /// AudioSource is added to this GameObject and the pool. Otherwise source 0 is returned and its
    /// current sound is cut off, e.g. 25 busy sources with the default cap reuse index 0.
    /// </summary>
    private AudioSource GetAvailableSfxSource()
    {
        for (int i = 0; i < sfxSources.Count; i++)
        {
            var audioSource = sfxSources[i];
            if (!audioSource.isPlaying)
            {
                return audioSource;
            }
        }

        if (expandSfxSource)
        {
            if (sfxSources.Count < maxExpandedSource)
            {
                var newAudioSource = gameObject.AddComponent<AudioSource>();
                sfxSources.Add(newAudioSource);
                return newAudioSource;
            }
            else
            {
                return sfxSources[0];
            }
        }
        else
        {
            return sfxSources[0];
        }
    }

    /// <summary>
    /// Same lookup as the SFX pool but over the ambient sources, still gated by expandSfxSource and
    /// the shared cap.
    /// </summary>
    private AudioSource GetAvailableAmbientBgmSource()
    {
        for (int i = 0; i < ambientBgmSources.Count; i++)
        {
            var audioSource = ambientBgmSources[i];
            if (!audioSource.isPlaying)
            {
                return audioSource;
            }
        }
        if (expandSfxSource)
        {
            if (ambientBgmSources.Count < maxExpandedSource)
            {
                var newAudioSource = gameObject.AddComponent<AudioSource>();
                ambientBgmSources.Add(newAudioSource);
                return newAudioSource;
            }
            else
            {
                return ambientBgmSources[0];
            }
        }
        else
        {
            return ambientBgmSources[0];
        }
    }
    #endregion
}
