/*
 * Serializable data for one ending: an ordered list of animation action assets, unlockables, two
 * achievement slots and a pair of ending text ids. The unlock methods are called separately by the
 * caller. Each achievement method does nothing when its field is unassigned.
 * UnlockAllUnlockableData does no such check and calls Unlock on every array entry.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class EndingCutsceneAnimationData
{
    [SerializeField] private List<EndingCutsceneAnimationActionBaseSO> _endingCutsceneAnimationActionSOList;
    [SerializeField] private TG_UnlockableSOBase[] _unlockableSoBases;
    [SerializeField] private TG_AchievementData _achievementData;
    [SerializeField] private TG_AchievementData _achievementDataSub;
    /// <summary>
    /// Defaults to two empty slots, one per ending text id.
    /// </summary>
    [SerializeField] private string[] _endingTextId = new string[2];

    public List<EndingCutsceneAnimationActionBaseSO> EndingCutsceneAnimationActionSoList =>
        _endingCutsceneAnimationActionSOList;

    public string[] EndingTextId => _endingTextId;

    public void UnlockAllUnlockableData()
    {
        // Unlocks in array order. Unlike the achievement fields, neither the array nor its entries
        // are null-checked here.
        for (int i = 0; i < _unlockableSoBases.Length; i++) _unlockableSoBases[i].Unlock();
    }

    public void UnlockAchievementMain()
    {
        // The Unity object truth test skips the call when no achievement asset is assigned.
        if(_achievementData)
        {
            TG_AchievementManager.UnlockAchievement(_achievementData);
        }
    }
    public void UnlockAchievementSub()
    {
        if (_achievementDataSub)
        {
            TG_AchievementManager.UnlockAchievement(_achievementDataSub);
        }
    }
}
