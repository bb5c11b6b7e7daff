/*
 * An achievement asset made from the editor menu, with an id, texts, two icons, a hidden flag and
 * unlock conditions. Each condition pairs a game statistic with a target value.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "Achievement", menuName = "Scriptable Objects/Achievement/New Achievement Data")]
public class TG_AchievementData : ScriptableObject
{
    public string achievementId;
    public string achievementName;
    public string achievementDescription;
    public string achievementDescriptionHowToUnlock;
    public Sprite achievementAchievedSprite;
    public Sprite achievementUnachievedSprite;
    public bool hiddenAchievement;
    // Unlocked when every condition's statistic has reached its target.
    public List<TG_AchievementConditionUnlockData> unlockCondition = new List<TG_AchievementConditionUnlockData>();
}

[System.Serializable]
public class TG_AchievementConditionUnlockData
{
    public TG_GameStatisticData gameStatisticData = new TG_GameStatisticData();
    public string TargetVarValue;

    /// <summary>
    /// This is the key the profile keeps progress under. It is the type name alone when there is no
    /// additional key, otherwise type and key joined by a slash, as in
    /// "SERVE_DRINK/SurvivalCorrect".
    /// </summary>
    public string StatisticKey => TG_GameStatisticData.ConvertToKey(gameStatisticData.GameStatisticType, gameStatisticData.TargetAdditionalVarKey);
}
