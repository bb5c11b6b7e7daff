/*
 * Holds an item key and an amount. The item asset is resolved from the key through
 * TG_Static.GetInventoryItemSO.
 */
using System;

[Serializable]
public class TG_InventoryItemStack
{
    [UnityEngine.SerializeField]
    private string _itemKey;

    public string ItemKey => _itemKey;

    private TG_InventoryItem _item;

    public TG_InventoryItem Item
    {
        // Both branches look the item up by key again, so every read replaces the cached
        // reference, including one set by a constructor.
        get
        {
            if (_item)
            {
                var currentItem = TG_Static.GetInventoryItemSO(_itemKey);
                _item = currentItem;
            }
            else
            {
                _item = TG_Static.GetInventoryItemSO(_itemKey);
            }
            

            return _item;
        }
        
    }

    [UnityEngine.SerializeField] 
    private int _amount;

    public int Amount
    {
        get => _amount;
        set => _amount = value;
    }

    public TG_InventoryItemStack()
    {
        _item = null;
        _itemKey = "";
        _amount = 0;
    }

    public TG_InventoryItemStack(TG_InventoryItemStack inventoryItemStack)
    {
        _itemKey = inventoryItemStack.ItemKey;
        // Reading Item on the source runs its key lookup.
        _item = inventoryItemStack.Item;
        _amount = inventoryItemStack.Amount;
    }

    public TG_InventoryItemStack(TG_InventoryItem item, int amount)
    {
        // The key is read from the item, so a null item throws here.
        _itemKey = item.ItemKey;
        _item = item;
        _amount = amount;
    }
}
