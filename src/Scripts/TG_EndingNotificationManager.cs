/*
 * Chooses an ending message and plays the end-of-game sequence. Each EndingNotificationData holds
 * condition rules checked against the profile and the current chapter's data. The manager takes
 * the first entry whose rules all pass and localizes its key, marks the chapter cleared and saves.
 * It then fades the message in through TG_EndingNotificationUIManager, waits, and changes to the
 * main menu scene.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI; 

/// <summary>
/// One candidate ending: a list of rules that must all pass and the localization key shown when
/// they do.
/// </summary>
[System.Serializable]
public class EndingNotificationData
{
    [SerializeField] private List<ConditionRule> _conditionRuleList;
    [SerializeField] private string _endingLocalizationKey;

    public string EndingLocalizationKey => _endingLocalizationKey;

    public bool CheckCondition()
    {
        TG_ProfileData profileData = TG_Static.profileData;
        string key = TG_Static.currentContentData.key;
        TG_SpecificChapterProfileData specificChapterData = profileData.GetSpecificChapterData(key);

        // Starts true, so an entry with an empty rule list always matches. The loop stops at the
        // first failing rule; for example, rules [pass, fail, pass] return false after two checks.
        bool isTrueCondition = true;
        
        int conditionRuleListCount = _conditionRuleList.Count;
        for (int i = 0; i < conditionRuleListCount; i++)
        {
            isTrueCondition = _conditionRuleList[i].CheckRule(profileData, specificChapterData);
            
            if (isTrueCondition == false)
            {
                break;
            }
        }
        
        return isTrueCondition;
    }
}

public class TG_EndingNotificationManager : MonoBehaviour
{
    [SerializeField] private TG_EndingNotificationUIManager _endingNotificationUIManager;

    [SerializeField] private List<EndingNotificationData> _endingNotificationDataList = new List<EndingNotificationData>();
    
    /// <summary>
    /// The text is chosen before the chapter is marked cleared, so the rules see the profile as it
    /// was before this run's statistic and cleared flags.
    /// </summary>
    public IEnumerator DoShowEndingNotifAndBackTomainMenu()
    {
        string endingNotification = GetEndingLocalization();
        
        string key = TG_Static.currentContentData.key;
        TG_SpecificChapterProfileData chapterData = TG_Static.profileData.GetSpecificChapterData(key);
        // Adds one to the all-days-finished statistic; its key is built with an empty second part.
        TG_Static.profileData.AddGameStatisticProgress(TG_GameStatisticData.ConvertToKey(TG_GameStatisticType.FINISH_ALL_DAY, ""), 1);
        chapterData.GameCleared = true;
        chapterData.QuickSaveData.GameCleared = true;
        // The chapter is written back and saved before any UI appears, so the cleared state is on
        // disk before the notice shows.
        TG_Static.profileData.SetSpecificChapterData(key, chapterData);
        TG_SaveLoadManager.SaveProfileData();
        
        // Waits for the 0.9 second fade-in to finish.
        yield return _endingNotificationUIManager.ShowNotification(endingNotification);
        TG_GenericSingelton<TG_GameManager>.Instance?.ResetFadingCamera();

        // Holds for 1 + 2.7 = 3.7 seconds of scaled time before leaving.
        yield return new WaitForSeconds(1f);
        yield return new WaitForSeconds(2.7f);
        
        TG_GenericSingelton<TG_ChangeScreen>.Instance.ChangeScreen(TG_Static.SCENE_MAIN_MENU, false, false, false,
            false, 0.6f, 0.3f, 0.5f);
    }

    private string GetEndingLocalization()
    {
        // List order is priority: when several entries match, the earliest one wins.
        foreach (EndingNotificationData data in _endingNotificationDataList)
        {
            if (data.CheckCondition())
            {
                Debug.Log(data.EndingLocalizationKey);
                return TG_Static.localizer.DirectLocalization(data.EndingLocalizationKey);
            }
        }

        // With no match the result is an empty string, so the panel shows blank text.
        Debug.Log("nothing");
        return "";
    }
}
