using UnityEngine;

public enum TG_GameStatisticType
{
    SERVE_DRINK,
    UNLOCK_DRINK,
    UNLOCK_ALL_DRINK,
    FINISH_DAY,
    FINISH_ALL_DAY,
    PLAY_MUSIC,
    PLAY_ALL_MUSIC,
    GIVE_ITEM,
    LATTE_ART,
    PLAY_NEW_GAME,
    STORYARC_GOOD_COUNT_TYPE,
}

// A statistic the profile counts: its type and, where the type has one, what it counts (a drink, a day, an item...).
[System.Serializable]
public class TG_GameStatisticData
{
    public TG_GameStatisticType GameStatisticType;
    public string TargetAdditionalVarKey;

    public static string ConvertToKey(TG_GameStatisticType type, string additionalVarKey)
    {
        return string.IsNullOrEmpty(additionalVarKey) ? type.ToString() : type + "/" + additionalVarKey;
    }
}
