/*
 * Runs one of two story command lists depending on whether the inventory holds inventoryItem. The
 * forgotten-item commands run when the item is held, and the give-item commands run when it is
 * not. Nothing runs when no item is assigned.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "TG_CheckForgottenItemSO", menuName = "Scriptable Objects/InventoryItem/Check Forgotten Item", order = 0)]
public class TG_CheckForgottenItemSO : ScriptableObject {
	public TG_InventoryItem inventoryItem;
	public TG_StoryArcCommandScriptableObject[] inventoryGiveItemSO;
	public TG_StoryArcCommandScriptableObject[] inventoryForgottenItemSO;

	public void CheckForgottenItem(){
        if (inventoryItem)
        {
            if (TG_InventoryManager.Instance.CheckItemContains(inventoryItem))
            {
                for (int i = 0; i < inventoryForgottenItemSO.Length; i++)
                {
                   inventoryForgottenItemSO[i].Execute(true);
                }
            }
            else
            {
                for (int i = 0; i < inventoryGiveItemSO.Length; i++)
                {
                    inventoryGiveItemSO[i].Execute(true);
                }
            }
        }
	}
}
