/*
 * Holds the game's global state in static fields that outlive scene loads: scene names, start-up
 * flags, settings, profile and save data, and registries of data assets. SetGameContentData points
 * the scene names at a content asset and adds its characters, gallery items and story arcs to the
 * registries. ResetNewGame then takes the first day of that content. Affection lives in
 * profileData per character, per in-game day and per source; GetCharacterAffection and
 * CTTLevelControl both cut it at a day and a bound key. CheckSpecificRules and MatchRecipe test a
 * made drink, and the date helpers build localized text that falls back to English.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The game's static state: scenes, start-up flags, settings and profile, the registries filled from the data
/// libraries, days, unlocks and affection, drink rules and localized dates.
/// </summary>
public static class TG_Static
{
    #region Enums
    /// <summary>
    /// none marks an empty slot and, in rules, a check to skip. The member order is what
    /// MatchRecipe sorts by after the base.
    /// </summary>
    public enum Ingredients
    {
        none,
        coffee,
        tea,
        greentea,
        hojicha,
        milk,
        chocolate,
        cream,
        icecream,
        lychee,
        mango,
        yuzu,
        hibiscus,
        butterflypea,
        cinnamon,
        honey
    }

    public enum Platform
    {
        DEKSTOP,
        STEAM,
        SWITCH,
        PS4,
        XBOXONE,
        ANDROID,
        IOS
    }

    public enum PCPlatform
    {
        STEAM,
        GOG,
        EPIC
    }

    public enum DLCName
    {
        NO_DLC,
        INTRO_STORY_1616040
    }

    public enum BranchRulesets
    {
        no_rule,
        affection,
        drink,
        storyarc,
        unlock_drink
    }

    /// <summary>
    /// What a TG_SpecificBranchingRule checks of a drink.
    /// </summary>
    public enum DrinkRulesets
    {
        any_drink,
        predefined_drink,
        ingredients,
        drink_stats,
        latte_art,
        stencil_art,
        hot_drink,
        cold_drink
    }

    /// <summary>
    /// CompareValue treats equal, and any value not listed in its switch, as ==.
    /// </summary>
    public enum Comparator
    {
        equal,
        not_equal,
        less,
        less_equal,
        greater,
        greater_equal
    }
    #endregion

    #region Scenes
    public const string SCENE_INITSCENE = "InitScene";
    public const string SCENE_SPLASHSCENE = "SplashScene";
    public const string SCENE_INGAMEDEMOSCENE = "InGameDemoScene";
    public const string SCENE_ENDLESS_MODE_SCENE = "EndlessModeScene";

    private const string DEFAULT_SCENE_MAIN_MENU = "MainMenuScene";
    private const string DEFAULT_SCENE_OPENING_SCENE = "OpeningCutScene";
    private const string DEFAULT_SCENE_DAILYCUTSCENE_SCENE = "DailyCutScene";
    private const string DEFAULT_SCENE_INGAME = "InGameScene";
    private const string DEFAULT_SCENE_ENDING_SCENE = "EndingScene";

    // The scenes of the current game content
    public static string SCENE_MAIN_MENU = DEFAULT_SCENE_MAIN_MENU;
    public static string SCENE_OPENING_SCENE = DEFAULT_SCENE_OPENING_SCENE;
    public static string SCENE_DAILYCUTSCENE_SCENE = DEFAULT_SCENE_DAILYCUTSCENE_SCENE;
    public static string SCENE_INGAME = DEFAULT_SCENE_INGAME;
    public static string SCENE_ENDING_SCENE = DEFAULT_SCENE_ENDING_SCENE;

    /// <summary>
    /// CheckInitialized sets this to InitScene when it sends the player there.
    /// </summary>
    public static string currentScene = SCENE_INITSCENE;
    /// <summary>
    /// The scene CheckInitialized left for InitScene, so that it can be opened again afterwards.
    /// </summary>
    public static string lastScene;

    /// <summary>
    /// Back to the scenes of the main game content (or the built-in ones when there is none).
    /// </summary>
    public static void ResetDefaultScene()
    {
        SetScenes(mainGameContentData);
    }

    /// <summary>
    /// A null or destroyed content asset is false under Unity's object test, so each name falls
    /// back to its built-in default.
    /// </summary>
    private static void SetScenes(TG_GameContentDataScriptableObject content)
    {
        SCENE_MAIN_MENU = content ? content.SCENE_MAIN_MENU : DEFAULT_SCENE_MAIN_MENU;
        SCENE_OPENING_SCENE = content ? content.SCENE_OPENING_SCENE : DEFAULT_SCENE_OPENING_SCENE;
        SCENE_DAILYCUTSCENE_SCENE = content ? content.SCENE_DAILYCUTSCENE_SCENE : DEFAULT_SCENE_DAILYCUTSCENE_SCENE;
        SCENE_INGAME = content ? content.SCENE_INGAME : DEFAULT_SCENE_INGAME;
        SCENE_ENDING_SCENE = content ? content.SCENE_ENDING : DEFAULT_SCENE_ENDING_SCENE;
    }
    #endregion

    #region Start-up and settings
    /// <summary>
    /// CheckFirstInitialized sets the first flag; CheckFirstInitialized and CheckInitialized read
    /// the second.
    /// </summary>
    public static bool haveBeenFirstInitialized;
    public static bool haveBeenInitialized;
    public static bool isFirstPlay;
    public static bool fromSplashScreen;
    public static bool activeSaveLoadFeature;
    public static bool drmFreeLoad;
    public static bool loadDialogueLocalizationFromFile;
    // a character's animation is kept as its last active one, except while a phone reaction plays
    public static bool saveLastAnimation = true;
    // -1: a new day; int.MaxValue: continue the quick save; else the day loaded from the calendar
    public static int isLoadGame = -1;
    // 1: the in-game scene opens after the credits
    public static int showEnding = -1;
    public static string PLAYERDEFAULT_NAME = "Barista";
    // 0: the base product; no DLC version is owned here
    public static int PRODUCT_DLC_VER = 0;

    public static Platform currentPlatform = Platform.DEKSTOP;
    public static TG_Localizer localizer;
    public static List<string> languageList = new List<string>();
    public static Dictionary<string, Sprite> flagImageList = new Dictionary<string, Sprite>();
    public static List<Resolution> resolutionList = new List<Resolution>();

    public static TG_SettingData userSettingsData = new TG_SettingData();
    public static TG_ProfileData profileData = new TG_ProfileData();
    public static TG_SaveStateData stateData;

    /// <summary>
    /// The start without a boot scene (the PC build starts in InitScene) counts as the first initialization;
    /// true while the game still has to be initialized.
    /// </summary>
    public static bool CheckFirstInitialized()
    {
        // The flag is set even when initialization is already done; only the return value says
        // whether it is still needed.
        haveBeenFirstInitialized = true;
        return !haveBeenInitialized;
    }

    /// <summary>
    /// A scene opened before the game was initialized goes through InitScene first and is opened again after it.
    /// </summary>
    public static bool CheckInitialized()
    {
        if (haveBeenInitialized)
        {
            return true;
        }

        // The current scene is saved and currentScene is updated before the load, so the state
        // already names the scene that comes next. Returning false tells the caller to stop its
        // own set-up.
        lastScene = SceneManager.GetActiveScene().name;
        currentScene = SCENE_INITSCENE;
        SceneManager.LoadScene(SCENE_INITSCENE);
        return false;
    }

    public static void SetSettingsData(TG_SettingData data)
    {
        userSettingsData = data;
    }

    public static void SetProfileData(TG_ProfileData data)
    {
        profileData = data;
    }

    public static void SaveDataInit()
    {
        stateData = new TG_SaveStateData();
    }

    /// <summary>
    /// A new game of the current content: from its first day, nothing loaded.
    /// </summary>
    public static void ResetNewGame()
    {
        // With stateData null there is no save state to continue. The per-run character state
        // (phone reaction, spine, last-animation flag) goes back to its start values.
        stateData = null;
        isLoadGame = -1;
        showEnding = -1;
        smartPhoneReactionData = null;
        characterSpineSP = null;
        saveLastAnimation = true;
        // The first element of the array is taken, not the lowest day key. Without a current
        // content set by SetGameContentData, CurrentDay is left as it was.
        if (currentContentData && currentContentData.scriptableDailyDatas.Length > 0)
        {
            SetScriptableDailyData(currentContentData.scriptableDailyDatas[0]);
        }
    }

    public static void AddLanguage(string languageKey, Sprite flag)
    {
        // Each key is listed once, in the order first added; a repeated key only replaces its
        // flag.
        if (!languageList.Contains(languageKey))
        {
            languageList.Add(languageKey);
        }
        flagImageList[languageKey] = flag;
    }

    public static void ClearLangugeList()
    {
        languageList.Clear();
        flagImageList.Clear();
    }
    #endregion

    #region Registries
    public static Dictionary<string, TG_ScriptablePredefinedDrink> allPredefinedDrinkList = new Dictionary<string, TG_ScriptablePredefinedDrink>();
    public static List<TG_ScriptablePredefinedDrink> predefinedDrinkFirstTimeUnlock = new List<TG_ScriptablePredefinedDrink>();
    public static Dictionary<Ingredients, TG_ScriptableIngredient> ingredientList = new Dictionary<Ingredients, TG_ScriptableIngredient>();
    public static List<TG_ScriptableMusicSongApp> allMusicSongDataList = new List<TG_ScriptableMusicSongApp>();
    public static Dictionary<string, TG_ScriptableMusicSongApp> allMusicSongDataListFull = new Dictionary<string, TG_ScriptableMusicSongApp>();
    public static Dictionary<string, TG_SocialMediaStoriesDataSO> allStoriesDatas = new Dictionary<string, TG_SocialMediaStoriesDataSO>();
    /// <summary>
    /// Keeps the story keys in the order first added, beside the dictionary, which has no order of
    /// its own.
    /// </summary>
    public static List<string> allStoriesKeyList = new List<string>();
    public static Dictionary<string, TG_InventoryItem> inventoryItemDictionary = new Dictionary<string, TG_InventoryItem>();
    public static Dictionary<string, TG_ScriptableGalleryData> allGalleryList = new Dictionary<string, TG_ScriptableGalleryData>();
    public static Dictionary<string, TG_ScriptableGalleryData> allExGalleryList = new Dictionary<string, TG_ScriptableGalleryData>();
    /// <summary>
    /// The gallery items marked immediatelyUnlocked, filled by AddGalleryData from both the normal
    /// and the DLC galleries.
    /// </summary>
    public static List<TG_ScriptableGalleryData> galleyDataFirstTimeUnlock = new List<TG_ScriptableGalleryData>();
    public static Dictionary<string, TG_ScriptableCharacterData> allSosmedCharacterDataList = new Dictionary<string, TG_ScriptableCharacterData>();
    /// <summary>
    /// The characters whose unlock flag is set, filled by AddCharacterData.
    /// </summary>
    public static List<TG_ScriptableCharacterData> characterDataFirstTimeUnlock = new List<TG_ScriptableCharacterData>();
    public static Dictionary<string, TG_ScriptableStoryArcData> allStoryArcData = new Dictionary<string, TG_ScriptableStoryArcData>();
    /// <summary>
    /// Keeps the arc keys in the order added, beside allStoryArcData.
    /// </summary>
    public static List<string> allStoryArcKeyList = new List<string>();
    public static Dictionary<string, TG_CharacterNameLocalizationData> characterNameLocaliztionDictionary = new Dictionary<string, TG_CharacterNameLocalizationData>();
    public static string[] socialMediaLockedStatusLocalization = new string[0];
    /// <summary>
    /// Index 0 is empty so that DateTime.Month (1 to 12) indexes it directly: month 3 gives
    /// "march".
    /// </summary>
    public static readonly string[] monthList = { "", "january", "february", "march", "april", "may", "june", "july", "august", "september", "october", "november", "december" };
    /// <summary>
    /// DisableAllUpdater deactivates these and then empties the list.
    /// </summary>
    public static List<TG_Updater> baseUpdaterList = new List<TG_Updater>();
    public static Fungus.CharacterSpine characterSpineSP;
    public static TG_CharacterSmartPhoneReaction smartPhoneReactionData;

    /// <summary>
    /// The stat words of the current language ("not", "less", "extra"), from endlessModeDialog/*ValueDrink.
    /// </summary>
    public static Dictionary<string, string> statsLocalization
    {
        // Without a localizer each read returns a new, empty dictionary.
        get { return localizer != null ? localizer.GetStatsDrinkLocalization() : new Dictionary<string, string>(); }
    }

    public static void AddMusicSongSOToStatic(TG_ScriptableMusicSongApp[] songs)
    {
        for (int i = 0; i < songs.Length; i++)
        {
            // Missing or destroyed assets are skipped, and Contains keeps each song once.
            if (songs[i] && !allMusicSongDataList.Contains(songs[i]))
            {
                allMusicSongDataList.Add(songs[i]);
            }
        }
    }

    public static void AddStoriesDataSo(TG_SocialMediaStoriesDataSO stories)
    {
        // A key joins the list only the first time it is seen. A later asset with the same key
        // replaces the stored one but keeps its place in the list.
        if (!allStoriesDatas.ContainsKey(stories.StoriesKey))
        {
            allStoriesKeyList.Add(stories.StoriesKey);
        }
        allStoriesDatas[stories.StoriesKey] = stories;
    }

    public static void DisableAllUpdater()
    {
        for (int i = 0; i < baseUpdaterList.Count; i++)
        {
            // The cast is null for anything that is not a live Unity object, so only live updaters
            // are deactivated. The list is emptied either way.
            if (baseUpdaterList[i] as UnityEngine.Object)
            {
                baseUpdaterList[i].DeactivateUpdater();
            }
        }
        baseUpdaterList.Clear();
    }

    public static TG_ScriptableIngredient GetIngredientScriptableObject(Ingredients ingredient)
    {
        ingredientList.TryGetValue(ingredient, out TG_ScriptableIngredient result);
        return result;
    }

    public static TG_ScriptablePredefinedDrink GetPredefinedDrinkScriptableObject(string drinkID)
    {
        allPredefinedDrinkList.TryGetValue(drinkID, out TG_ScriptablePredefinedDrink result);
        return result;
    }

    /// <summary>
    /// The predefined drink these ingredients make at this temperature, or null.
    /// </summary>
    public static TG_ScriptablePredefinedDrink GetPredefinedDrinkScriptableObject(IList<Ingredients> ingredients, bool isHot)
    {
        // The first match in the dictionary's enumeration wins. The recipe is compared with the
        // base first and the rest in any order.
        foreach (TG_ScriptablePredefinedDrink drink in allPredefinedDrinkList.Values)
        {
            if ((isHot ? drink.enable_hot : drink.enable_cold) && MatchRecipe(drink.GetIngredientList(), ingredients, false))
            {
                return drink;
            }
        }
        return null;
    }

    public static TG_ScriptablePredefinedDrink GetPredefinedDrinkScriptableObject(IList<TG_ScriptableIngredient> ingredients, bool isHot)
    {
        List<Ingredients> types = new List<Ingredients>();
        for (int i = 0; i < ingredients.Count; i++)
        {
            types.Add(ingredients[i].ingredientType);
        }
        return GetPredefinedDrinkScriptableObject(types, isHot);
    }

    public static TG_InventoryItem GetInventoryItemSO(string itemKey)
    {
        // Null or empty keys return null before the lookup, because Dictionary throws on a null
        // key.
        if (string.IsNullOrEmpty(itemKey))
        {
            return null;
        }
        inventoryItemDictionary.TryGetValue(itemKey, out TG_InventoryItem result);
        return result;
    }

    public static TG_ScriptableCharacterData GetCharacterDataScriptableObject(string characterKey)
    {
        if (string.IsNullOrEmpty(characterKey))
        {
            return null;
        }
        allSosmedCharacterDataList.TryGetValue(characterKey, out TG_ScriptableCharacterData result);
        return result;
    }

    public static TG_ScriptableCharacterData GetCharacterDataSocialMediaScriptableObject(string characterKey)
    {
        TG_ScriptableCharacterData result = GetCharacterDataScriptableObject(characterKey);
        // Null when the character is unknown or its hasSocialMedia flag is off.
        return result && result.hasSocialMedia ? result : null;
    }

    public static TG_ScriptableStoryArcData GetStoryArcDataSO(string storyArcKey)
    {
        if (string.IsNullOrEmpty(storyArcKey))
        {
            return null;
        }
        allStoryArcData.TryGetValue(storyArcKey, out TG_ScriptableStoryArcData result);
        return result;
    }
    #endregion

    #region Game content and days
    public static Dictionary<string, TG_GameContentDataScriptableObject> gameContentDatas = new Dictionary<string, TG_GameContentDataScriptableObject>();
    public static TG_GameContentDataScriptableObject mainGameContentData;
    public static TG_GameContentDataScriptableObject currentContentData;
    public static TG_ScriptableDailyData CurrentDay { get; private set; }
    private static DLCName enabledDLC = DLCName.NO_DLC;

    /// <summary>
    /// The DLC whose content (characters, extra gallery) the game contents add; NO_DLC for none.
    /// </summary>
    public static void EnableDLCGameContent(DLCName dlc)
    {
        enabledDLC = dlc;
    }

    /// <summary>
    /// Makes the content current: its scenes, and its characters, gallery and story arcs in the registries.
    /// </summary>
    public static void SetGameContentData(TG_GameContentDataScriptableObject content)
    {
        // A null or destroyed asset changes nothing: the current content, the scene names and the
        // registries all stay as they were.
        if (!content)
        {
            return;
        }

        currentContentData = content;
        SetScenes(content);

        // Without clearPreviousContentData, the new entries join those of earlier contents. The
        // Add helpers skip keys already present, so an earlier content's entry wins on a repeated
        // key.
        if (content.clearPreviousContentData)
        {
            allSosmedCharacterDataList.Clear();
            characterDataFirstTimeUnlock.Clear();
            allGalleryList.Clear();
            allExGalleryList.Clear();
            galleyDataFirstTimeUnlock.Clear();
            allStoryArcData.Clear();
            allStoryArcKeyList.Clear();
        }

        // DLC characters and galleries are added only after EnableDLCGameContent set a DLC; DLC
        // galleries go to allExGalleryList, not allGalleryList.
        bool dlcEnabled = enabledDLC != DLCName.NO_DLC;
        AddCharacterData(content.additionalCharacterData);
        AddGalleryData(allGalleryList, content.additionalGalleryData);
        if (dlcEnabled)
        {
            AddCharacterData(content.dlcCharacterData);
            AddGalleryData(allExGalleryList, content.dlcGalleryData);
        }

        if (content.storyArcLibrarySO)
        {
            foreach (TG_ScriptableStoryArcData arc in content.storyArcLibrarySO.DataList)
            {
                // The first arc with a key wins, and later arcs with the same key are skipped.
                if (arc && !allStoryArcData.ContainsKey(arc.arcKey))
                {
                    allStoryArcData.Add(arc.arcKey, arc);
                    allStoryArcKeyList.Add(arc.arcKey);
                }
            }
        }
    }

    private static void AddCharacterData(TG_CharacterDataLibrarySO library)
    {
        if (!library)
        {
            return;
        }
        foreach (TG_ScriptableCharacterData character in library.DataList)
        {
            // A character is keyed by characterNameKey and added only once. The first-time list
            // gets only newly added characters whose unlock flag is set.
            if (character && !allSosmedCharacterDataList.ContainsKey(character.characterNameKey))
            {
                allSosmedCharacterDataList.Add(character.characterNameKey, character);
                if (character.unlock)
                {
                    characterDataFirstTimeUnlock.Add(character);
                }
            }
        }
    }

    private static void AddGalleryData(Dictionary<string, TG_ScriptableGalleryData> galleryList, TG_GalleryLibrarySO library)
    {
        // No library, or no list in it, adds nothing.
        if (!library || library.galleryDataList == null)
        {
            return;
        }
        foreach (TG_ScriptableGalleryData gallery in library.galleryDataList)
        {
            if (gallery && !galleryList.ContainsKey(gallery.galleryItemKey))
            {
                galleryList.Add(gallery.galleryItemKey, gallery);
                if (gallery.immediatelyUnlocked)
                {
                    galleyDataFirstTimeUnlock.Add(gallery);
                }
            }
        }
    }

    public static void SetScriptableDailyData(TG_ScriptableDailyData dailyData)
    {
        CurrentDay = dailyData;
    }

    public static void SetScriptableDailyData(int ingameDayKey)
    {
        // CurrentDay becomes null when the current content has no day with this key.
        CurrentDay = GetScriptableDailyData(ingameDayKey);
    }

    /// <summary>
    /// The day of the current content with this in-game day key, or null.
    /// </summary>
    public static TG_ScriptableDailyData GetScriptableDailyData(int ingameDayKey)
    {
        if (!currentContentData)
        {
            return null;
        }
        // The first day in array order with the key wins; null or destroyed entries are skipped.
        foreach (TG_ScriptableDailyData day in currentContentData.scriptableDailyDatas)
        {
            if (day && day.ingameDayKey == ingameDayKey)
            {
                return day;
            }
        }
        return null;
    }

    public static List<TG_ScriptableCharacterData> GetDailyCharacterData(int ingameDayKey)
    {
        TG_ScriptableDailyData day = GetScriptableDailyData(ingameDayKey);
        // The returned list is the one the day asset holds, not a copy. A missing day or cast
        // gives a new empty list.
        if (day && day.appearingCharacter && day.appearingCharacter.charactersAppearing != null)
        {
            return day.appearingCharacter.charactersAppearing;
        }
        return new List<TG_ScriptableCharacterData>();
    }

    /// <summary>
    /// The number of days of a game content, as MaxDayReached counts them (last in-game day key + 1).
    /// </summary>
    public static int GetMaxDay(string gameContentKey)
    {
        // An unknown content or one with no days gives 0. With keys 0 to 6 the result is 7; with
        // only keys 2 and 5 it is 6, because gaps are not counted.
        int result = 0;
        if (gameContentDatas.TryGetValue(gameContentKey, out TG_GameContentDataScriptableObject content))
        {
            foreach (TG_ScriptableDailyData day in content.scriptableDailyDatas)
            {
                if (day)
                {
                    result = Mathf.Max(result, day.ingameDayKey + 1);
                }
            }
        }
        return result;
    }
    #endregion

    #region Unlocks and affection
    // What the affection of a character the profile does not hold reads as
    private const int AFFECTION_NOT_FOUND = -100;

    public static void UnlockGallery(string galleryKey)
    {
        TG_GallerySaveData data;
        // A new entry starts as not viewed; an existing entry keeps its Viewed flag and is only
        // marked unlocked.
        if (!profileData.UnlockedGalleryDictionary.TryGetValue(galleryKey, out data))
        {
            data = new TG_GallerySaveData();
            data.GalleryKey = galleryKey;
            data.Viewed = false;
            profileData.UnlockedGalleryDictionary.Add(galleryKey, data);
        }
        data.IsUnlocked = true;
    }

    public static void UnlockCharacter(string characterKey, List<int> unlockedDescriptionIndex, bool introducedSelf)
    {
        // A character met for the first time is stored with the list passed in. An existing one is
        // merged into instead.
        int idx = CheckContainsUnlockedCharacterDataIdx(characterKey);
        if (idx < 0)
        {
            profileData.UnlockedCharacterDataList.Add(new TG_CharacterUnlockedData(characterKey, unlockedDescriptionIndex, introducedSelf));
            return;
        }

        TG_CharacterUnlockedData data = profileData.UnlockedCharacterDataList[idx];
        // IntroducedSelf only ever goes from false to true, and Notification is raised just on
        // that change.
        if (introducedSelf && !data.IntroducedSelf)
        {
            data.IntroducedSelf = true;
            data.Notification = true;
        }
        foreach (int descriptionIdx in unlockedDescriptionIndex)
        {
            // Description indices are merged without duplicates, in the order they come.
            if (!data.UnlockedDescriptionIndex.Contains(descriptionIdx))
            {
                data.UnlockedDescriptionIndex.Add(descriptionIdx);
            }
        }
    }

    /// <summary>
    /// The index of the character in the profile's unlocked characters, or -1.
    /// </summary>
    public static int CheckContainsUnlockedCharacterDataIdx(string characterKey)
    {
        List<TG_CharacterUnlockedData> list = profileData.UnlockedCharacterDataList;
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i].Key == characterKey)
            {
                return i;
            }
        }
        return -1;
    }

    /// <summary>
    /// The index of the character in the profile; with unlock, a character not met yet is added (not introduced).
    /// </summary>
    public static int CheckContainsUnlockedCharacterDataAndUnlock(string characterKey, bool unlock)
    {
        int idx = CheckContainsUnlockedCharacterDataIdx(characterKey);
        // An empty key is never added and stays -1. A new entry is appended, so its index is the
        // last one.
        if (idx < 0 && unlock && !string.IsNullOrEmpty(characterKey))
        {
            profileData.UnlockedCharacterDataList.Add(new TG_CharacterUnlockedData(characterKey, new List<int>(), false));
            idx = profileData.UnlockedCharacterDataList.Count - 1;
        }
        return idx;
    }

    public static TG_CharacterUnlockedData CheckAndUnlockCharacterData(string characterKey)
    {
        int idx = CheckContainsUnlockedCharacterDataAndUnlock(characterKey, true);
        return idx < 0 ? null : profileData.UnlockedCharacterDataList[idx];
    }

    // Affection is kept per character, per in-game day, per source id (a brew id, a story key, a command id), in
    // the order the points were earned.
    private static TG_Dictionary_string_TG_AffectionData GetAffectionList(string characterKey, int ingameDayKey)
    {
        // Looking up the points adds the character (not introduced) and the day entry when
        // missing. The result is null only for a null or empty key.
        int idx = CheckContainsUnlockedCharacterDataAndUnlock(characterKey, true);
        if (idx < 0)
        {
            return null;
        }
        TG_Dictionary_int_TG_AffectionDayData days = profileData.UnlockedCharacterDataList[idx].AffectionDayList;
        TG_AffectionDayData day;
        if (!days.TryGetValue(ingameDayKey, out day))
        {
            day = new TG_AffectionDayData();
            days.Add(ingameDayKey, day);
        }
        return day.AffectionList;
    }

    /// <summary>
    /// Sets the points of one source, so that earning them again (a replayed day) does not count twice.
    /// </summary>
    public static void RaiseCharacterAffection(int ingameDayKey, string id, string characterKey, int value)
    {
        // Unlike AddCharacterAffection, this never saves the profile. Raising a source to 5 twice
        // leaves 5, while adding 5 twice gives 10.
        TG_Dictionary_string_TG_AffectionData affectionList = GetAffectionList(characterKey, ingameDayKey);
        if (affectionList == null)
        {
            return;
        }
        TG_AffectionData data;
        if (!affectionList.TryGetValue(id, out data))
        {
            data = new TG_AffectionData();
            affectionList.Add(id, data);
        }
        // A new source is appended to the day's order; an existing one keeps its place, which
        // GetAffectionBoundCount relies on.
        data.value = value;
    }

    public static void AddCharacterAffection(int ingameDayKey, string id, string characterKey, int value, bool save)
    {
        TG_Dictionary_string_TG_AffectionData affectionList = GetAffectionList(characterKey, ingameDayKey);
        if (affectionList == null)
        {
            return;
        }
        TG_AffectionData data;
        if (!affectionList.TryGetValue(id, out data))
        {
            data = new TG_AffectionData();
            affectionList.Add(id, data);
        }
        // The points add to what the source already holds: 3 then 2 gives 5.
        data.value += value;
        if (save)
        {
            TG_SaveLoadManager.SaveProfileData();
        }
    }

    public static void ResetCharacterAffection(int ingameDayKey, string id, string characterKey, bool save)
    {
        // This only looks the character up and never adds one. Removing the source also takes it
        // out of the day's order.
        int idx = CheckContainsUnlockedCharacterDataIdx(characterKey);
        TG_AffectionDayData day;
        if (idx >= 0 && profileData.UnlockedCharacterDataList[idx].AffectionDayList.TryGetValue(ingameDayKey, out day))
        {
            day.AffectionList.Remove(id);
        }
        if (save)
        {
            TG_SaveLoadManager.SaveProfileData();
        }
    }

    /// <summary>
    /// The affection of a character on a day: every point of the days before, and the points of that day earned
    /// up to the bound (the last source that is the bound key or starts with it and "_").
    /// </summary>
    public static int GetCharacterAffection(int ingameDayKey, string characterKey, string boundKey)
    {
        // An unknown character reads as AFFECTION_NOT_FOUND; a known one with no points reads as
        // 0.
        int idx = CheckContainsUnlockedCharacterDataIdx(characterKey);
        if (idx < 0)
        {
            return AFFECTION_NOT_FOUND;
        }
        int result = 0;
        foreach (KeyValuePair<int, TG_AffectionDayData> day in profileData.UnlockedCharacterDataList[idx].AffectionDayList.AsDictionary)
        {
            List<KeyValuePair<string, TG_AffectionData>> points = new List<KeyValuePair<string, TG_AffectionData>>(day.Value.AffectionList.AsDictionary);
            // Say the day is 3, its sources are brew1, story2, brew3 in order, and the bound is
            // story2. Days 1 and 2 count fully, day 3 counts brew1 and story2 (count 2), and days
            // 4 and later count nothing.
            int count = day.Key < ingameDayKey ? points.Count : day.Key == ingameDayKey ? GetAffectionBoundCount(points, boundKey) : 0;
            for (int i = 0; i < count; i++)
            {
                result += points[i].Value.value;
            }
        }
        return result;
    }

    public static int GetCharacterAllAffection(string characterKey)
    {
        // Every day key below int.MaxValue counts in full, so the empty bound only matters for a
        // day keyed int.MaxValue.
        return GetCharacterAffection(int.MaxValue, characterKey, "");
    }

    // How many of a day's points, in the order earned, come up to the bound
    private static int GetAffectionBoundCount(List<KeyValuePair<string, TG_AffectionData>> points, string boundKey)
    {
        // Searching from the end lets the last match set the bound. With sources a, b, a_1, c and
        // bound a, a_1 matches at index 2, so 3 points count. No match gives 0, so none of that
        // day counts.
        for (int i = points.Count - 1; i >= 0; i--)
        {
            if (points[i].Key == boundKey || points[i].Key.StartsWith(boundKey + "_"))
            {
                return i + 1;
            }
        }
        return 0;
    }

    /// <summary>
    /// Brings the affection of every character back to this point of the play: drops the points of later days
    /// and those of this day earned past the bound, so that replaying a day (from its start or from a quick save)
    /// does not count what an earlier run of it earned.
    /// </summary>
    public static void CTTLevelControl(int ingameDayKey, string boundKey)
    {
        // Only characters already in the profile are cut, and the profile is not saved here.
        foreach (TG_CharacterUnlockedData character in profileData.UnlockedCharacterDataList)
        {
            TG_Dictionary_int_TG_AffectionDayData days = character.AffectionDayList;
            // AsDictionary is a copy, so days can be removed from the stored list while this loop
            // runs.
            foreach (KeyValuePair<int, TG_AffectionDayData> day in days.AsDictionary)
            {
                if (day.Key > ingameDayKey)
                {
                    days.Remove(day.Key);
                }
                else if (day.Key == ingameDayKey)
                {
                    List<KeyValuePair<string, TG_AffectionData>> points = new List<KeyValuePair<string, TG_AffectionData>>(day.Value.AffectionList.AsDictionary);
                    // points is a copy taken before removal, so its indices stay valid while keys
                    // are removed. With sources a, b, c and bound a, b and c are removed.
                    for (int i = GetAffectionBoundCount(points, boundKey); i < points.Count; i++)
                    {
                        day.Value.AffectionList.Remove(points[i].Key);
                    }
                }
            }
        }
    }

    public static void ResetBrewData(string brewId, bool save)
    {
        profileData.ResetBrewDataByBrewId(brewId);
        if (save)
        {
            TG_SaveLoadManager.SaveProfileData();
        }
    }

    public static bool CheckUnlockDrink(string drinkID)
    {
        return profileData.CheckDrinkUnlockedContain(drinkID);
    }

    /// <summary>
    /// Unlocks in the profile the predefined drink these ingredients make, when its unlock conditions hold;
    /// true when it was not unlocked before.
    /// </summary>
    public static bool CheckUnlockDrink(IList<Ingredients> ingredients, bool isHot)
    {
        // False when no predefined drink matches, its unlock conditions fail, or AddDrinkUnlocked
        // returns false.
        TG_ScriptablePredefinedDrink drink = GetPredefinedDrinkScriptableObject(ingredients, isHot);
        if (!drink || !drink.CheckUnlockCondition())
        {
            return false;
        }
        return profileData.AddDrinkUnlocked(drink.drinkID);
    }
    #endregion

    #region Drink rules
    /// <summary>
    /// True when the drink meets every rule. Stat tiers are in GetDrinkTierList's order: warm, cool, sweet, bitter;
    /// a tier of -1 and an ingredient of none are not checked. exactSequence compares a recipe in its order (else
    /// the base first and the rest in any order); singleIngredientCheck wants a must-contain ingredient once only.
    /// </summary>
    public static bool CheckSpecificRules(IEnumerable<TG_SpecificBranchingRule> rules, IList<Ingredients> ingredients, IList<int> tierList,
        bool latteArt, bool stencilArt, bool isHotNormal, bool exactSequence = false, bool singleIngredientCheck = false)
    {
        // No rules, or an empty set of rules, always passes.
        if (rules == null)
        {
            return true;
        }
        foreach (TG_SpecificBranchingRule rule in rules)
        {
            // Rules combine with AND. any_drink, and any ruleset without a case, leave the result
            // true.
            bool result = true;
            switch (rule.rule)
            {
                case DrinkRulesets.predefined_drink:
                    TG_ScriptablePredefinedDrink drink = rule.predefinedDrink;
                    result = drink && (isHotNormal ? drink.enable_hot : drink.enable_cold)
                        && MatchRecipe(drink.GetIngredientList(), ingredients, exactSequence);
                    break;
                case DrinkRulesets.ingredients:
                    // For must-contain milk with coffee, milk, milk made, the count is 2: this
                    // passes normally but fails with singleIngredientCheck. The base test reads
                    // slot 0 as given, so a none there fails it.
                    int count = 0;
                    foreach (Ingredients ingredient in ingredients)
                    {
                        count += ingredient == rule.mustContainIngredient ? 1 : 0;
                    }
                    result = (rule.mustContainIngredient == Ingredients.none || (singleIngredientCheck ? count == 1 : count > 0))
                        && (rule.mustContainAsBase == Ingredients.none || (ingredients.Count > 0 && ingredients[0] == rule.mustContainAsBase))
                        && (rule.mustNotContainIngredient == Ingredients.none || !ingredients.Contains(rule.mustNotContainIngredient));
                    break;
                case DrinkRulesets.drink_stats:
                    // Tier values line up by index with tierList. For warm 2 and the other tiers
                    // -1, a tierList of 2, 0, 1, 0 passes. A tierList that is null or too short
                    // fails any tier that is checked.
                    int[] tiers = { rule.warmTier, rule.coolTier, rule.sweetTier, rule.bitterTier };
                    for (int i = 0; i < tiers.Length && result; i++)
                    {
                        result = tiers[i] < 0 || (tierList != null && i < tierList.Count && tierList[i] == tiers[i]);
                    }
                    break;
                case DrinkRulesets.latte_art:
                    result = latteArt;
                    break;
                case DrinkRulesets.stencil_art:
                    result = stencilArt;
                    break;
                case DrinkRulesets.hot_drink:
                    result = isHotNormal;
                    break;
                case DrinkRulesets.cold_drink:
                    result = !isHotNormal;
                    break;
            }
            // The first failing rule ends the check.
            if (!result)
            {
                return false;
            }
        }
        return true;
    }

    // A recipe and the ingredients made match, empty slots (none) left out
    private static bool MatchRecipe(IList<Ingredients> recipe, IList<Ingredients> made, bool exactSequence)
    {
        List<Ingredients> a = new List<Ingredients>(recipe);
        List<Ingredients> b = new List<Ingredients>(made);
        // The lists are copied before none is removed, so the caller's lists are not changed.
        a.RemoveAll(i => i == Ingredients.none);
        b.RemoveAll(i => i == Ingredients.none);
        // Both sides must be non-empty, of equal length and with the same base. Matching two empty
        // recipes is false.
        if (a.Count != b.Count || a.Count == 0 || a[0] != b[0])
        {
            return false;
        }
        if (!exactSequence)
        {
            // Sorting from index 1 keeps the base in place and orders the rest by enum value. For
            // example, recipe coffee, milk, none, honey and made coffee, honey, milk both become
            // coffee, milk, honey and match. With exactSequence, milk against honey at index 1
            // fails.
            a.Sort(1, a.Count - 1, null);
            b.Sort(1, b.Count - 1, null);
        }
        for (int i = 1; i < a.Count; i++)
        {
            if (a[i] != b[i])
            {
                return false;
            }
        }
        return true;
    }

    public static bool CompareValue(int value, int target, Comparator comparator)
    {
        switch (comparator)
        {
            // value is the left side, so less means value < target.
            case Comparator.not_equal: return value != target;
            case Comparator.less: return value < target;
            case Comparator.less_equal: return value <= target;
            case Comparator.greater: return value > target;
            case Comparator.greater_equal: return value >= target;
            default: return value == target;
        }
    }
    #endregion

    #region Dates
    // Terms of the localization, with the English text when a language lacks them
    private const string DATE_TERM = TG_Localizer.GENERAL_UI;

    private static string Localize(string term, string fallback)
    {
        // The lookup key is the GENERAL_UI prefix plus the term. With no localizer, or no text for
        // the key, the English fallback is used.
        string text = localizer?.DirectLocalization(DATE_TERM + term);
        return string.IsNullOrEmpty(text) ? fallback : text;
    }

    public static DateTime CurrentDateTime()
    {
        return DateTime.Now;
    }

    public static string ConvertDateTimeToString(DateTime dateTime)
    {
        // The "o" round-trip format keeps the DateTime's Kind, and ConvertStringToDateTime reads
        // it back with RoundtripKind.
        return dateTime.ToString("o", CultureInfo.InvariantCulture);
    }

    public static DateTime ConvertStringToDateTime(string text)
    {
        // A failed parse leaves result at DateTime.MinValue, and that is what is returned.
        DateTime.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out DateTime result);
        return result;
    }

    /// <summary>
    /// A day's name ("monday") in the current language.
    /// </summary>
    public static string GetDayLocalization(string dayName)
    {
        // The fallback title-cases the name: "monday" becomes "Monday".
        return Localize(dayName, CultureInfo.InvariantCulture.TextInfo.ToTitleCase(dayName));
    }

    /// <summary>
    /// A month's name (monthList: "january") in the current language.
    /// </summary>
    public static string GetMonthLocalization(string monthName)
    {
        return Localize(monthName, CultureInfo.InvariantCulture.TextInfo.ToTitleCase(monthName));
    }

    public static string GetDayNumberFormatLocalization(int day)
    {
        // Day 5 gives "Day 5" with the English format.
        return Localize("dayNumberFormat", "Day [DAY]").Replace("[DAY]", day.ToString());
    }

    public static string GetShortDateFormatLocalization()
    {
        return Localize("shortDateFormat", "[DAY]/[MONTH]/[YEAR]");
    }

    public static string GetLongDateFormatLocalization()
    {
        return Localize("longDateFormat", "[MONTH] [DAY][ORDINAL], [YEAR]");
    }

    /// <summary>
    /// The ordinal suffix of a day of the month (1st, 2nd, 3rd, 4th, 11th ...).
    /// </summary>
    public static string SetOrdinalNumber(int number)
    {
        int lastTwo = number % 100;
        int last = number % 10;
        // 11, 12 and 13 (and 111 to 113) take "th". Otherwise the last digit decides: 1 gives
        // "st", 22 gives "nd", 103 gives "rd", 4 gives "th".
        if (lastTwo < 11 || lastTwo > 13)
        {
            if (last == 1) return Localize("ordinalSt", "st");
            if (last == 2) return Localize("ordinalNd", "nd");
            if (last == 3) return Localize("ordinalRd", "rd");
        }
        return Localize("ordinalTh", "th");
    }

    public static string GetLongDateWithoutDay(DateTime dateTime)
    {
        // With the English format, month 3 and day 2 give "March 2nd, " followed by the year.
        return GetLongDateFormatLocalization()
            .Replace("[YEAR]", dateTime.Year.ToString())
            .Replace("[MONTH]", GetMonthLocalization(monthList[dateTime.Month]))
            .Replace("[DAY]", dateTime.Day.ToString())
            .Replace("[ORDINAL]", SetOrdinalNumber(dateTime.Day));
    }

    public static string GetLongDateWithDay(DateTime dateTime, string separator)
    {
        // DayOfWeek.ToString gives the English name, which is lowered to match the terms: "Monday"
        // becomes "monday".
        return GetDayLocalization(dateTime.DayOfWeek.ToString().ToLower()) + separator + GetLongDateWithoutDay(dateTime);
    }

    public static string GetLongDateWithShortDay(DateTime dateTime, string separator)
    {
        string dayName = dateTime.DayOfWeek.ToString().ToLower();
        string dayText = GetDayLocalization(dayName);
        // The short term is the day name plus "Short". Its fallback is the first three letters of
        // the localized full name, or all of it if shorter: "Monday" gives "Mon".
        return Localize(dayName + "Short", dayText.Substring(0, Mathf.Min(3, dayText.Length))) + separator + GetLongDateWithoutDay(dateTime);
    }
    #endregion
}
