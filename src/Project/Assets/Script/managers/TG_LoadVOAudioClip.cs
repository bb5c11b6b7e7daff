/*
 * Builds a cache of voice clips keyed by file name without extension. LoadAudio first loads every
 * Addressables clip under the current day's VO label, keyed by clip name. When mods are active, it
 * then loads .ogg and .wav files from each active mod's VO/day folder, which overwrite clips of
 * the same name, so later mods win. GetVOAudioClip returns null for unknown names. Nothing here
 * clears the dictionary, so clips accumulate across calls.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.Networking;
using UnityEngine.ResourceManagement.AsyncOperations;

public class TG_LoadVOAudioClip : MonoBehaviour {
    private Dictionary<string, AudioClip> audioClipDictionary = new Dictionary<string, AudioClip>();
    private readonly List<string> supportExtation = new List<string>() { OGG_TYPE, WAV_TYPE };

    private const string OGG_TYPE = ".ogg";
    private const string WAV_TYPE = ".wav";

    public IEnumerator LoadAudio(string day) {
        // The label comes from TG_Static.CurrentDay, not from the day argument, which is used only
        // for the mod folder path.
        var voReference = TG_Static.CurrentDay.voReference;
        string addressablesAudioDir = voReference.labelString;

        if (!String.IsNullOrWhiteSpace(addressablesAudioDir)) {
            yield return StartCoroutine(LoadAddressablesAudio(addressablesAudioDir));
        }

        // load custom dialogues in game folder
        string path = null;
        if (TG_ModsManager.Instance.active) {
            var modsDatas = TG_ModsManager.Instance.GetCurrentActiveModDatas();
            for (int i = 0; i < modsDatas.Count; i++) {
                path = Path.Combine(modsDatas[i].ModPath, "VO", day);
                // replace is true for mods, so a file whose name is already cached is loaded again
                // and overwrites the cached clip.
                yield return StartCoroutine(LoadAudioFiles(path, true));
            }
        }
    }

    public AudioClip GetVOAudioClip(string fileName) {
        AudioClip audioClip = null;
        audioClipDictionary.TryGetValue(fileName, out audioClip);
        return audioClip;
    }

    private IEnumerator LoadAudioFiles(string path, bool replace = false) {
        if (Directory.Exists(path)) {
            DirectoryInfo directoryInfo = new DirectoryInfo(path);

            // Subfolders are searched too, so same-named files in different subfolders share one
            // key and the last one loaded wins.
            FileInfo[] array = directoryInfo.GetFiles("*", SearchOption.AllDirectories);

            for (int i = 0; i < array.Length; i++) {
                FileInfo item = array[i];
                // Extension matching is case-sensitive, so a file ending in .OGG or .WAV is
                // skipped.
                if (supportExtation.Contains(item.Extension)) {
                    var audioName = Path.GetFileNameWithoutExtension(item.FullName);
                    if (!audioClipDictionary.ContainsKey(audioName)) {
                        yield return StartCoroutine(GetAudioFile(audioName, item));
                    } else if (replace) {
                        yield return StartCoroutine(GetAudioFile(audioName, item));
                    }
                }
                // Yields a frame after every file, matching or not, to spread loading over frames.
                yield return null;
            }
        }
    }

    private AudioType GetAudioType(string extension) {
        // Any extension other than .wav maps to Ogg Vorbis; only the two supported extensions
        // reach this method.
        AudioType audioType = AudioType.OGGVORBIS;
        if (extension == OGG_TYPE) {
            audioType = AudioType.OGGVORBIS;
        } else if (extension == WAV_TYPE) {
            audioType = AudioType.WAV;
        }

        return audioType;
    }

    private IEnumerator GetAudioFile(string audioNameWithoutExtention, FileInfo item) {
        string audioName = item.Name;
        AudioType audioType = GetAudioType(item.Extension);
        UnityWebRequest www = null;

        try {
            // If building the request throws, the file is skipped without logging.
            www = UnityWebRequestMultimedia.GetAudioClip(item.FullName, audioType);
        } catch {
            www = null;
        }
        if (www != null) {
            yield return www.SendWebRequest();
            if (www.isNetworkError) {
                Debug.Log("error SendWenRequest: " + www.error + " " + item.FullName);
            } else {
                try {
                    AudioClip myClip = DownloadHandlerAudioClip.GetContent(www);
                    // The clip is named with its extension, while its dictionary key omits it; for
                    // example, line01.ogg is stored under line01.
                    myClip.name = audioName;
                    AddAudioClipToDictionary(audioNameWithoutExtention, myClip);
                } catch {
                    Debug.Log("error download handler: " + www.error + " " + item.FullName);
                }
            }
        }
    }

    private void AddAudioClipToDictionary(string key, AudioClip audioClip) {
        if (!audioClipDictionary.ContainsKey(key)) {
            audioClipDictionary.Add(key, audioClip);
        } else {
            audioClipDictionary[key] = audioClip;
        }
    }

    private IEnumerator LoadAddressablesAudio(string key) {
        AsyncOperationHandle<IList<AudioClip>> loadHandle = Addressables.LoadAssetsAsync<AudioClip>(key, audio => {
            AddAudioClipToDictionary(audio.name, audio);
        });

        yield return loadHandle;
    }
}
