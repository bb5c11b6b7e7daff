/*
 * Pairs an inventory item with a list of condition rules. The rules are checked against the player
 * profile and the data for the current chapter.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class TG_InventoryItemRuleData
{
    [UnityEngine.SerializeField]
    private TG_InventoryItem _inventoryItem;

    [UnityEngine.SerializeField] private List<ConditionRule> _conditionRuleList;

    public TG_InventoryItem InventoryItem => _inventoryItem;

    /// <summary>
    /// Returns true only if every rule passes, and stops at the first failing rule. Because
    /// checkRule starts true, an empty list yields true.
    /// </summary>
    public bool CheckCondition()
    {
        var profileData = TG_Static.profileData;
        var currentChapterKey = TG_Static.currentContentData.key;
        // Chapter data is fetched by the key of the current content.
        var specificChapterData = profileData.GetSpecificChapterData(currentChapterKey);

        var checkRule = true;
        var listCount = _conditionRuleList.Count;
        for (var i = 0; i < listCount; i++)
        {
            var conditionRule = _conditionRuleList[i];
            checkRule = conditionRule.CheckRule(profileData, specificChapterData);

            if (!checkRule) break;
        }

        return checkRule;
    }
}
