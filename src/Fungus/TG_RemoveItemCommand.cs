/*
 * Fungus command that removes one unit of the chosen item from the chosen inventory, skips the
 * removal when either is unset, and always continues.
 */
using Fungus;

[CommandInfo("Custom", "Remove Item Command", "")]
public class TG_RemoveItemCommand : Command {
    public TG_Inventory inventory;
    public TG_InventoryItem inventoryItem;
    public override void OnEnter() {
        if (inventory && inventoryItem) {
            inventory.Remove(inventoryItem, 1);
        }

        Continue();
    }

    public override string GetSummary() {
        if (!inventoryItem) {
            return "";
        }

        return inventoryItem.name;
    }
}
