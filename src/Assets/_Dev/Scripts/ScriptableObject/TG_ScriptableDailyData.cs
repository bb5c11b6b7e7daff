/*
 * Describes one in-game day. Its previous and next day references chain days into a sequence. It
 * holds the appearing characters, weather, inventory carry-over, the flowchart names and starting
 * block, a voice-over asset label, and the localization files to load. Newspaper content comes
 * from a nested serialized object, and the in-game date comes from a serialized date wrapper. Only
 * two members contain logic; the rest is data.
 */
using System;
using UnityEngine;
using Fungus;
using UnityEngine.AddressableAssets;

/// <summary>
/// This structure is the heart of the our day system, it organized all the characters in that day, the weatherdata atmosphere, the day flowcharts reference, and newspaper data
/// </summary>
[System.Serializable]
[CreateAssetMenu(fileName = "DailyData", menuName = "Scriptable Objects/Day Data/New Daily Data",order = 4)]
public class TG_ScriptableDailyData : ScriptableObject
{
    public int ingameDayKey;
    public bool isLastDay;
    
    #region Daily Cutscene
    [Header("Daily Cutscene")]
    public bool overrideDailyCutsceneText;
    public string overrideTextKey;
    #endregion
    
    #region Ingame
    [Header("In Game")]
    public int day;
    [SerializeField]
    UDateTime inGameDateTime;
    /// <summary>
    /// These links are set by hand per asset; nothing here checks that the two directions agree.
    /// </summary>
    public TG_ScriptableDailyData previousDay;
    public TG_ScriptableDailyData nextDay;

    public TG_ScriptableDailyCharacterData appearingCharacter;
    public TG_WeatherDataScriptableObject weatherData;
    
    public TG_InventoryDailyCarryOverScriptableObject inventoryDailyCarryOverScriptableObject;
    
    public string flowchartName;
    public string[] requiredFlowchartNames;
    public bool showNewspaper;
    public string firstBlocktName;
    
    public AssetLabelReference voReference;

    public string[] localizationFileNames;
    
    /// <summary>
    /// Reads the wrapper's value on every access, so it always reflects the serialized date.
    /// </summary>
    public DateTime InGameDateTime => inGameDateTime.dateTime;
    #endregion

    #region NEWSPAPER
    [Header("NewsPaper")]
    [SerializeField]
    NewspaperContent _newspaperContent;

    /// <summary>
    /// Delegates entirely to the serialized newspaper content object.
    /// </summary>
    public NewspaperContentData GetNewspaperContentData()
    {
        return _newspaperContent.GetNewspaperContentData();
    }
    #endregion
    
    #region NEWSPAPER Apps
    [Header("NewsPaper Apps")]
    public string titleNewsPaperAppsTerms;
    public string contentNewsPaperAppsTerms;
    #endregion

    public int daysPassed;

    /// <summary>
    /// The three flags below default to true for new assets.
    /// </summary>
    public bool isDayLoadable = true;
    public bool spawnCar = true;
    public bool spawnWalkingPeople = true;
    
}
