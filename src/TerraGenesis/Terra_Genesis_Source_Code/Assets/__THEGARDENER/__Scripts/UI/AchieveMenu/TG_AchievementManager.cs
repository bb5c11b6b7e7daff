/*
 * Keeps the achievement assets in one static list and unlocks them against the current profile's
 * statistics. UpdateAchievementCurrentProfileData gives the profile a save record for each
 * achievement and a statistic record for each condition key, then checks every achievement.
 * AddProgress rechecks only the achievements that count the given key. Methods that touch the
 * profile leave it unchanged while TG_Static.profileData is null.
 */
using System.Linq;
using UnityEngine;

public static class TG_AchievementManager
{
    // The statistic endless mode counts within one run.
    private static readonly string ONE_LEVEL_STATISTIC_KEY = TG_GameStatisticData.ConvertToKey(TG_GameStatisticType.SERVE_DRINK, "SurvivalCorrect");

    public static TG_AchievementData[] achievementDataList = new TG_AchievementData[0];

    public static void InitAchievement()
    {
        // Drops null slots. The other methods read each entry's fields without a check, so run
        // this after assigning the list.
        achievementDataList = achievementDataList.Where(data => data != null).ToArray();
    }

    // Gives the current profile a record of every achievement and every statistic they count, then unlocks what it has reached.
    public static void UpdateAchievementCurrentProfileData()
    {
        var profileData = TG_Static.profileData;
        if (profileData == null)
        {
            return;
        }
        foreach (var achievementData in achievementDataList)
        {
            // Adding only the missing keys keeps existing progress across repeat calls. Two assets
            // with the same id share one record.
            if (!profileData.AchievementSaveDataDictionary.ContainsKey(achievementData.achievementId))
            {
                profileData.AchievementSaveDataDictionary.Add(achievementData.achievementId, new TG_AchievementSaveData());
            }
            foreach (var condition in achievementData.unlockCondition)
            {
                if (!profileData.GameStatisticSaveDataDictionary.ContainsKey(condition.StatisticKey))
                {
                    profileData.GameStatisticSaveDataDictionary.Add(condition.StatisticKey, new TG_GameStatisticSaveData());
                }
            }
            // The check runs after seeding, so targets a loaded profile already meets unlock here.
            CheckUnlockAchievement(achievementData);
        }
    }

    public static void AddProgress(string key, float value)
    {
        foreach (var achievementData in achievementDataList)
        {
            // Keys must match exactly, so a condition with no additional key ("SERVE_DRINK") is
            // not rechecked for "SERVE_DRINK/SurvivalCorrect".
            if (achievementData.unlockCondition.Any(condition => condition.StatisticKey == key))
            {
                CheckUnlockAchievement(achievementData);
            }
        }
    }

    public static void UnlockAchievement(TG_AchievementData achievementData)
    {
        var saveData = TG_Static.profileData?.GetAchievementSaveData(achievementData.achievementId);
        // A missing record is made here. With no profile it is never stored, so the unlock is only
        // logged.
        if (saveData == null)
        {
            saveData = new TG_AchievementSaveData();
            TG_Static.profileData?.AchievementSaveDataDictionary.Add(achievementData.achievementId, saveData);
        }
        if (!saveData.Completed)
        {
            saveData.Completed = true;
            Debug.Log("Achievement unlocked: " + achievementData.achievementId);
        }
    }

    public static void ResetAchievementDataForOneLevel()
    {
        var profileData = TG_Static.profileData;
        // Only an existing record is zeroed; none is created.
        if (profileData != null && profileData.GameStatisticSaveDataDictionary.ContainsKey(ONE_LEVEL_STATISTIC_KEY))
        {
            profileData.GameStatisticSaveDataDictionary[ONE_LEVEL_STATISTIC_KEY].value = 0;
        }
    }

    // The platform keeps no achievements of this game's own: its managers take only rich presence.
    public static void ResetAchievementFromPlatform()
    {
    }

    private static void CheckUnlockAchievement(TG_AchievementData achievementData)
    {
        var profileData = TG_Static.profileData;
        // Empty condition lists are skipped because All is true on an empty list and would unlock
        // at once.
        if (profileData == null || profileData.GetAchievementStatusCompleted(achievementData.achievementId) || achievementData.unlockCondition.Count == 0)
        {
            return;
        }
        // Targets are parsed with the invariant culture, so "2.5" reads the same on every locale.
        // Text that is not a number throws here.
        bool reached = achievementData.unlockCondition.All(condition =>
            profileData.GetGameStatisticProgress(condition.StatisticKey) >= float.Parse(condition.TargetVarValue, System.Globalization.CultureInfo.InvariantCulture));
        if (reached)
        {
            UnlockAchievement(achievementData);
        }
    }
}
