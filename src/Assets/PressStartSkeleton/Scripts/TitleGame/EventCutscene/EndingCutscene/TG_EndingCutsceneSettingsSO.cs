/*
 * Asset holding the ending cutscene settings: the cutscene assets, an input repeat time and two
 * background music clips. PlayEndingBGM chooses the good clip only when every arc in
 * _storyArcDataSOGood is recorded in the profile with a GOOD ending. Otherwise it uses the normal
 * clip, and in either case it plays the track once without looping.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "TG_EndingCutsceneSettingsSO", menuName = "Scriptable Objects/Ending Cutscene/Ending Cutscene Settings SO", order = 0)]
public class TG_EndingCutsceneSettingsSO : ScriptableObject
{
    [SerializeField] private float _repeatInputTime = 2;
    [SerializeField] TG_EndingCutsceneScriptableObject[] _endingCutsceneScriptableObjects;
    [SerializeField] private AudioClip _bgmAudioClip;
    [SerializeField] private AudioClip _bgmAudioClipGood;
    [SerializeField] List<TG_ScriptableStoryArcData> _storyArcDataSOGood;
    public TG_EndingCutsceneScriptableObject[] EndingCutsceneScriptableObjects => _endingCutsceneScriptableObjects;

    public float RepeatInputTime => _repeatInputTime;

    public void UnlockAllUnlockableData()
    {
        // Forwards the call to each cutscene asset in array order.
        for (int i = 0; i < _endingCutsceneScriptableObjects.Length; i++)
        {
            _endingCutsceneScriptableObjects[i].UnlockAllUnlockableData();
        }
    }

    public void PlayEndingBGM()
    {
        AudioClip audioClip= null;
        
        if(_storyArcDataSOGood != null)
        {
            // An empty list leaves this true, so the good clip is chosen.
            bool allGood = true;
            foreach(var data in _storyArcDataSOGood)
            {
                // An arc missing from the profile keeps this BAD default and blocks the good clip.
                var arcEndingStatus = ArcEndingStatus.BAD;
                TG_StoryArcData arcData;
                TG_Static.profileData.StoryArcList.TryGetValue(data.arcKey, out arcData);
                if (arcData != null)
                {
                    arcEndingStatus = arcData.EndingStatus;
                }
                if (arcEndingStatus != ArcEndingStatus.GOOD)
                {
                    allGood = false;
                }
            }

            if (allGood)
            {
                audioClip = _bgmAudioClipGood;
            }
        }
        // Also falls back when the good clip field is unassigned.
        if (audioClip == null)
        {
            audioClip = _bgmAudioClip;
        }
        TG_GenericSingelton<TG_AudioManager>.Instance.PlayMenuBgm(new List<AudioClip>() { audioClip }, 0.3f);
        // Turned off after PlayMenuBgm starts the source, so the ending track stops instead of
        // repeating.
        TG_GenericSingelton<TG_AudioManager>.Instance.currentBGMAudioSource.loop = false;
    }
}
