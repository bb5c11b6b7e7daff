/*
 * Applies a configured story arc outcome. It records the flag for the referenced arc in the
 * profile data and counts GOOD outcomes for statistic-linked arcs. It can also unlock gallery
 * items and achievements and save the profile. Nothing at all runs when storyArcData is
 * unassigned.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
[CreateAssetMenu(fileName = "ArcStoryCommandDataSO", menuName = "Scriptable Objects/Story Arc Data/ArcStoryCommandData", order = 4)]
public class TG_StoryArcCommandScriptableObject : ScriptableObject
{
    public ArcEndingStatus flag;
    public TG_ScriptableStoryArcData storyArcData;
    public List<TG_AchievementData> unlockAchivementSOList;
    public List<TG_UnlockableSOBase> unlockableItemSOList;

    public bool executeUnlockGalleryWhenRun;
    public bool executeUnlockAchievementWhenRun;

    public List<TG_AchievementData> GetUnlockAchievemnetSOList()
    {
        return unlockAchivementSOList;
    }

    public List<TG_UnlockableSOBase> GetUnlockableItemSOList()
    {
        return unlockableItemSOList;
    }

    public void Execute(bool isSaveProfileData = true)
    {
        if (storyArcData)
        {
            var arcDataKey = storyArcData.arcKey;
            // The boolean result, together with a GOOD flag, decides whether the statistic below
            // is incremented.
            var isSetArcData = TG_Static.profileData.SetGetStoryArcData(arcDataKey, flag);
            if (isSetArcData && flag == ArcEndingStatus.GOOD)
            {
                // The segment after the first dash names the statistic; for example,
                // "GameStatistic-Foo" splits into "GameStatistic" and "Foo", which adds 1 to the
                // STORYARC_GOOD_COUNT_TYPE statistic for "Foo".
                if (arcDataKey.Contains("GameStatistic-"))
                {
                    var parts = arcDataKey.Split(new string[] { "-" }, System.StringSplitOptions.None);
                    if (!string.IsNullOrEmpty(parts[1]))
                    {
                        var gameStatisticKey = TG_GameStatisticData.ConvertToKey(TG_GameStatisticType.STORYARC_GOOD_COUNT_TYPE, parts[1]);
                        TG_Static.profileData.AddGameStatisticProgress(gameStatisticKey, 1);
                    }
                }
            }
            
            if (executeUnlockGalleryWhenRun)
            {
                for (int i = 0; i < unlockableItemSOList.Count; i++)
                {
                    unlockableItemSOList[i].Unlock();
                }
            }

            if (executeUnlockAchievementWhenRun)
            {
                for (int i = 0; i < unlockAchivementSOList.Count; i++)
                {
                    // Null achievement entries are skipped.
                    if (unlockAchivementSOList[i])
                    {
                        TG_AchievementManager.UnlockAchievement(unlockAchivementSOList[i]);
                    }
                }
            }
            
            // ExecuteStoryArcCommand on story data passes false, so no save happens on that path.
            if (isSaveProfileData)
            {
                TG_SaveLoadManager.SaveProfileData();
            }
        }
    }
}
