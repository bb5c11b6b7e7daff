/*
 * Stores the active mod list as JSON in the Data folder under persistentDataPath. LoadModSaveData
 * applies a readable save file to the mods manager. When no save can be read, it builds one from
 * the current active mods and writes it.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public static class TG_SaveLoadModManager {
	public const string MODSAVE_DATA_FILENAME = "ModSetting";
	public static string FOLDER_PATH {
		get {
			return Application.persistentDataPath + "/Data/";
		}
	}

    public static void LoadModSaveData()
    {
        var saveData = LoadModSettingData();

        // Null here means the file is missing or could not be parsed.
        if (saveData != null)
        {
            TG_ModsManager.Instance.SetCurrentActiveModDatas(saveData);
        }
        else
        {
            CreateAndSaveModSettingData();
        }
    }

    private static ModSaveData LoadModSettingData()
    {
        ModSaveData saveData = null;
        string loadData = null;
        string dirPath = FOLDER_PATH + MODSAVE_DATA_FILENAME;
        if (File.Exists(dirPath))
        {
            loadData = File.ReadAllText(dirPath);           
        }
        if (loadData != null)
        {
            try
            {
                saveData = JsonUtility.FromJson<ModSaveData>(loadData);
            }

            catch
            {
                // A parse error is logged and treated like a missing file, so LoadModSaveData
                // rebuilds the file.
                saveData = null;
                Debug.LogError("Load Setting Data Error");
            }
        }
        return saveData;
    }

    public static void CreateAndSaveModSettingData()
    {
        var modSaveData = CreateModSettingData(TG_ModsManager.Instance.GetCurrentActiveModDatas());
        // Applying the snapshot drops ids that are no longer in the scanned mod dictionary before
        // the file is written.
        TG_ModsManager.Instance.SetCurrentActiveModDatas(modSaveData);
        SaveModSettingData();
    }

    public static ModSaveData CreateModSettingData(List<ModData> settingData)
    {
        ModSaveData saveData = new ModSaveData(settingData);
        return saveData;
    }

    public static void SaveModSettingData()
    {
        string saveDataString = JsonUtility.ToJson(CreateModSettingData(TG_ModsManager.Instance.GetCurrentActiveModDatas()), true);
        // Creating the folder does nothing if it already exists, and without it the write below
        // would fail on first run.
        Directory.CreateDirectory(FOLDER_PATH);
        // FOLDER_PATH ends with "/", so the file lands at .../Data/ModSetting.
        File.WriteAllText(FOLDER_PATH + MODSAVE_DATA_FILENAME, saveDataString);
        Debug.Log("setting data saved");
    }
}
