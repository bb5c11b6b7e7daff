/*
 * Chooses newspaper content from branching rules in list order. It returns the first rule whose
 * conditions pass and falls back to the last rule's content when none pass; an empty list gives
 * null.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class NewspaperContent{

	[SerializeField] private List<NewspaperBranchingRule> _newspaperBranchingRules = new List<NewspaperBranchingRule>();

	public NewspaperContentData GetNewspaperContentData(){
        NewspaperContentData newspaperContentData  ;
        int count = _newspaperBranchingRules.Count;
        if (count > 0)
        {
            for (int i = 0; i < count; i++)
            {
                NewspaperBranchingRule newspaperBranchingRule = _newspaperBranchingRules[i];
                newspaperContentData = newspaperBranchingRule.NewspaperContentData ;
                bool haveRule = newspaperBranchingRule.CheckRuleCondition();
                if (haveRule)
                {
                    return newspaperContentData;
                }
            }

            // With three rules that all fail, the content of the rule at index 2 is returned.
            return _newspaperBranchingRules[count-1].NewspaperContentData ;
        }
        else
        {
            return null;
        }
    }
}
