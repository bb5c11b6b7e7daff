/*
 * Lets a scene object bring the current profile's achievements up to date.
 */
using UnityEngine;

public class TG_AchievementInGameManager : MonoBehaviour
{
    public void InitAchievement()
    {
        TG_AchievementManager.UpdateAchievementCurrentProfileData();
    }
}
