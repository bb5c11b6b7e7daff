/*
 * Pairs one piece of newspaper content with a list of conditions. CheckRuleCondition passes when
 * the list is empty. Otherwise every rule must pass against the current profile and its chapter
 * data, and checking stops at the first failure.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class NewspaperBranchingRule {
    [SerializeField] private NewspaperContentData _newspaperContentData;
	
    public NewspaperContentData NewspaperContentData => _newspaperContentData;

    [SerializeField] private List<ConditionRule> _conditionRules = new List<ConditionRule>();

    public bool CheckRuleCondition()
    {
        int count = _conditionRules.Count;
        if (count <= 0)
        {
            return true;
        }

        TG_ProfileData profileData = TG_Static.profileData ;
        string chapterKey = TG_Static.currentContentData.key;
        // Chapter data is looked up once by the current content key and shared by all rules.
        TG_SpecificChapterProfileData specificChapterProfileData = profileData.GetSpecificChapterData(chapterKey);
        bool haveRule = true;
        for (int i = 0; i < count; i++)
        {
            haveRule = _conditionRules[i].CheckRule(profileData, specificChapterProfileData);
            if (!haveRule)
            {
                break;
            }
        }
        return haveRule;
    }
}
