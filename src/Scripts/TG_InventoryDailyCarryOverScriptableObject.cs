/*
 * A Unity asset holding an inspector-edited list of item rules, which it filters down to the items
 * whose rule condition currently holds.
 */
using System.Collections.Generic;
using UnityEngine;


[CreateAssetMenu(fileName = "InventoryDailyCarryOverScriptableObject", menuName = "Inventory/Inventory Daily CarryOver", order = 0)]

public class TG_InventoryDailyCarryOverScriptableObject : ScriptableObject
{
    [SerializeField]
    private List<TG_InventoryItemRuleData> _inventoryItemRuleList = new List<TG_InventoryItemRuleData>();


    /// <summary>
    /// Returns a new list in rule order, and rules sharing an item add it once per passing rule.
    /// </summary>
    public List<TG_InventoryItem> GetQualifyInventoryItem()
    {
        List<TG_InventoryItem> output = new List<TG_InventoryItem>();
        foreach (var itemData in _inventoryItemRuleList)
        {
            if (itemData.CheckCondition() == true)
            {
                output.Add(itemData.InventoryItem);
            }
        }

        return output;
    }
}
