/*
 * Loads language settings and UI text from files on disk into the game's language list and I2
 * Localization. The base loader reads localizationSetting.json from the localization folder and
 * registers each language and its flag with TG_Static, or writes and registers a default set of
 * eleven languages when the file is absent; its UI text CSV replaces everything in the first I2
 * source. The mod loader walks the active mods instead, taking each mod's settings file with flags
 * from that mod's FlagImage folder and merging each mod's CSV on top. Only the base settings load
 * clears the language list, so mod languages are appended to whatever is already registered.
 */
using UnityEngine;
using System.IO;
using I2.Loc;

public class TG_LocalizationExternalFileLoader : MonoBehaviour
{
    /// <summary>
    /// Cache for BaseImagePath, shared with the override; it is computed on first read and then
    /// reused for the life of the component.
    /// </summary>
    protected string baseImagePath;

    protected string uiLocalizationFileName = "uiLocalization.csv";
    protected string localizationSettingFileName = "localizationSetting.json";
    protected string MODNAME_TAG = "[MODSNAME]";


    public virtual string BaseFolderPath { get => TG_ModsManager.BaseLocalizationPath; }
    public virtual string BaseImagePath { get
        {
            if(string.IsNullOrEmpty(baseImagePath))
            {
                baseImagePath = Path.Combine(TG_ModsManager.BaseLocalizationPath, "FlagImage");
            }

            return baseImagePath;
        }            
    }


    public virtual void LoadLocalizationSettings()
    {
        TG_Static.ClearLangugeList();

        // A missing settings file is replaced by defaults, which are also written out so the next
        // load finds the file.
        string filePath = Path.Combine(BaseFolderPath, localizationSettingFileName );
        if (File.Exists(filePath))
        {
            string json = File.ReadAllText(filePath);
            LocalizationParser(json);
        }
        else
        {
            CreateDefaultLocalization();
        }

    }

    public virtual void LoadUILocalization()
    {
        string filePath = Path.Combine(BaseFolderPath, uiLocalizationFileName);
        // Replace mode makes this CSV the whole UI text set, dropping terms loaded earlier.
        LoadUILocalizationCSV(filePath, I2.Loc.eSpreadsheetUpdateMode.Replace);
    }

    //ModLoc
    public void LoadUILocalizationCSV(string path, eSpreadsheetUpdateMode updateType)
    {
        string CSV = "";

        // A missing file is ignored and leaves current localization untouched.
        if (File.Exists(path))
        {
            CSV = File.ReadAllText(path);
            UseLocalizationCSV(CSV, updateType);
        }
    }
    //Mod Util
    protected void UseLocalizationCSV(string CSVfile, eSpreadsheetUpdateMode updateMode)
    {
        // An empty CSV is skipped before any clearing, so an empty file cannot wipe the source
        // even in Replace mode.
        if (!string.IsNullOrEmpty(CSVfile))
        {
            if(updateMode== eSpreadsheetUpdateMode.Replace)
            {
                // Only the first I2 source is used; in Replace mode it is emptied before import so
                // no stale terms remain.
                LocalizationManager.Sources[0].ClearAllData();
            }
            LocalizationManager.Sources[0].Import_CSV(string.Empty, CSVfile, updateMode);
            // Refreshes localized components so already shown text picks up the new terms.
            LocalizationManager.LocalizeAll();
        }
    }
    //Mod
    protected void LocalizationParser(string jsonText, string path="")
    {
        // Malformed JSON makes FromJson throw, and the exception is not caught here.
        var languageList =  JsonUtility.FromJson<LocalizationSettings>(jsonText).LanguageDatas;

        for (int i = 0; i < languageList.Count; i++)
        {
           AddLanguageToOptions(languageList[i], path);
        }
    }
    //Mod Util
    protected virtual void AddLanguageToOptions(LanguageData languageData, string path)
    {
        // An empty path means the base folder's flag images; the mod loader passes each mod's own
        // FlagImage folder. The base path must be set before GetFlagSprite, which joins it with
        // the JSON's imageName.
        if (string.IsNullOrEmpty(path))
        {
            languageData.SetBasePath(BaseImagePath);
        }
        else
        {
            languageData.SetBasePath(path);
        }
        TG_Static.AddLanguage(languageData.LanguageKey, languageData.GetFlagSprite());
    }
    //info
    protected void CreateDefaultLocalization()
    {
        // Each constructor call loads its flag right away, so GetFlagSprite below returns the
        // cached sprite. The same objects go into the settings that are written to disk.
        LocalizationSettings localizationSttings = new LocalizationSettings();

        LanguageData languageData = new LanguageData("English", BaseImagePath, "flag_ENG.png");
        localizationSttings.AddLanguageData(languageData);
        TG_Static.AddLanguage(languageData.LanguageKey, languageData.GetFlagSprite());

        languageData = new LanguageData("Japanese", BaseImagePath, "flag_JPN.png");
        localizationSttings.AddLanguageData(languageData);
        TG_Static.AddLanguage(languageData.LanguageKey, languageData.GetFlagSprite());

        languageData = new LanguageData("Chinese", BaseImagePath, "flag_CHN.png");
        localizationSttings.AddLanguageData(languageData);
        TG_Static.AddLanguage(languageData.LanguageKey, languageData.GetFlagSprite());

        languageData = new LanguageData("TraditionalChinese", BaseImagePath, "flag_TWN.png");
        localizationSttings.AddLanguageData(languageData);
        TG_Static.AddLanguage(languageData.LanguageKey, languageData.GetFlagSprite());

        languageData = new LanguageData("Korean", BaseImagePath, "flag_KOR.png");
        localizationSttings.AddLanguageData(languageData);
        TG_Static.AddLanguage(languageData.LanguageKey, languageData.GetFlagSprite());

        languageData = new LanguageData("Russian", BaseImagePath, "flag_RUS.png");
        localizationSttings.AddLanguageData(languageData);
        TG_Static.AddLanguage(languageData.LanguageKey, languageData.GetFlagSprite());

        languageData = new LanguageData("German", BaseImagePath, "flag_DEU.png");
        localizationSttings.AddLanguageData(languageData);
        TG_Static.AddLanguage(languageData.LanguageKey, languageData.GetFlagSprite());

        languageData = new LanguageData("French", BaseImagePath, "flag_FRA.png");
        localizationSttings.AddLanguageData(languageData);
        TG_Static.AddLanguage(languageData.LanguageKey, languageData.GetFlagSprite());

        languageData = new LanguageData("Spanish", BaseImagePath, "flag_ESP.png");
        localizationSttings.AddLanguageData(languageData);
        TG_Static.AddLanguage(languageData.LanguageKey, languageData.GetFlagSprite());

        languageData = new LanguageData("Turkish", BaseImagePath, "flag_TUR.png");
        localizationSttings.AddLanguageData(languageData);
        TG_Static.AddLanguage(languageData.LanguageKey, languageData.GetFlagSprite());

        languageData = new LanguageData("Brazil", BaseImagePath, "flag_BRA.png");
        localizationSttings.AddLanguageData(languageData);
        TG_Static.AddLanguage(languageData.LanguageKey, languageData.GetFlagSprite());


        // Saves the defaults as localizationSetting.json in BaseFolderPath, the file
        // LoadLocalizationSettings looks for.
        TG_Utility.CreateJSONFile(localizationSttings, BaseFolderPath, localizationSettingFileName);
    }
}



public class TG_LocalizationExternalFileModLoader : TG_LocalizationExternalFileLoader
{
    public override string BaseFolderPath { get => TG_ModsManager.ModPath; }
    public override string BaseImagePath
    {
        get
        {
            if (string.IsNullOrEmpty(baseImagePath))
            {
                baseImagePath = Path.Combine(TG_ModsManager.ModBaseLocalizationPath, "FlagImage");
            }

            return baseImagePath;
        }
    }


    public override void LoadLocalizationSettings()
    {
        // Unlike the base version this does not clear the language list, so each mod's languages
        // are added after those already registered.
        var keyValuePairDatas = TG_ModsManager.Instance.GetCurrentActiveModsDic();
        
        foreach ( var data in keyValuePairDatas)
        {
            //Lang Setting
            string flagImageBasePath = Path.Combine(data.Value.ModPath, "Localization", "FlagImage");
            // Mods without a settings file add no languages; flags are looked up in the mod's own
            // Localization/FlagImage folder rather than BaseImagePath.
            string filePath = Path.Combine(data.Value.ModPath, "Localization", localizationSettingFileName);
            if (File.Exists(filePath))
            {
                string json = File.ReadAllText(filePath);
                LocalizationParser(json, flagImageBasePath);
            }
        }

    }

    public override void LoadUILocalization()
    {
        // Merge mode adds each mod's terms to the existing source without clearing it first, in
        // the order of the active mod list.
        var keyValuePairDatas = TG_ModsManager.Instance.GetCurrentActiveModDatas();
        //ui Setting

        for (int i = 0; i < keyValuePairDatas.Count; i++)
        {
            string filePath = Path.Combine(keyValuePairDatas[i].ModPath, "Localization", uiLocalizationFileName);
            if (File.Exists(filePath))
            {
                LoadUILocalizationCSV(filePath, eSpreadsheetUpdateMode.Merge);
            }
        }
    }
}
