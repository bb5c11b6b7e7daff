/*
 * Item library asset typed to TG_InventoryItem; its behaviour is inherited.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Item", menuName = "Inventory/Item Library", order = 51)]
public class TG_InventoryItemLibrary : ScriptableObjectLibraryBase<TG_InventoryItem>
{

}
