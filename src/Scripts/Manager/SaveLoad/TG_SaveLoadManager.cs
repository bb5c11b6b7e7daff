/*
 * Reads and writes player profiles and user settings under Unity's persistent data path. Profiles
 * are turned into JSON with JsonUtility, encrypted by EncryptString, and stored one file per id in
 * a folder that depends on the platform and, under Steam, on the signed-in user. Settings are
 * plain JSON in the shared root folder. Every disk read and write except profile deletion is
 * skipped when a TG_ExpoBuildManager instance exists or TG_Static.activeSaveLoadFeature is off,
 * but the in-memory TG_Static data is still updated. SetActiveProfile is the hub: loading,
 * creating and the temporary fallback all go through it, and when save is true it writes both the
 * profile and the settings.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

public static class TG_SaveLoadManager {
	/// <summary>
	/// Pass phrase for EncryptString and DecryptString; a profile file written with one pass phrase
	/// can only be read back with the same one.
	/// </summary>
	public const string KEY = "<SAVE_ENCRYPTION_KEY>";
	/// <summary>
	/// Converted to UTF-8 and used as the cipher IV, so its byte length must equal the cipher's
	/// block size, which is 16 bytes for RijndaelManaged's default 128-bit block.
	/// </summary>
	private const string initVector = "CoffeeShopSaveIV";
	/// <summary>
	/// Key length in bits, matching the 32 bytes the cipher methods take from PasswordDeriveBytes.
	/// </summary>
	private const int keysize = 256;
	public const string STATE_DATA_FILENAME = "GameSaveData";
	public const string SETTING_DATA_FILENAME = "SettingsData";
	/// <summary>
	/// Prefix of each profile file; the profile id is appended, so id "2" gives ProfileData2.
	/// </summary>
	public const string PROFILE_DATA_FILENAME = "ProfileData";
	public const string MAINDATA_DATA_FILENAME = "ProfileData";
	public const int MAX_SAVE_DATA = 20;
	public const int MAX_MANUAL_SAVE_DATA = 15;
	public const int MAX_PROFILE_DATA = 3;
	public const int STATE_DATA_IDX = 2147483647;

	/// <summary>
	/// Root save folder; settings live directly in it, and InitSaveDirectory creates only this
	/// level.
	/// </summary>
	public static string FOLDER_PATH {
		get {
			return Application.persistentDataPath + "/SaveData/";
		}
	}

	/// <summary>
	/// Folder for profile files. Under Steam with the API initialized it is a per-user subfolder
	/// named by the SteamID, so each account sees only its own profiles; if Steam is not
	/// initialized yet, profiles go to the shared Steam/ folder instead. Other platforms use the
	/// root folder.
	/// </summary>
	public static string FOLDER_SAVEDATA_PATH {
		get {
			if (TG_GenericSingelton<TG_PlatformManager>.Instance.pcPlatform == TG_Static.PCPlatform.STEAM) {
				if (SteamManager.Initialized) {
					return FOLDER_PATH + "Steam/" + Steamworks.SteamUser.GetSteamID().ToString() + "/";
				} else {
					return FOLDER_PATH + "Steam/";
				}
				
			} else if (TG_GenericSingelton<TG_PlatformManager>.Instance.pcPlatform == TG_Static.PCPlatform.EPIC) {
				return FOLDER_PATH;
			} else {
				return FOLDER_PATH;
			}
		}
	}

	/// <summary>
	/// Platform user id stamped into new profiles; it is empty unless the game runs on Steam with
	/// the API initialized.
	/// </summary>
	public static string PLAYERID {
		get {
			if (TG_GenericSingelton<TG_PlatformManager>.Instance.pcPlatform == TG_Static.PCPlatform.STEAM) {
				if (SteamManager.Initialized) {
					return (Steamworks.SteamUser.GetSteamID().ToString() ?? "");
				} else {
					return "";
				}
			} else if (TG_GenericSingelton<TG_PlatformManager>.Instance.pcPlatform == TG_Static.PCPlatform.EPIC) {
				return "";
			} else {
				return "";
			}
		}
	}

	/// <summary>
	/// Creates only the root folder; the per-user profile subfolder is created on each profile
	/// save.
	/// </summary>
	public static void InitSaveDirectory() {
		// True when no TG_ExpoBuildManager singleton instance exists; the same gate guards the
		// other disk operations.
		bool isNotExpoBuild = !(TG_GenericSingelton<TG_ExpoBuildManager>.Instance != null);
		if (isNotExpoBuild && TG_Static.activeSaveLoadFeature) {
			bool isFolderMissing = !Directory.Exists(FOLDER_PATH);
			if (isFolderMissing) {
				Directory.CreateDirectory(FOLDER_PATH);
			}
		}
	}

	/// <summary>
	/// Makes the profile at index active without writing it back; a missing, empty, undecryptable
	/// or unparsable file falls back to an unsaved temporary profile.
	/// </summary>
	public static void LoadProfile(int index) {
		TG_ProfileData data = TG_SaveLoadManager.LoadProfileData(index);
		if (data != null) {
            // Rebuilds story-arc data on the loaded profile before it becomes active, just as
            // CreateNewProfileData does for new ones.
            data.InitStoryArcData();
            TG_SaveLoadManager.SetActiveProfile(data, false);
        } else {
            CreateDefaultTemporaryProfileData();
        }
    }

    public static void SaveProfileData() {
        // Works on a copy of the active profile and then makes that copy the active one, so the
        // active object is replaced even when disk saving is gated off.
        TG_ProfileData profileData = new TG_ProfileData(TG_Static.profileData);
        bool isNotExpoBuild = !(TG_GenericSingelton<TG_ExpoBuildManager>.Instance != null);
        if (isNotExpoBuild && TG_Static.activeSaveLoadFeature) {
            // Indented JSON is encrypted and Base64 encoded; if encryption fails, EncryptString
            // returns null and that null is what goes to WriteAllText.
            string encryptedJson = TG_SaveLoadManager.EncryptString(JsonUtility.ToJson(profileData, true), TG_SaveLoadManager.KEY);
            string filePath = TG_SaveLoadManager.FOLDER_SAVEDATA_PATH + TG_SaveLoadManager.PROFILE_DATA_FILENAME + profileData.IdProfileData;
            // Needed because FOLDER_SAVEDATA_PATH can be a Steam per-user subfolder that
            // InitSaveDirectory does not create; it does nothing if the folder already exists.
            Directory.CreateDirectory(TG_SaveLoadManager.FOLDER_SAVEDATA_PATH);
            File.WriteAllText(filePath, encryptedJson);
        }
        TG_Static.profileData = profileData;
    }

    /// <summary>
    /// Returns null when saving is gated off, when the file is missing or empty, or when decryption
    /// or parsing fails.
    /// </summary>
    public static TG_ProfileData LoadProfileData(int index) {
        TG_ProfileData profileData = null;
        string fileContent = "";
        bool isNotExpoBuild = !(TG_GenericSingelton<TG_ExpoBuildManager>.Instance != null);
        if (isNotExpoBuild && TG_Static.activeSaveLoadFeature) {
            string filePath = TG_SaveLoadManager.FOLDER_SAVEDATA_PATH + TG_SaveLoadManager.PROFILE_DATA_FILENAME + index.ToString();
            bool fileExists = File.Exists(filePath);
            if (fileExists) {
                fileContent = File.ReadAllText(filePath);
            }
            bool hasContent = !string.IsNullOrEmpty(fileContent);
            if (hasContent) {
                // DecryptString returns null on malformed Base64 or a wrong key; that null then
                // makes the block below fail.
                string json = TG_SaveLoadManager.DecryptString(fileContent, TG_SaveLoadManager.KEY);
                try {
                    profileData = JsonUtility.FromJson<TG_ProfileData>(json);
                    // Tops up the loaded profile with any first-unlock gallery entries it lacks,
                    // marked unlocked and unviewed, so entries added to that list show up in
                    // existing profiles; keys already present keep their saved state.
                    for (int i = 0; i < TG_Static.galleyDataFirstTimeUnlock.Count; i++) {
                        TG_ScriptableGalleryData galleryData = TG_Static.galleyDataFirstTimeUnlock[i];
                        bool isMissing = !profileData.UnlockedGalleryDictionary.ContainsKey(galleryData.galleryItemKey);
                        if (isMissing) {
                            TG_GallerySaveData gallerySaveData = new TG_GallerySaveData();
                            gallerySaveData.GalleryKey = galleryData.galleryItemKey;
                            gallerySaveData.Viewed = false;
                            gallerySaveData.IsUnlocked = true;
                            profileData.UnlockedGalleryDictionary.Add(galleryData.galleryItemKey, gallerySaveData);
                        }
                    }
                } catch {
                    profileData = null;
                }
            }
        }
        return profileData;
    }

    /// <summary>
    /// Deletes by the profile's id, matching the path SaveProfileData writes; no expo or feature
    /// gate is checked here, and a missing file is ignored.
    /// </summary>
    public static void DeleteProfileData(TG_ProfileData data) {
        TG_ProfileData profileData = data;
        string filePath = TG_SaveLoadManager.FOLDER_SAVEDATA_PATH + TG_SaveLoadManager.PROFILE_DATA_FILENAME + profileData.IdProfileData;
        bool fileExists = File.Exists(filePath);
        if (fileExists) {
            File.Delete(filePath);
        }
    }

    public static void CreateDefaultTemporaryProfileData() {
        // With index -1 the id becomes the name "Barista", and with save false this profile exists
        // only in memory until something saves it.
        TG_SaveLoadManager.SetActiveProfile(TG_SaveLoadManager.CreateNewProfileData("Barista", -1, false), false);
    }

    /// <summary>
    /// Builds a fresh profile seeded from TG_Static's first-unlock lists and makes it active; when
    /// save is true it also writes the profile and the settings.
    /// </summary>
    public static TG_ProfileData CreateNewProfileData(string profileName = "", int index = -1, bool save = true) {
        int i = 0;
        TG_ProfileData profileData = new TG_ProfileData();
        profileData.PlayerIdProfileData = TG_SaveLoadManager.PLAYERID;
        TG_ProfileData targetProfile = profileData;
        string profileId;
        // A negative index uses the name as the id. For example, index 2 gives id "2" and the file
        // ProfileData2, while index -1 with the name "Barista" gives ProfileDataBarista.
        if (index < 0) {
            profileId = profileName;
        } else {
            profileId = index.ToString() ?? "";
        }
        targetProfile.IdProfileData = profileId;
        // LastSaveTime comes from DateTime.Now, whereas ProfileCreationTime below comes from
        // TG_Static.CurrentDateTime().
        profileData.LastSaveTime = TG_Static.ConvertDateTimeToString(DateTime.Now);
        profileData.ProfileName = profileName;
        profileData.UnlockedCharacterDataList = new List<TG_CharacterUnlockedData>();
        i = 0;
        while (i < TG_Static.characterDataFirstTimeUnlock.Count) {
            // Each first-unlock character starts unlocked, with an empty int list.
            TG_CharacterUnlockedData characterData = new TG_CharacterUnlockedData(TG_Static.characterDataFirstTimeUnlock[i].characterNameKey, new List<int>(), true);
            profileData.UnlockedCharacterDataList.Add(characterData);
            i++;
        }
        profileData.UnlockedDrinkList = new List<TG_DrinkSaveData>();
        i = 0;
        while (i < TG_Static.predefinedDrinkFirstTimeUnlock.Count) {
            TG_DrinkSaveData drinkSaveData = new TG_DrinkSaveData();
            drinkSaveData.drinkKey = TG_Static.predefinedDrinkFirstTimeUnlock[i].drinkID;
            // Each first-unlock drink is flagged as new.
            drinkSaveData.newDrink = true;
            profileData.UnlockedDrinkList.Add(drinkSaveData);
            i++;
        }
        profileData.UnlockedGalleryDictionary = new TG_Dictionary_string_TG_GallerySaveData();
        i = 0;
        while (i < TG_Static.galleyDataFirstTimeUnlock.Count) {
            TG_ScriptableGalleryData galleryData = TG_Static.galleyDataFirstTimeUnlock[i];
            // The dictionary starts empty, so this check only stops a key listed twice in the
            // first-unlock list from being added again; the first occurrence wins.
            bool isMissing = !profileData.UnlockedGalleryDictionary.ContainsKey(galleryData.galleryItemKey);
            if (isMissing) {
                TG_GallerySaveData gallerySaveData = new TG_GallerySaveData();
                gallerySaveData.GalleryKey = galleryData.galleryItemKey;
                gallerySaveData.Viewed = false;
                gallerySaveData.IsUnlocked = true;
                profileData.UnlockedGalleryDictionary.Add(galleryData.galleryItemKey, gallerySaveData);
            }
            i++;
        }
        profileData.DialoguesList = new List<string>();
        profileData.UnlockedDayList = new TG_Dictionary_int_TG_DayUnlockedSaveData();
        profileData.BuildVersion = global::UnityEngine.Application.version;
        profileData.AchievementSaveDataDictionary = new TG_Dictionary_string_TG_AchievementSaveData();
        profileData.GameStatisticSaveDataDictionary = new TG_Dictionary_string_TG_GameStatisticSaveData();
        profileData.InitStoryArcData();
        profileData.ProfileCreationTime = TG_Static.ConvertDateTimeToString(TG_Static.CurrentDateTime());
        TG_SaveLoadManager.SetActiveProfile(profileData, save);
        return profileData;
    }

    /// <summary>
    /// SetProfileData must run first because SaveProfileData copies TG_Static.profileData;
    /// achievements are then refreshed against the new profile before anything is written.
    /// </summary>
    public static void SetActiveProfile(TG_ProfileData data, bool save = true) {
        TG_Static.SetProfileData(data);
        TG_AchievementManager.UpdateAchievementCurrentProfileData();
        if (save) {
            TG_SaveLoadManager.SaveProfileData();
            TG_SaveLoadManager.SaveSettingData();
        }
    }

    /// <summary>
    /// A missing or unparsable settings file marks this as the first play and installs defaults
    /// without saving them.
    /// </summary>
    public static void LoadSetting() {
        TG_SettingData settingData = TG_SaveLoadManager.LoadSettingData(false);
        bool hasSettingData = settingData != null;
        if (hasSettingData) {
            TG_Static.SetSettingsData(settingData);
        } else {
            TG_Static.isFirstPlay = true;
            TG_Static.SetSettingsData(TG_SaveLoadManager.CreateDefaultSettingData());
        }
    }

    /// <summary>
    /// Settings are read as plain JSON from the root folder, not from the per-user one.
    /// </summary>
    public static TG_SettingData LoadSettingData(bool deleteMainData = false) {
        TG_SettingData settingData = null;
        string fileContent = null;
        bool canLoad = TG_GenericSingelton<TG_ExpoBuildManager>.Instance == null && TG_Static.activeSaveLoadFeature;
        if (canLoad) {
            string filePath = TG_SaveLoadManager.FOLDER_PATH + TG_SaveLoadManager.SETTING_DATA_FILENAME;
            bool fileExists = File.Exists(filePath);
            if (fileExists) {
                fileContent = File.ReadAllText(filePath);
            }
            // Only null content counts as missing, so an empty file still goes to the parser; any
            // parse exception is logged and yields null.
            bool hasContent = fileContent != null;
            if (hasContent) {
                try {
                    settingData = JsonUtility.FromJson<TG_SettingData>(fileContent);
                } catch {
                    settingData = null;
                    Debug.LogError("Load Setting Data Error");
                }
            }
        }
        return settingData;
    }

    /// <summary>
    /// Replaces the active settings with a copy of themselves and then saves; SaveSettingData
    /// copies once more.
    /// </summary>
    public static void CreateAndSaveSettingData() {
        TG_Static.SetSettingsData(TG_SaveLoadManager.CreateSettingData(TG_Static.userSettingsData));
        TG_SaveLoadManager.SaveSettingData();
    }

    public static TG_SettingData CreateSettingData(TG_SettingData settingData) {
        return new TG_SettingData(settingData);
    }

    /// <summary>
    /// Defaults follow the current screen, so a 1920 by 1080 screen gives ResolutionString "1920 X
    /// 1080", and they take the current fullscreen state.
    /// </summary>
    public static TG_SettingData CreateDefaultSettingData() {
        TG_SettingData result = new TG_SettingData {
            BGMVolume = 0.8f,
            SFXVolume = 0.8f,
            AmbienceVolume = 0.8f,
            CurrentLanguage = "English",
            ResolutionString = UnityEngine.Screen.width.ToString() + " X " + UnityEngine.Screen.height.ToString(),
            FullScreen = UnityEngine.Screen.fullScreen,
            AutoDialogue = false,
            SkipAllText = false,
            DialogueSpeed = DialogueSpeed.DEFAULT
        };
        return result;
    }

    /// <summary>
    /// Saves a copy of TG_Static.userSettingsData and then installs that copy as the active
    /// settings, whether or not the disk write is gated off.
    /// </summary>
    public static void SaveSettingData() {
        TG_SettingData settingData = TG_SaveLoadManager.CreateSettingData(TG_Static.userSettingsData);
        bool isNotExpoBuild = !(TG_GenericSingelton<TG_ExpoBuildManager>.Instance != null);
        if (isNotExpoBuild && TG_Static.activeSaveLoadFeature) {
            string json = JsonUtility.ToJson(settingData, true);
            Directory.CreateDirectory(TG_SaveLoadManager.FOLDER_PATH);
            // Written unencrypted, unlike profile files.
            File.WriteAllText(TG_SaveLoadManager.FOLDER_PATH + TG_SaveLoadManager.SETTING_DATA_FILENAME, json);
            Debug.Log("setting data saved");
        }
        TG_Static.userSettingsData = settingData;
    }

    /// <summary>
    /// Returns true when the save's version is older than the stable one, or when either string is
    /// empty. For example, "1.2.0" against "1.3" has minor 2 below 3 and returns true, while "1.3"
    /// against "1.3" returns false. A string that System.Version cannot parse throws.
    /// </summary>
    public static bool CompareVersion(string savedataVersionNumber, string lastStableVersionNumber) {
        bool hasBothVersions = savedataVersionNumber != "" && lastStableVersionNumber != "";
        bool result;
        if (hasBothVersions) {
            Version lastStableVersion = new Version(lastStableVersionNumber);
            Version saveDataVersion = new Version(savedataVersionNumber);
            result = (saveDataVersion < lastStableVersion);
        } else {
            result = true;
        }
        return result;
    }

    /// <summary>
    /// Uses CBC mode with a 32-byte key derived from the pass phrase by PasswordDeriveBytes with no
    /// salt, plus the fixed IV, and returns the ciphertext as Base64. Because key and IV are fixed,
    /// the same text and pass phrase always give the same output. Any exception is logged and
    /// yields null.
    /// </summary>
    public static string EncryptString(string plainText, string passPhrase) {
        string result;
        try {
            byte[] ivBytes = Encoding.UTF8.GetBytes(initVector);
            byte[] plainTextBytes = Encoding.UTF8.GetBytes(plainText);
            byte[] keyBytes = new PasswordDeriveBytes(passPhrase, null).GetBytes(32);
            RijndaelManaged rijndaelManaged = new RijndaelManaged();
            rijndaelManaged.Mode = CipherMode.CBC;
            ICryptoTransform transform = rijndaelManaged.CreateEncryptor(keyBytes, ivBytes);
            MemoryStream memoryStream = new MemoryStream();
            CryptoStream cryptoStream = new CryptoStream(memoryStream, transform, CryptoStreamMode.Write);
            cryptoStream.Write(plainTextBytes, 0, plainTextBytes.Length);
            // Writes the final padded block; without it the last partial block would be missing
            // from memoryStream.
            cryptoStream.FlushFinalBlock();
            byte[] cipherBytes = memoryStream.ToArray();
            memoryStream.Close();
            cryptoStream.Close();
            result = Convert.ToBase64String(cipherBytes);
        } catch (Exception ex) {
            Debug.Log(ex.Message);
            result = null;
        }
        return result;
    }

    public static string DecryptString(string cipherText, string passPhrase) {
        string result;
        try {
            byte[] ivBytes = Encoding.UTF8.GetBytes(initVector);
            // Base64 decoding comes first, so malformed file text throws here and ends in the null
            // return.
            byte[] cipherTextBytes = Convert.FromBase64String(cipherText);
            byte[] keyBytes = new PasswordDeriveBytes(passPhrase, null).GetBytes(32);
            RijndaelManaged rijndaelManaged = new RijndaelManaged();
            rijndaelManaged.Mode = CipherMode.CBC;
            ICryptoTransform transform = rijndaelManaged.CreateDecryptor(keyBytes, ivBytes);
            MemoryStream stream = new MemoryStream(cipherTextBytes);
            CryptoStream cryptoStream = new CryptoStream(stream, transform, CryptoStreamMode.Read);
            // Padding means the plaintext is never longer than the ciphertext, so a buffer of the
            // cipher's length is enough; decryptedByteCount later trims the unused space.
            byte[] plainTextBytes = new byte[cipherTextBytes.Length];
            // Read can return fewer bytes than asked for, so it loops until 0 signals the end; a
            // wrong key usually surfaces here as a padding exception.
            int decryptedByteCount = 0, read; while ((read = cryptoStream.Read(plainTextBytes, decryptedByteCount, plainTextBytes.Length - decryptedByteCount)) > 0) decryptedByteCount += read;
            stream.Close();
            cryptoStream.Close();
            result = Encoding.UTF8.GetString(plainTextBytes, 0, decryptedByteCount);
        } catch (Exception ex) {
            Debug.Log(ex.Message);
            result = null;
        }
        return result;
    }

    /// <summary>
    /// Decides how a quick save can be resumed. The checks run in order: null, then a cleared game,
    /// then a missing flowchart id or block name, which falls back to the day start when CurrentDay
    /// is zero or more and otherwise to the farthest reached day. For example, a set flowchart with
    /// an empty block and CurrentDay 3 gives JUMP_TO_DAY_START, while both set gives VALID.
    /// </summary>
    public static QuickSaveDataStatus ValidateQuickSaveData(TG_SaveStateData data) {
        QuickSaveDataStatus result;
        if (data == null) {
            result = QuickSaveDataStatus.NULL;
        } else {
            if (data.GameCleared) {
                result = QuickSaveDataStatus.GAME_CLEARED;
            } else {
                if (string.IsNullOrEmpty(data.RunningFlowchartLocID)) {
                    if (data.CurrentDay >= 0) {
                        result = QuickSaveDataStatus.JUMP_TO_DAY_START;
                    } else {
                        result = QuickSaveDataStatus.JUMP_TO_FARTHEST_REACHED_DAY;
                    }
                } else {
                    if (string.IsNullOrEmpty(data.RunningBlockName)) {
                        if (data.CurrentDay >= 0) {
                            result = QuickSaveDataStatus.JUMP_TO_DAY_START;
                        } else {
                            result = QuickSaveDataStatus.JUMP_TO_FARTHEST_REACHED_DAY;
                        }
                    } else {
                        result = QuickSaveDataStatus.VALID;
                    }
                }
            }
        }
        return result;
    }
}
