/*
 * Each record keeps private Unity-serialized fields behind properties. A character's affection is
 * never stored as one number: it is a per-day dictionary of per-source entries, summed over all
 * days and sources whenever it is read. SetValue copies one chapter record into another, giving it
 * its own inventory list but sharing the quick-save object.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

// The parts of a profile that TG_ProfileData keeps: per chapter, per character, per drink, day, story arc, brew, statistic and achievement.

[System.Serializable]
public class TG_SpecificChapterProfileData
{
    [SerializeField] private string gameContentKey;
    [SerializeField] private int maxDayReached;
    [SerializeField] private bool gameCleared;
    [SerializeField] private bool showContinue;
    [SerializeField] private int baristaPoint;
    [SerializeField] private TG_SaveStateData quickSaveData;
    [SerializeField] private List<TG_InventorySaveData> inventoryItemSaveDatas = new List<TG_InventorySaveData>();

    public string GameContentKey { get => gameContentKey; set => gameContentKey = value; }
    public int MaxDayReached { get => maxDayReached; set => maxDayReached = value; }
    public bool GameCleared { get => gameCleared; set => gameCleared = value; }
    public bool ShowContinue { get => showContinue; set => showContinue = value; }
    public int BaristaPoint { get => baristaPoint; set => baristaPoint = value; }
    public TG_SaveStateData QuickSaveData { get => quickSaveData; set => quickSaveData = value; }
    public List<TG_InventorySaveData> InventoryItemSaveDatas { get => inventoryItemSaveDatas; }

    public void SetInventoryItemStack(List<TG_InventorySaveData> inventorySaveDatas)
    {
        // The list is copied, so later changes to the passed list do not reach this record; the
        // item objects in it are shared. Null gives an empty list.
        inventoryItemSaveDatas = new List<TG_InventorySaveData>(inventorySaveDatas ?? new List<TG_InventorySaveData>());
    }

    public TG_StoriesSaveData FindStoriesSaveData(string storiesKey)
    {
        // Null when there is no quick save.
        return QuickSaveData?.FindStoriesSaveData(storiesKey);
    }

    public void SetValue(TG_SpecificChapterProfileData data)
    {
        gameContentKey = data.gameContentKey;
        maxDayReached = data.maxDayReached;
        gameCleared = data.gameCleared;
        showContinue = data.showContinue;
        baristaPoint = data.baristaPoint;
        // Only the reference is copied, so both records hold the same quick-save object; the
        // inventory list on the next line is the only part made new.
        quickSaveData = data.quickSaveData;
        SetInventoryItemStack(data.inventoryItemSaveDatas);
    }
}

[System.Serializable]
public class TG_CharacterUnlockedData
{
    // Affection at which a character's friendship is at its highest.
    public const int MAX_AFFECTION = 100;

    [SerializeField] private string key;
    [SerializeField] private bool introducedSelf;
    [SerializeField] private bool notification;
    [SerializeField] private int photoProfileSocialMediaIndex;
    [SerializeField] private List<int> unlockedDescriptionIndex = new List<int>();
    /// <summary>
    /// Keyed by in-game day; each day maps a source key to its affection entry.
    /// </summary>
    [SerializeField] private TG_Dictionary_int_TG_AffectionDayData affectionDayList = new TG_Dictionary_int_TG_AffectionDayData();

    public TG_CharacterUnlockedData()
    {
    }

    /// <summary>
    /// The passed description list is kept as is, not copied, and notification starts with the same
    /// value as introducedSelf.
    /// </summary>
    public TG_CharacterUnlockedData(string key, List<int> unlockedDescriptionIndex, bool introducedSelf)
    {
        this.key = key;
        this.unlockedDescriptionIndex = unlockedDescriptionIndex;
        this.introducedSelf = introducedSelf;
        notification = introducedSelf;
    }

    public string Key { get => key; }
    public bool IntroducedSelf { get => introducedSelf; set => introducedSelf = value; }
    public bool Notification { get => notification; set => notification = value; }
    public int PhotoProfileSocialMediaIndex { get => photoProfileSocialMediaIndex; set => photoProfileSocialMediaIndex = value; }
    public List<int> UnlockedDescriptionIndex { get => unlockedDescriptionIndex; }
    public int UnlockDescriptionCount { get => unlockedDescriptionIndex.Count; }
    // Affection raised per in-game day, each day by source (a command or a story).
    public TG_Dictionary_int_TG_AffectionDayData AffectionDayList { get => affectionDayList; }

    public int GetAffection()
    {
        // Adds up each day's own sum. For example, day 1 {story: 10, command: 5} and day 2 {story:
        // 20} give 35. With no days the result is 0.
        return affectionDayList.AsDictionary.Values.Sum(day => day.GetAffection());
    }

    // Debug: the character's whole affection becomes the value.
    public void SetAffection(int value)
    {
        // All earlier days are dropped and one "debug" entry on day 0 holds the value, so
        // GetAffection then returns exactly value.
        affectionDayList = new TG_Dictionary_int_TG_AffectionDayData();
        var day = new TG_AffectionDayData();
        day.AffectionList.Add("debug", new TG_AffectionData { value = value });
        affectionDayList.Add(0, day);
    }

    public bool GetIsMaxAffection()
    {
        return GetAffection() >= MAX_AFFECTION;
    }

    public bool GetIsFullmaxAffection()
    {
        // Needs both: affection at or above MAX_AFFECTION and as many unlocked descriptions as the
        // character's data lists.
        return GetIsMaxAffection() && GetAllDescription();
    }

    public bool GetAllDescription()
    {
        var characterData = GetCharacterDataSO();
        // False when no data asset is found for the key. Only the counts are compared, not which
        // indices are in the list.
        return characterData != null && unlockedDescriptionIndex.Count >= characterData.description.Count;
    }

    public TG_ScriptableCharacterData GetCharacterDataSO()
    {
        return TG_Static.GetCharacterDataScriptableObject(key);
    }
}

[System.Serializable]
public class TG_AffectionDayData
{
    [SerializeField] private TG_Dictionary_string_TG_AffectionData affectionList = new TG_Dictionary_string_TG_AffectionData();
    public TG_Dictionary_string_TG_AffectionData AffectionList { get => affectionList; }

    public int GetAffection()
    {
        // The sum over every source of this one day; an empty day gives 0.
        return affectionList.AsDictionary.Values.Sum(affection => affection.value);
    }
}

[System.Serializable]
public class TG_AffectionData
{
    public int value;
}

[System.Serializable]
public class TG_DrinkSaveData
{
    public string drinkKey;
    public bool newDrink;
}

[System.Serializable]
public class TG_DayUnlockedSaveData
{
    [SerializeField] private bool dayFinished;
    [SerializeField] private List<string> characterKeyList = new List<string>();

    public TG_DayUnlockedSaveData()
    {
    }

    public TG_DayUnlockedSaveData(bool dayFinished, List<string> characterKeyList)
    {
        this.dayFinished = dayFinished;
        // The passed list is kept, not copied.
        this.characterKeyList = characterKeyList;
    }

    public bool DayFinished { get => dayFinished; set => dayFinished = value; }
    public List<string> CharacterKeyList { get => characterKeyList; }

    public void AddCharacterKey(string characterKey)
    {
        // Keeps each character key in the day's list once.
        if (!characterKeyList.Contains(characterKey))
        {
            characterKeyList.Add(characterKey);
        }
    }
}

[System.Serializable]
public class TG_StoryArcData
{
    [SerializeField] private string arcKey;
    [SerializeField] private ArcEndingStatus endingStatus;
    public string ArcKey { get => arcKey; set => arcKey = value; }
    public ArcEndingStatus EndingStatus { get => endingStatus; set => endingStatus = value; }
}

[System.Serializable]
public class TG_BrewSaveData
{
    [SerializeField] private string brewID;
    [SerializeField] private List<TG_Static.Ingredients> ingredients = new List<TG_Static.Ingredients>();
    [SerializeField] private bool latteArtMade;
    [SerializeField] private bool stencilArtMade;
    /// <summary>
    /// A new record starts with isHotNormal true.
    /// </summary>
    [SerializeField] private bool isHotNormal = true;
    public string BrewID { get => brewID; set => brewID = value; }
    public List<TG_Static.Ingredients> Ingredients { get => ingredients; set => ingredients = value; }
    public bool LatteArtMade { get => latteArtMade; set => latteArtMade = value; }
    public bool StencilArtMade { get => stencilArtMade; set => stencilArtMade = value; }
    public bool IsHotNormal { get => isHotNormal; set => isHotNormal = value; }
}

[System.Serializable]
public class TG_GameStatisticSaveData
{
    public float value;
}

[System.Serializable]
public class TG_AchievementSaveData
{
    [SerializeField] private bool completed;
    public bool Completed { get => completed; set => completed = value; }
}
