/*
 * Holds one player's saved progress as a serializable object: profile identity and timestamps,
 * unlocked characters, drinks, days, gallery entries, story arcs, songs, brews, statistics and
 * achievements. Callers change it through the add, set and delete methods, and several of those
 * also push progress into the game statistics, which forwards every increment to
 * TG_AchievementManager. Many checks compare the saved collections against the catalogues in
 * TG_Static, such as all drinks, songs, story arcs, gallery items and social-media characters. The
 * copy constructor builds a fresh profile from an existing one, stamping the current time and the
 * running build version.
 */
using System.Collections.Generic;
using UnityEngine;

// This class is used for saving progress
[System.Serializable]
public class TG_ProfileData
{
    /// <summary>
    /// Exposed through PlayerIdProfileData further down, and the copy constructor sets this field
    /// directly.
    /// </summary>
    [SerializeField] private string playerIdProfileData;
    [SerializeField] private string idProfileData;
    [SerializeField] private string profileName;
    [SerializeField] private string profileCreationTime;
    public string IdProfileData { get { return idProfileData; } set { idProfileData = value; } }
    public string ProfileName { get { return profileName; } set { profileName = value; } }
    public string ProfileCreationTime { get { return profileCreationTime; } set { profileCreationTime = value; } }
    
    /// <summary>
    /// Looked up by each entry's Key, in list order, by GetCharacterDataById and the friend checks.
    /// </summary>
    [SerializeField] private List<TG_CharacterUnlockedData> unlockedCharacterDataList = new List<TG_CharacterUnlockedData>();
    public List<TG_CharacterUnlockedData> UnlockedCharacterDataList
    {
        get
        {
            return unlockedCharacterDataList;
        }
        set { unlockedCharacterDataList = value; }
    }

    [SerializeField] private List<TG_DrinkSaveData> unlockedDrinkList = new List<TG_DrinkSaveData>();
    public List<TG_DrinkSaveData> UnlockedDrinkList { get { return unlockedDrinkList; } set { unlockedDrinkList = value; } }

    [SerializeField] private TG_Dictionary_string_TG_GallerySaveData unlockedGalleryDictionary = new TG_Dictionary_string_TG_GallerySaveData();
    public TG_Dictionary_string_TG_GallerySaveData UnlockedGalleryDictionary { get { return unlockedGalleryDictionary; } set { unlockedGalleryDictionary = value; } }

    /// <summary>
    /// Keyed by day number, and each entry records whether the day is finished and which characters
    /// were met on it.
    /// </summary>
    [SerializeField] private TG_Dictionary_int_TG_DayUnlockedSaveData unlockedDayList = new TG_Dictionary_int_TG_DayUnlockedSaveData();
    public TG_Dictionary_int_TG_DayUnlockedSaveData UnlockedDayList { get { return unlockedDayList; } set { unlockedDayList = value; } }
    [SerializeField] private TG_Dictionary_string_TG_StoryArcData storyArcList = new TG_Dictionary_string_TG_StoryArcData();
    public TG_Dictionary_string_TG_StoryArcData StoryArcList { get { return storyArcList; } set { storyArcList = value; } }

    
    [SerializeField] private List<string> dialoguesList = new List<string>();
    public List<string> DialoguesList { get { return dialoguesList; } set { dialoguesList = value; } }
    [SerializeField] private List<string> favoriteSongPlaylist = new List<string>();
    /// <summary>
    /// Has no setter, so the list is only replaced in content through AddFavoriteSongPlaylist, or
    /// as a whole by the copy constructor.
    /// </summary>
    public List<string> FavoriteSongPlaylist { get { return favoriteSongPlaylist; } }
    [SerializeField] private List<string> songUnlockedList = new List<string>();
    /// <summary>
    /// Has no setter and is only grown through AddUnlockSong, which keeps names unique.
    /// </summary>
    public List<string> SongUnlockedList { get { return songUnlockedList; } }
    [SerializeField] private TG_Dictionary_string_TG_SpecificChapterProfileData spesificChapterProfileData = new TG_Dictionary_string_TG_SpecificChapterProfileData();
    public TG_Dictionary_string_TG_SpecificChapterProfileData SpesificChapterProfileData { get { return spesificChapterProfileData; } set { spesificChapterProfileData = value; } }
   
    [SerializeField] private TG_Dictionary_string_TG_BrewData brewData = new TG_Dictionary_string_TG_BrewData();
    public TG_Dictionary_string_TG_BrewData BrewData { get { return brewData; } set { brewData = value; } }
    [SerializeField] private TG_Dictionary_string_bool musicSongPlayedSaveData = new TG_Dictionary_string_bool();
    public TG_Dictionary_string_bool MusicSongPlayedSaveData { get { return musicSongPlayedSaveData; } set { musicSongPlayedSaveData = value; } }
    [SerializeField] private TG_Dictionary_string_TG_GameStatisticSaveData gameStatisticSaveDataDictionary = new TG_Dictionary_string_TG_GameStatisticSaveData();
    public TG_Dictionary_string_TG_GameStatisticSaveData GameStatisticSaveDataDictionary { get { return gameStatisticSaveDataDictionary; } set { gameStatisticSaveDataDictionary = value; } }
    [SerializeField] private TG_Dictionary_string_TG_AchievementSaveData achievementSaveDataDictionary = new TG_Dictionary_string_TG_AchievementSaveData();
    public TG_Dictionary_string_TG_AchievementSaveData AchievementSaveDataDictionary { get { return achievementSaveDataDictionary; } set { achievementSaveDataDictionary = value; } }

    [SerializeField] private string buildVersion;
    [SerializeField] private string lastSaveTime;
    public string BuildVersion { get { return buildVersion; } set { buildVersion = value; } }
    public string PlayerIdProfileData { get { return playerIdProfileData; } set { playerIdProfileData = value; } }
    public string LastSaveTime { get { return lastSaveTime; } set { lastSaveTime = value; } }

    /// <summary>
    /// Replaces the whole playlist with the given names rather than appending to it, so passing an
    /// empty list clears the favourites.
    /// </summary>
    public void AddFavoriteSongPlaylist(List<string> songName)
    {
        favoriteSongPlaylist.Clear();
        favoriteSongPlaylist.AddRange(songName);
    }
    public void AddUnlockSong(string songName)
    {
        // A linear Contains check keeps each song name at most once, so repeat unlocks leave the
        // list unchanged.
        if (!songUnlockedList.Contains(songName))
        {
            songUnlockedList.Add(songName);
        }
    }

    /// <summary>
    /// The field initialisers already give every collection an empty instance, while the string
    /// fields stay null until assigned.
    /// </summary>
    public TG_ProfileData()
    {
    }

    /// <summary>
    /// Builds a new profile from an existing one: lists and dictionaries get new containers, so
    /// adding to or removing from one profile does not change the other, but the entry objects
    /// inside them are the same instances as in the source.
    /// </summary>
    public TG_ProfileData(TG_ProfileData profileData)
    {
        //Set private value
        playerIdProfileData = profileData.playerIdProfileData;
        IdProfileData = profileData.IdProfileData;
        ProfileName = profileData.ProfileName;
        ProfileCreationTime = profileData.ProfileCreationTime;
        // The copy is stamped with the current time and Application.version instead of carrying
        // over the source's save time and build version.
        LastSaveTime = TG_Static.ConvertDateTimeToString(System.DateTime.Now);
        buildVersion = Application.version;

        favoriteSongPlaylist = new List<string>(profileData.FavoriteSongPlaylist);
        songUnlockedList = new List<string>(profileData.SongUnlockedList);

        UnlockedCharacterDataList = new List<TG_CharacterUnlockedData>(profileData.UnlockedCharacterDataList);
        UnlockedDrinkList = new List<TG_DrinkSaveData>(profileData.UnlockedDrinkList);

        // The gallery, chapter and day dictionaries of the source are enumerated without a null
        // check, so they must be non-null here.
        unlockedGalleryDictionary = new TG_Dictionary_string_TG_GallerySaveData();
        foreach (var gallery in profileData.unlockedGalleryDictionary.AsDictionary)
        {
            unlockedGalleryDictionary.Add(gallery.Key, gallery.Value);
        }

        DialoguesList = new List<string>(profileData.DialoguesList);
        
        spesificChapterProfileData = new TG_Dictionary_string_TG_SpecificChapterProfileData();
        foreach (var spc in profileData.spesificChapterProfileData.AsDictionary)
        {
            spesificChapterProfileData.Add(spc.Key, spc.Value);
        }
        UnlockedDayList = new TG_Dictionary_int_TG_DayUnlockedSaveData();
        foreach (var day in profileData.unlockedDayList.AsDictionary)
        {
            unlockedDayList.Add(day.Key, day.Value);
        }
        // For brews, played music, statistics and achievements, a null source dictionary leaves an
        // empty one in the copy.
        BrewData = new TG_Dictionary_string_TG_BrewData();
        if (profileData.brewData != null)
        {
            foreach (var brew in profileData.brewData.AsDictionary)
            {
                brewData.Add(brew.Key, brew.Value);
            }
        }

        musicSongPlayedSaveData = new TG_Dictionary_string_bool();
        if (profileData.musicSongPlayedSaveData != null)
        {
            foreach (var music in profileData.musicSongPlayedSaveData.AsDictionary)
            {
                musicSongPlayedSaveData.Add(music.Key, music.Value);
            }
        }
        gameStatisticSaveDataDictionary = new TG_Dictionary_string_TG_GameStatisticSaveData();
        if (profileData.gameStatisticSaveDataDictionary != null)
        {
            foreach (var statistic in profileData.gameStatisticSaveDataDictionary.AsDictionary)
            {
                gameStatisticSaveDataDictionary.Add(statistic.Key, statistic.Value);
            }
        }
        achievementSaveDataDictionary = new TG_Dictionary_string_TG_AchievementSaveData();
        if (profileData.achievementSaveDataDictionary != null)
        {
            foreach (var achievement in profileData.achievementSaveDataDictionary.AsDictionary)
            {
                achievementSaveDataDictionary.Add(achievement.Key, achievement.Value);
            }
        }
        // Story arcs are first copied key by key, skipping keys already present.
        StoryArcList = new TG_Dictionary_string_TG_StoryArcData();
        if(profileData.StoryArcList !=null)
        {
            try
            {
                foreach (var story in profileData.StoryArcList.AsDictionary)
                {
                    if (!StoryArcList.ContainsKey(story.Key))
                        StoryArcList.Add(story.Key, story.Value);
                }
            }
            catch
            {
                // If copying throws, entries already copied stay, and every arc key in
                // TG_Static.allStoryArcData that is still missing is filled from the source when
                // it has a value there, or else with a new NORMAL-ending arc.
                foreach (var story in TG_Static.allStoryArcData)
                {
                    if (!storyArcList.ContainsKey(story.Key))
                    {
                        TG_StoryArcData data;
                        profileData.StoryArcList.TryGetValue(story.Key, out data);
                        if(data == null)
                        {
                            data = new TG_StoryArcData();
                            data.ArcKey = story.Key;
                            data.EndingStatus = ArcEndingStatus.NORMAL;
                        }
                        storyArcList.Add(story.Key, data);
                    }
                }
            }
        }


    }

    //================Every method that deals with adding and changing things====================
    #region "Methods related to saving unlocked character:"
    public TG_CharacterUnlockedData GetCharacterDataById(string charactherKey)
    {
        // Linear search that returns the first entry whose Key matches, or null when none does;
        // result is never reassigned.
        TG_CharacterUnlockedData result = null;
        for (int i = 0; i < unlockedCharacterDataList.Count; i++)
        {
            TG_CharacterUnlockedData characterData = unlockedCharacterDataList[i];
            if (characterData.Key == charactherKey)
            {
                return characterData;
            }
        }
        return result;
    }
    #endregion

    #region "Methods related to saving brewdata :"
    //used to get brew data by id.
    public TG_BrewSaveData GetBrewDataByBrewId(string brewId)
    {
        // Returns null when no brew is stored under brewId.
        TG_BrewSaveData brewSaveData = null;
        brewData.TryGetValue(brewId, out brewSaveData);
        return brewSaveData;
    }
    #endregion

    #region "Methods related to unlocking drinks"
    /// <summary>
    /// Linear scan by drinkKey that only reports presence; CheckAndGetDrinkUnlocked below does the
    /// same scan but returns the entry.
    /// </summary>
    public bool CheckDrinkUnlockedContain(string drinkKey)
    {
        for (int i = 0; i < UnlockedDrinkList.Count; i++)
        {
            if (UnlockedDrinkList[i].drinkKey == drinkKey)
            {
                return true;
            }
        }
        return false;
    }
    public TG_DrinkSaveData CheckAndGetDrinkUnlocked(string drinkKey)
    {
        for (int i = 0; i < UnlockedDrinkList.Count; i++)
        {
            if (UnlockedDrinkList[i].drinkKey == drinkKey)
            {
                return UnlockedDrinkList[i];
            }
        }

        return null;
    }
    /// <summary>
    /// Returns false without side effects when the drink is already unlocked; otherwise it adds an
    /// entry flagged as new and raises the per-drink unlock statistic by 1.
    /// </summary>
    public bool AddDrinkUnlocked(string drinkKey)
    {
        if (CheckDrinkUnlockedContain(drinkKey))
        {
            return false;
        }
        TG_DrinkSaveData data = new TG_DrinkSaveData();
        data.drinkKey = drinkKey;
        data.newDrink = true;
        UnlockedDrinkList.Add(data);
        AddGameStatisticProgress(TG_GameStatisticData.ConvertToKey(TG_GameStatisticType.UNLOCK_DRINK, drinkKey), 1);
        // Exact equality means the all-drinks statistic fires when the count reaches the catalogue
        // size: with 10 predefined drinks, the 10th unlock adds 1. Deleting one drink and
        // unlocking it again fires it again.
        if (TG_Static.allPredefinedDrinkList.Count == UnlockedDrinkList.Count)
            AddGameStatisticProgress(TG_GameStatisticData.ConvertToKey(TG_GameStatisticType.UNLOCK_ALL_DRINK, ""), 1);
        return true;
    }
    #endregion

    #region "Methods related to day unlocked:"
    /// <summary>
    /// For a known day, DayFinished is overwritten, so calling with isFinish false marks a finished
    /// day as unfinished again.
    /// </summary>
    public void UnlockDay(int day, bool isFinish = false)
    {
        if (unlockedDayList.ContainsKey(day))
        {
            unlockedDayList[day].DayFinished = isFinish;
        }
        else
        {
            TG_DayUnlockedSaveData newDayUnlockSaveData = new TG_DayUnlockedSaveData();
            newDayUnlockSaveData.DayFinished = isFinish;
            unlockedDayList.Add(day, newDayUnlockSaveData);
        }
        // Every call with isFinish true adds 1 to the FINISH_DAY statistic, repeats included; the
        // key is built from the day's text, so day 3 gives "3".
        if (isFinish)
        {
            AddGameStatisticProgress(TG_GameStatisticData.ConvertToKey(TG_GameStatisticType.FINISH_DAY, day + ""), 1);
        }
    }
    /// <summary>
    /// Unknown days get a new, unfinished entry whose met list starts with this character.
    /// </summary>
    public void AddCharacterMet(int day, string characterKey)
    {
        if ((unlockedDayList.ContainsKey(day)))
        {
            unlockedDayList[day].AddCharacterKey(characterKey);
        }
        else
        {
            TG_DayUnlockedSaveData newDayUnlockSaveData = new TG_DayUnlockedSaveData(false, new List<string>() { characterKey });
            unlockedDayList.Add(day, newDayUnlockSaveData);
        }
    }
    /// <summary>
    /// For known days the stored list itself is returned, so changes by the caller go into the
    /// save. For unknown days a fresh empty list is returned and is not stored.
    /// </summary>
    public List<string> GetCharacterMetList(int day)
    {
        if ((unlockedDayList.ContainsKey(day)))
        {
            return unlockedDayList[day].CharacterKeyList;
        }
        return new List<string>();
    }
    #endregion

    //===================Every method used to get the value of things========================
    #region "Methods related to day unlocked:"
    public bool CheckDayFinished(int day)
    {
        if ((unlockedDayList.ContainsKey(day)))
        {
            return unlockedDayList[day].DayFinished;
        }
        return false;
    }
    /// <summary>
    /// A day counts as unlocked once it has any entry, whether it was created by UnlockDay or by
    /// AddCharacterMet.
    /// </summary>
    public bool CheckUnlockedDay(int day)
    {
        return unlockedDayList.ContainsKey(day);
    }
    #endregion
    #region "Methods related to Game Statistic:"
    /// <summary>
    /// The value only grows when the key already exists, because missing keys are not created.
    /// TG_AchievementManager is told of the increment either way.
    /// </summary>
    public void AddGameStatisticProgress(string key, float val)
    {
        if (gameStatisticSaveDataDictionary.ContainsKey(key))
            gameStatisticSaveDataDictionary[key].value += val;
        TG_AchievementManager.AddProgress(key, val);
    }
    /// <summary>
    /// Returns -1 for an unknown key, which tells it apart from a tracked statistic that is still
    /// at 0.
    /// </summary>
    public float GetGameStatisticProgress(string key)
    {
        if (gameStatisticSaveDataDictionary.ContainsKey(key))
        {
            return gameStatisticSaveDataDictionary[key].value;
        }
        return -1;
    }

    #endregion
    #region "Methods Song Played:"
    /// <summary>
    /// Only the first play of a name counts towards PLAY_MUSIC; later plays just set the flag to
    /// true again.
    /// </summary>
    public void AddPlayedMusic(string musicname)
    {
        if (musicSongPlayedSaveData.ContainsKey(musicname))
            musicSongPlayedSaveData[musicname] = true;
        else
        {
            musicSongPlayedSaveData.Add(musicname, true);
            AddGameStatisticProgress(TG_GameStatisticData.ConvertToKey(TG_GameStatisticType.PLAY_MUSIC, ""), 1);
            // Fires PLAY_ALL_MUSIC when the number of distinct songs played equals the size of the
            // song catalogue, for example the 20th new song out of 20.
            if (TG_Static.allMusicSongDataList.Count == musicSongPlayedSaveData.Count)
                AddGameStatisticProgress(TG_GameStatisticData.ConvertToKey(TG_GameStatisticType.PLAY_ALL_MUSIC, ""), 1);
        }
    }
    #endregion
    #region "Method Checking friend data"
    /// <summary>
    /// The count gate counts every unlocked character, including ones not in the social-media
    /// catalogue. The loop then checks only catalogue members, and each must have introduced
    /// itself.
    /// </summary>
    public bool CheckAllFriendUnlocked()
    {
        if (unlockedCharacterDataList.Count >= TG_Static.allSosmedCharacterDataList.Count)
        {
            for (int i = 0; i < unlockedCharacterDataList.Count; i++)
            {
                if (TG_Static.allSosmedCharacterDataList.ContainsKey(unlockedCharacterDataList[i].Key))
                {
                    if (!unlockedCharacterDataList[i].IntroducedSelf)
                    {
                        return false;
                    }
                }
            }
            return true;
        }
        return false;
    }
    /// <summary>
    /// Same gate and loop as CheckAllFriendUnlocked, but each catalogue member must also have full
    /// max affection.
    /// </summary>
    public bool CheckAllFriendUnlockedFullmaxAffection()
    {
        if (unlockedCharacterDataList.Count >= TG_Static.allSosmedCharacterDataList.Count)
        {
            for (int i = 0; i < unlockedCharacterDataList.Count; i++)
            {
                if (TG_Static.allSosmedCharacterDataList.ContainsKey(unlockedCharacterDataList[i].Key))
                {
                    if (!unlockedCharacterDataList[i].IntroducedSelf || !unlockedCharacterDataList[i].GetIsFullmaxAffection())
                    {
                        return false;
                    }
                }
            }
            return true;
        }
        return false;
    }

    /// <summary>
    /// Same as the full-max variant, but it tests GetIsMaxAffection instead.
    /// </summary>
    public bool CheckAllFriendUnlockedMaxAffection()
    {
        if (unlockedCharacterDataList.Count >= TG_Static.allSosmedCharacterDataList.Count)
        {
            for (int i = 0; i < unlockedCharacterDataList.Count; i++)
            {
                if (TG_Static.allSosmedCharacterDataList.ContainsKey(unlockedCharacterDataList[i].Key))
                {
                    if (!unlockedCharacterDataList[i].IntroducedSelf || !unlockedCharacterDataList[i].GetIsMaxAffection())
                    {
                        return false;
                    }
                }
            }
            return true;
        }
        return false;
    }

    /// <summary>
    /// Has no count gate, so it counts every catalogue character that has introduced itself and has
    /// max affection, even when not all of them are unlocked.
    /// </summary>
    public int CheckTotalFriendUnlockedMaxAffection()
    {
        int result = 0;
        for (int i = 0; i < unlockedCharacterDataList.Count; i++)
        {
            if (TG_Static.allSosmedCharacterDataList.ContainsKey(unlockedCharacterDataList[i].Key))
            {
                if (unlockedCharacterDataList[i].IntroducedSelf && unlockedCharacterDataList[i].GetIsMaxAffection())
                {
                    result += 1;
                }
            }
        }
        return result;
    }

    /// <summary>
    /// Same gate and loop as the friend checks above, but each catalogue member must also have all
    /// of its descriptions unlocked.
    /// </summary>
    public bool CheckUnlockAllFriendDescriptions()
    {
        if (unlockedCharacterDataList.Count >= TG_Static.allSosmedCharacterDataList.Count)
        {
            for (int i = 0; i < unlockedCharacterDataList.Count; i++)
            {
                if (TG_Static.allSosmedCharacterDataList.ContainsKey(unlockedCharacterDataList[i].Key))
                {
                    if (!unlockedCharacterDataList[i].IntroducedSelf || !unlockedCharacterDataList[i].GetAllDescription())
                    {
                        return false;
                    }
                }
            }
            return true;
        }
        return false;
    }

    /// <summary>
    /// Counting counterpart of CheckUnlockAllFriendDescriptions, with no count gate.
    /// </summary>
    public int CheckTotalUnlockAllFriendDescriptions()
    {
        int result = 0;
        for (int i = 0; i < unlockedCharacterDataList.Count; i++)
        {
            if (TG_Static.allSosmedCharacterDataList.ContainsKey(unlockedCharacterDataList[i].Key) && unlockedCharacterDataList[i].IntroducedSelf && unlockedCharacterDataList[i].GetAllDescription())
            {
                result += 1;
            }
        }
        return result;
    }
    #endregion
    #region "Methods Achievements"
    /// <summary>
    /// Achievements that are not stored count as not completed.
    /// </summary>
    public bool GetAchievementStatusCompleted(string key)
    {
        if (achievementSaveDataDictionary.ContainsKey(key))
        {
            TG_AchievementSaveData data = achievementSaveDataDictionary[key];
            return data.Completed;
        }
        return false;
    }
    public TG_AchievementSaveData GetAchievementSaveData(string key)
    {
        if (achievementSaveDataDictionary.ContainsKey(key))
        {
            return achievementSaveDataDictionary[key];
        }
        return null;
    }
    /// <summary>
    /// Returns the number of completed achievements as a float, not a fraction: with 3 of 10
    /// completed it returns 3.
    /// </summary>
    public float CalculateGameProgression()
    {
        int totalAchievement = 0;
        foreach (var t in achievementSaveDataDictionary.AsDictionary)
        {
            if (t.Value.Completed)
            {
                totalAchievement += 1;
            }
        }
        return totalAchievement;
    }
         #endregion

    #region "Methods related to Gallery"
    /// <summary>
    /// Keys not yet in the gallery dictionary are ignored, so this never unlocks anything.
    /// </summary>
    public void SetGalleyUnlockDataViewed(string key, bool viewed)
    {
        if (UnlockedGalleryDictionary.ContainsKey(key))
        {
            UnlockedGalleryDictionary[key].Viewed = viewed;
        }
    }
    /// <summary>
    /// For a missing key it calls TG_Static.UnlockGallery and then indexes this dictionary, so that
    /// call must have added the key to this profile, or the lookup fails.
    /// </summary>
    public TG_GallerySaveData GetGalleyUnlockData(string key)
    {
        if (UnlockedGalleryDictionary.ContainsKey(key))
        {
            return UnlockedGalleryDictionary[key];
        }
        else
        {
            TG_Static.UnlockGallery(key);
            return UnlockedGalleryDictionary[key];
        }
    }
    /// <summary>
    /// Keys not stored fall back to the gallery asset's immediatelyUnlocked flag. Keys with no
    /// asset in TG_Static.allGalleryList give false.
    /// </summary>
    public bool CheckGalleryUnlocked(string key)
    {
        if (UnlockedGalleryDictionary.ContainsKey(key))
        {
            return true;
        }
        else
        {
            TG_ScriptableGalleryData data = null;
            TG_Static.allGalleryList.TryGetValue(key, out data);
            if (data)
            {
                return data.immediatelyUnlocked;
            }
        }
        return false;
    }
    #endregion

    #region "Methods related to Story Arc:"

    /// <summary>
    /// Adds a NORMAL-ending entry for each catalogue arc that is missing and leaves existing
    /// entries, and their endings, untouched.
    /// </summary>
    public void InitStoryArcData()
    {
        foreach(var arcData in TG_Static.allStoryArcData)
        {
            if(!storyArcList.ContainsKey(arcData.Key))
            {
                TG_StoryArcData data = new TG_StoryArcData();
                data.ArcKey = arcData.Key;
                data.EndingStatus = ArcEndingStatus.NORMAL;
                storyArcList.Add(data.ArcKey, data);
            }
        }
    }

    /// <summary>
    /// Returns null when TG_Static has no asset for the key. Otherwise a missing entry is created
    /// lazily with a NORMAL ending and stored under the asset's arcKey.
    /// </summary>
    public TG_StoryArcData GetStoryArcData(string storyArcKey)
    {
        TG_ScriptableStoryArcData so = TG_Static.GetStoryArcDataSO(storyArcKey);
        if (so)
        {
            TG_StoryArcData data = null;
            storyArcList.TryGetValue(storyArcKey, out data);
            if(data == null)
            {
                data = new TG_StoryArcData();
                data.ArcKey = so.arcKey;
                data.EndingStatus = ArcEndingStatus.NORMAL;
                storyArcList.Add(data.ArcKey, data);
            }
            return data;
        }
        return null;
    }

    /// <summary>
    /// Returns true only when the stored ending actually changed, and false for an unknown arc or
    /// the same status.
    /// </summary>
    public bool SetGetStoryArcData(string storyArcKey, ArcEndingStatus endingStatus)
    {
        TG_StoryArcData data = GetStoryArcData(storyArcKey);
        if (data == null)
            return false;
        if (data.EndingStatus == endingStatus)
            return false;
        data.EndingStatus = endingStatus;
        return true;
    }
    #endregion
    #region "Methods related to Specific Game Progress"

    /// <summary>
    /// Always returns a stored entry: a missing key gets a new entry with no quick save, and a key
    /// stored with a null value has that value replaced by a new entry.
    /// </summary>
    public TG_SpecificChapterProfileData GetSpecificChapterData(string gameContentKey)
    {
        TG_SpecificChapterProfileData chapterProfileData;
        if (!spesificChapterProfileData.ContainsKey(gameContentKey))
        {
            chapterProfileData = new TG_SpecificChapterProfileData();
            chapterProfileData.GameContentKey = gameContentKey;
            chapterProfileData.QuickSaveData = null;
            spesificChapterProfileData.Add(gameContentKey, chapterProfileData);
        }
        else
        {
            spesificChapterProfileData.TryGetValue(gameContentKey, out chapterProfileData);
            if (chapterProfileData == null)
            {
                if (!spesificChapterProfileData.ContainsKey(gameContentKey))
                {
                    chapterProfileData = new TG_SpecificChapterProfileData();
                    chapterProfileData.GameContentKey = gameContentKey;
                    chapterProfileData.QuickSaveData = null;
                    spesificChapterProfileData.Add(gameContentKey, chapterProfileData);
                }
                else
                {
                    chapterProfileData = new TG_SpecificChapterProfileData();
                    chapterProfileData.GameContentKey = gameContentKey;
                    chapterProfileData.QuickSaveData = null;
                    spesificChapterProfileData[gameContentKey] = chapterProfileData;
                        
                }
            }
        }
        return chapterProfileData;
    }
    /// <summary>
    /// An existing entry is updated in place through SetValue, so callers holding it see the
    /// change. A new key stores the passed object itself.
    /// </summary>
    public void SetSpecificChapterData(string gameContentKey, TG_SpecificChapterProfileData chapterProfileData)
    {
        if (spesificChapterProfileData.ContainsKey(gameContentKey))
        {
            spesificChapterProfileData[gameContentKey].SetValue(chapterProfileData);
        }
        else
        {
            spesificChapterProfileData.Add(gameContentKey, chapterProfileData);
        }
    }
    #endregion

    #region "A few method used to manipulate data:"
    /// <summary>
    /// The old entry is deleted first so that Add does not meet an existing BrewID, which makes
    /// this a replace-or-insert keyed by newData.BrewID.
    /// </summary>
    public void SetBrewData(TG_BrewSaveData newData)
    {
        //clear data from profile data
        DeleteBrewDataByBrewId(newData.BrewID);

        //set the data
        brewData.Add(newData.BrewID, newData);
    }
    //used to delete brew data by id.
    public void DeleteBrewDataByBrewId(string brewId)
    {
        // Removes the key only when it holds a non-null value.
        TG_BrewSaveData result = null;
        brewData.TryGetValue(brewId, out result);
        if (result != null)
        {
            brewData.Remove(brewId);
        }
    }
    /// <summary>
    /// Keeps the brew entry but swaps in an empty ingredient list.
    /// </summary>
    public void ResetBrewDataByBrewId(string brewId)
    {
        TG_BrewSaveData result = null;
        brewData.TryGetValue(brewId, out result);
        if (result != null)
        {
            brewData[brewId].Ingredients = new List<TG_Static.Ingredients>();
        }

    }

    /// <summary>
    /// The early return skips the loop when the drink is absent. The loop bound i is taken once at
    /// the start, and the break right after RemoveAt stops the loop before it can index past the
    /// shortened list, so only the first match is removed.
    /// </summary>
    public void DeleteUnlockedDrink(string drinkKey)
    {
        if (CheckDrinkUnlockedContain(drinkKey) == false)
        {
            return;
        }
        for (int i = unlockedDrinkList.Count, j = 0; j < i; j++)
        {
            TG_DrinkSaveData data = unlockedDrinkList[j];
            if (drinkKey == data.drinkKey)
            {
                unlockedDrinkList.RemoveAt(j);
                break;
            }
        }
    }

    /// <summary>
    /// Replaces any existing arc with a fresh object, so fields of the old entry other than key and
    /// ending are lost. Callers still holding the old object no longer affect the save.
    /// </summary>
    public void SetStoryArcDataValue(string storyArcKey, ArcEndingStatus value)
    {
        DeleteStoryArc(storyArcKey);

        TG_StoryArcData data = new TG_StoryArcData();
        data.ArcKey = storyArcKey;
        data.EndingStatus = value;
        storyArcList.Add(storyArcKey, data);
    }
    public void DeleteStoryArc(string storyArcKey)
    {
        TG_StoryArcData result = null;
        storyArcList.TryGetValue(storyArcKey, out result);
        storyArcList.Remove(storyArcKey);
    }
    #endregion
}
