/*
 * Builds the active localization table for a day. It reads the day's CSV files and then the
 * default CSV files from the base localization folder, and merges them by key, keeping the first
 * row seen for each key. When the mod manager is active, it overlays same-named files from each
 * active mod, then passes the table and the current language to the localization component.
 * Finally it copies localized character names onto CharacterSpine components. InitLocalization
 * runs the whole sequence and fills _localizationFileList, which the mod step reuses to find each
 * mod's files.
 */
using Fungus;
using System.Collections.Generic;
using UnityEngine;
using System.IO;
using Ideafixxxer.CsvParser;
using System.Linq;
using System.Text;

public class TG_InGameLocalizationManager : MonoBehaviour
{
    [SerializeField] public Localization localization;
    [SerializeField] private GameObject _characterDataPanelGO;
    [SerializeField] private CharacterSpine[] _characterSpineDatas;
    [SerializeField] private string[] defLocalizationFileNames;


    /// <summary>
    /// Holds every file name loaded by InitLocalization, day files first and then defaults.
    /// GetModLocalization treats each name as a relative path inside every mod's Localization
    /// folder.
    /// </summary>
    private List<string> _localizationFileList = new List<string>();
    private CsvParser _parser = new CsvParser();
    
    public void InitLocalization(TG_ScriptableDailyData currentDay)
    {
        // Clearing this first keeps names from an earlier call out of the mod lookup.
        _localizationFileList.Clear();
        _parser = new CsvParser();
        var _baseLocalization = System.Array.Empty<string[]>();//Merge된 csv파일
        var _localizationList = new List<string[][]>(); //merge가 필요한 csv

        for (int i = 0; i < currentDay.localizationFileNames.Length; i++)
        {
            var fileName = currentDay.localizationFileNames[i];
            var filePath = Path.Combine(TG_ModsManager.BaseLocalizationPath, fileName);
            var textFile = ReadFile(filePath);
            var csv = _parser.Parse(textFile);

            // The first day file becomes the base, and its header row is kept. For all later
            // files, MergeLocalization skips row 0. If the day lists no files, the base stays
            // empty.
            if (i == 0)
            {
                _baseLocalization = csv;
            }
            else
            {
                _localizationList.Add(csv);
            }
            _localizationFileList.Add(fileName);
        }

        // Default files are added after the day's extra files, so when keys clash, day rows win
        // because the first occurrence is kept.
        var defCount = defLocalizationFileNames.Length;


        for (int i = 0; i < defCount; i++)
        {
            var fileName = defLocalizationFileNames[i];
            var filePath = Path.Combine(TG_ModsManager.BaseLocalizationPath, fileName);
            var textFile = ReadFile(filePath);
            var csv = _parser.Parse(textFile);
            _localizationList.Add(csv);
            _localizationFileList.Add(fileName);
        }

        var localizaion = MergeLocalization(_baseLocalization, _localizationList);

        localizaion = InitLocalizationMod(localizaion);

        localization.SetActiveLanguage(localizaion, TG_Static.userSettingsData.CurrentLanguage);
        
        SetupCharacterNameLocalization();
    }

    private void SetupCharacterNameLocalization()
    {
        TG_Static.socialMediaLockedStatusLocalization = TG_Static.localizer.GetSocialMediaLockedStatusLocalization().ToArray();


        TG_Static.characterNameLocaliztionDictionary = TG_Static.localizer.GetLocalizationCharacterName();
        // When the panel is assigned, the serialized array is replaced by the panel's
        // CharacterSpine children. By Unity's default, components on inactive objects are left
        // out.
        if(_characterDataPanelGO)
            _characterSpineDatas = _characterDataPanelGO.GetComponentsInChildren<CharacterSpine>();


        for (var i =0; i < _characterSpineDatas.Length; i++)
        {
            // Ids are lowercased before lookup, so a match needs a lowercase dictionary key.
            // Spines with no entry keep their current names.
            string characterName_id = _characterSpineDatas[i].DialogueNameId.ToLower();
            if (TG_Static.characterNameLocaliztionDictionary.ContainsKey(characterName_id))
            {
                TG_CharacterNameLocalizationData data = TG_Static.characterNameLocaliztionDictionary[characterName_id];
                _characterSpineDatas[i].NameText = data.characterName;
                _characterSpineDatas[i].UnknownName = data.unknownName;
            }
        }
    }

    /// <summary>
    /// Merges CSV tables by the key in cell 0, and the first row seen for a key wins. All base
    /// rows, including the header, go in first; duplicate base keys are logged and dropped.
    /// Additional tables then add only keys not yet present. For example, if a default file repeats
    /// the base key "greet", the base row is kept.
    /// </summary>
    public string[][] MergeLocalization(string[][] baseLocalization, List<string[][]> additionalLocalizations)
    {
        var mergedLocalizationDictionary = new Dictionary<string, List<string>>();

        // 기본 로컬라이제이션 딕셔너리에 추가
        //key first
        for (int i = 0; i < baseLocalization.Length; i++)
        {
            var row = baseLocalization[i];
            var key = row[0];

            if(!mergedLocalizationDictionary.ContainsKey(key))
                mergedLocalizationDictionary.Add(key, row.ToList());
            else
                Debug.Log("Duplicate key: " + key);
        }

        // 추가 로컬라이제이션 딕셔너리를 순회하며 새 Key 추가
        foreach (var additionalLocalization in additionalLocalizations)
        {
            for (int i = 1; i < additionalLocalization.Length; i++)
            {
                var row = additionalLocalization[i];

                //key
                var key = row[0];

                if (!mergedLocalizationDictionary.ContainsKey(key)) // 새로운 Key 만나면 Merge
                {
                    mergedLocalizationDictionary.Add(key, row.ToList());
                }
            }
        }  

        return mergedLocalizationDictionary.Values.Select(list => list.ToArray()).ToArray();
    }


    private string[][] InitLocalizationMod(string[][] baseLocalization)
    {
        // Returns the table unchanged when there is no mod manager or it is inactive.
        if (!TG_ModsManager.Instance || !TG_ModsManager.Instance.active)
            return baseLocalization;

        var modLocalizationList = GetModLocalization(_localizationFileList);
        // Each mod and file-name pair adds one table, even for a missing file, so this count is
        // zero only when there are no active mods or no file names.
        if (modLocalizationList.Count <= 0) return baseLocalization;
        baseLocalization = MergeLocalizationMod(modLocalizationList, baseLocalization);
        return baseLocalization;
    }
    private List<string[][]> GetModLocalization(List<string> localizationFileNameList)
    {
        List<ModData> activeMoDatas = TG_ModsManager.Instance.GetCurrentActiveModDatas();
        List<string[][]> mergingCSV = new List<string[][]>(); 

        for (int i = 0; i < activeMoDatas.Count; i++)
        {
            for (int j = 0; j < localizationFileNameList.Count; j++)
            {
                // A missing file reads as empty text and still adds a parsed, possibly empty,
                // table.
                var textFile = ReadFile(activeMoDatas[i].ModPath + "/Localization/" + localizationFileNameList[j]);
                var csv = _parser.Parse(textFile);
                mergingCSV.Add(csv);
            }
        }

        return mergingCSV;
    }

    /// <summary>
    /// Unlike MergeLocalization, mod values overwrite existing cells. Each mod file's header row
    /// maps its columns from index 3 onward onto positions in the base row keyed "Key", and appends
    /// any new column name to that row. Data rows then write into the mapped positions, only for
    /// keys the base already has.
    /// </summary>
    private string[][] MergeLocalizationMod(List<string[][]> additionalLocalizations, string[][] baseLocalization)
    {
        Dictionary<string, List<string>> mergedLocalizationDictionary = new Dictionary<string, List<string>>();

        for (int i = 0; i < baseLocalization.Length; i++)
        {
            var row = baseLocalization[i];
            var key = row[0];

            if (!mergedLocalizationDictionary.ContainsKey(key))
                mergedLocalizationDictionary.Add(key, row.ToList());
            else
                Debug.Log("Duplicate key: " + key);
        }

        for (int i = 0; i < additionalLocalizations.Count; i++)
        {
            var additionalLocalization = additionalLocalizations[i];
            var newKeyValues = new List<int>();

            for (int j = 0; j < additionalLocalization.Length; j++)
            {
                var row = additionalLocalization[j];
                if (j == 0)
                {
                    for (int index = 3; index < row.Length; index++)
                    {
                        var key = row[index];

                        // Columns are mapped only when the base has a row keyed "Key".
                        if (mergedLocalizationDictionary.ContainsKey("Key"))
                        {
                            if(!mergedLocalizationDictionary["Key"].Contains(key))
                            {
                                mergedLocalizationDictionary["Key"].Add(key);
                                // Example: the base "Key" row has 5 cells, with "en" at index 3. A
                                // mod header with "en" and "fr" maps to [3, 5], and "fr" is
                                // appended at index 5.
                                newKeyValues.Add(mergedLocalizationDictionary["Key"].Count - 1);
                            }
                            else
                            {
                                newKeyValues.Add(mergedLocalizationDictionary["Key"].IndexOf(key));
                            }
                        }
                    }
                }
                else
                {
                    // Data cells also start at index 3, and newKeyListIndex walks the header
                    // mapping in step with them.
                    var mergingIndex = 3;
                    var newKeyListIndex = 0;
                    while(mergingIndex < row.Length)
                    {
                        var rowKey = row[0];
                        var value = row[mergingIndex];

                        var languageColumn = newKeyValues[newKeyListIndex];
                        if (mergedLocalizationDictionary.ContainsKey(rowKey))
                        {
                            if(languageColumn < mergedLocalizationDictionary[rowKey].Count)
                            {
                                mergedLocalizationDictionary[rowKey][languageColumn] = value;
                            }
                            else
                            {
                                // Pads with empty strings so the value lands exactly at
                                // languageColumn. For example, a 4-cell "greet" row gets "" at
                                // index 4, then the "fr" value at index 5.
                                while (mergedLocalizationDictionary[rowKey].Count < languageColumn)
                                    mergedLocalizationDictionary[rowKey].Add("");
                                mergedLocalizationDictionary[rowKey].Add(value);
                            }
                        }

                        mergingIndex++;
                        newKeyListIndex++;
                    }
                }
            }
        }

        return mergedLocalizationDictionary.Values.Select(list => list.ToArray()).ToArray();
    }

    /// <summary>
    /// Returns an empty string for a missing file instead of throwing. Existing files are decoded
    /// as UTF-8.
    /// </summary>
    private string ReadFile(string path)
    {
        string textFile = "";
        if (File.Exists(path))
        {
            textFile = File.ReadAllText(path, Encoding.UTF8);
        }

        return textFile;
    }
}
