/*
 * Chooses which of five ending animation sets to play, based on the ending statuses saved in
 * profile data for a main story arc and an optional sub arc, and then plays it. A missing arc
 * entry counts as BAD. With omitStatusNORMAL set, NORMAL is treated like BAD. GetCreditText reads
 * only the main arc, so the sub arc never changes the credit text. StartAction is a coroutine that
 * picks the set, runs that set's unlock step, plays each action in list order, places two
 * achievement calls around the last action, and then invokes onComplete.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "EndingCutscene",menuName = "Scriptable Objects/Ending Cutscene/Ending Cutscene Data",order = 4)]
public class TG_EndingCutsceneScriptableObject : ScriptableObject
{
    public TG_ScriptableStoryArcData storyArcDataSO;
    public TG_ScriptableStoryArcData subStoryArcDataSO;
    
    public bool omitStatusNORMAL;
    
    [SerializeField]
    private EndingCutsceneAnimationData _endingCutsceneAnimationDataBad;
    [SerializeField]
    private EndingCutsceneAnimationData _endingCutsceneAnimationDataBadGood;
    [SerializeField]
    private EndingCutsceneAnimationData _endingCutsceneAnimationDataNormal;
    [SerializeField]
    private EndingCutsceneAnimationData _endingCutsceneAnimationDataGoodBad;
    [SerializeField]
    private EndingCutsceneAnimationData _endingCutsceneAnimationDataGood;
    [SerializeField]
    private  TG_UnlockableSOBase[] _unlockableSoBases;

    /// <summary>
    /// Will return the possible default Ending Text
    /// </summary>
    /// <returns></returns>
    public string[] GetCreditText()
    {
        // Starts at BAD, so an arc with no saved entry falls through to the bad ending text.
        ArcEndingStatus endingStatus = ArcEndingStatus.BAD;
        TG_Static.profileData.StoryArcList.TryGetValue(storyArcDataSO.arcKey, out TG_StoryArcData storyArcData);
        if (storyArcData != null)
        {
            endingStatus = storyArcData.EndingStatus;
        }
        #region MATCH MAIN ENDING CREDIT TEXT
        string[] creditDefaultText;
        // GOOD picks the good text. NORMAL picks the normal text only while omitStatusNORMAL is
        // false. Every other case, including NORMAL with the flag set, gets the bad text.
        if ( endingStatus == ArcEndingStatus.GOOD) 
        {
            creditDefaultText = _endingCutsceneAnimationDataGood.EndingTextId;
        }
        else if(endingStatus == ArcEndingStatus.NORMAL && !omitStatusNORMAL)
        {
            creditDefaultText = _endingCutsceneAnimationDataNormal.EndingTextId;
        }
        else
        {
            creditDefaultText = _endingCutsceneAnimationDataBad.EndingTextId;
        }
        #endregion

        return creditDefaultText;
    }
    

    /// <summary>
    /// Each action's Execute result is yielded, so an action starts only after the previous one
    /// finishes. The main-arc choice below mirrors GetCreditText and may then be replaced by a
    /// mixed set.
    /// </summary>
    public IEnumerator StartAction(TG_EndingCutsceneItem endingItem,System.Action onComplete)
    {
        ArcEndingStatus endingStatus = ArcEndingStatus.BAD;
        TG_Static.profileData.StoryArcList.TryGetValue(storyArcDataSO.arcKey, out TG_StoryArcData storyArcData);
        if (storyArcData != null)
        {
            endingStatus = storyArcData.EndingStatus;
        }
        List<EndingCutsceneAnimationActionBaseSO> endingCutsceneAnimationActionList;
        EndingCutsceneAnimationData endingCutsceneAnimationData;
#region MATCH MAIN ENDING ANIMATION ACTION LIST
        if ( endingStatus == ArcEndingStatus.GOOD) 
        {
            endingCutsceneAnimationData = _endingCutsceneAnimationDataGood;
            endingCutsceneAnimationActionList = _endingCutsceneAnimationDataGood.EndingCutsceneAnimationActionSoList;
        }
        else if(endingStatus == ArcEndingStatus.NORMAL && !omitStatusNORMAL)
        {
            endingCutsceneAnimationData = _endingCutsceneAnimationDataNormal;
            endingCutsceneAnimationActionList = _endingCutsceneAnimationDataNormal.EndingCutsceneAnimationActionSoList;
        }
        else
        {
            endingCutsceneAnimationData = _endingCutsceneAnimationDataBad;
            endingCutsceneAnimationActionList = _endingCutsceneAnimationDataBad.EndingCutsceneAnimationActionSoList;
        }
#endregion


        // Mixed sets are considered only when a sub arc asset is assigned; otherwise the main-arc
        // choice stands.
        if (subStoryArcDataSO != null)
        {
            ArcEndingStatus endingStatusSub = ArcEndingStatus.BAD;
            TG_Static.profileData.StoryArcList.TryGetValue(subStoryArcDataSO.arcKey, out TG_StoryArcData strSubData);
            if (strSubData != null)
            {
                endingStatusSub = strSubData.EndingStatus;
            }

            // A GOOD sub arc replaces any non-GOOD main choice, NORMAL included, with BadGood. For
            // example, main NORMAL with sub GOOD gives BadGood, while main GOOD with sub GOOD
            // keeps Good.
            if (endingStatusSub == ArcEndingStatus.GOOD)
            {
                if (endingStatus != ArcEndingStatus.GOOD)
                {
                    endingCutsceneAnimationData = _endingCutsceneAnimationDataBadGood;
                    endingCutsceneAnimationActionList = _endingCutsceneAnimationDataBadGood.EndingCutsceneAnimationActionSoList;
                }
            }
            else if (endingStatusSub != ArcEndingStatus.NORMAL || omitStatusNORMAL)
            {
                // Reached when the sub arc counts as BAD, which covers a missing entry or NORMAL
                // with the flag set. Only a GOOD main arc switches to GoodBad. A sub arc that
                // stays NORMAL leaves the main choice as it was.
                if (endingStatus == ArcEndingStatus.GOOD )
                {
                    endingCutsceneAnimationData = _endingCutsceneAnimationDataGoodBad;
                    endingCutsceneAnimationActionList = _endingCutsceneAnimationDataGoodBad.EndingCutsceneAnimationActionSoList;
                }
            }



        }
        
        // Runs once before any action, so the chosen set's unlocks happen even when its action
        // list is empty.
        endingCutsceneAnimationData?.UnlockAllUnlockableData();
        

        // With an empty list neither achievement call runs, but onComplete is still invoked.
        for (int i = 0; i < endingCutsceneAnimationActionList.Count; i++)
        {
            // The main achievement fires just before the last action starts, and the sub
            // achievement fires right after it finishes. With a single action, both calls surround
            // that one action.
            if (i == endingCutsceneAnimationActionList.Count-1)
            {
                endingCutsceneAnimationData?.UnlockAchievementMain();
            }
            
            yield return endingCutsceneAnimationActionList[i].Execute(this,endingItem);
            
            if (i == endingCutsceneAnimationActionList.Count-1)
            {
                endingCutsceneAnimationData?.UnlockAchievementSub();
            }
            
            
        }
        
        onComplete?.Invoke();
    }

    /// <summary>
    /// Unlocks each entry of this asset's own array in order. StartAction uses the chosen set's
    /// unlock step instead of this method.
    /// </summary>
    public void UnlockAllUnlockableData()
    {
        for (int i = 0; i < _unlockableSoBases.Length; i++)
        {
            _unlockableSoBases[i].Unlock();
        }
    }
    
}
