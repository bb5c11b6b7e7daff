/*
 * The first Add for a key fires the add event. Remove fires the remove event once a stack drops to
 * zero or below. Every Add or Remove then fires the value-change event. Loading removes each old
 * stack with its event, adds each saved one, then fires the init event with the saved list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

// The barista's items: a stack per item key.
public class TG_Inventory : MonoBehaviour
{
    public event Action<TG_InventoryItem> OnValueChangeEvent;
    public event Action<TG_InventoryItem> OnAddItemEvent;
    public event Action<TG_InventoryItem> OnRemoveItemItemEvent;
    public event Action<List<TG_InventorySaveData>> OnInitItemEvent;

    /// <summary>
    /// Keyed by ItemKey, so two items with the same key share one stack.
    /// </summary>
    private readonly Dictionary<string, TG_InventoryItemStack> _itemStacks = new Dictionary<string, TG_InventoryItemStack>();

    public void Add(TG_InventoryItem item, int amount)
    {
        if (_itemStacks.TryGetValue(item.ItemKey, out var itemStack))
        {
            itemStack.Amount += amount;
        }
        else
        {
            _itemStacks.Add(item.ItemKey, new TG_InventoryItemStack(item, amount));
            // This fires only for a key that is new, and the value-change event follows it.
            OnAddItemEvent?.Invoke(item);
        }
        OnValueChangeEvent?.Invoke(item);
    }

    public void Remove(TG_InventoryItem item, int amount)
    {
        // Removing an unknown key does nothing and fires no event.
        if (!_itemStacks.TryGetValue(item.ItemKey, out var itemStack))
        {
            return;
        }
        itemStack.Amount -= amount;
        // A stack of 3 with 5 removed reaches -2 and is dropped whole.
        if (itemStack.Amount <= 0)
        {
            _itemStacks.Remove(item.ItemKey);
            OnRemoveItemItemEvent?.Invoke(item);
        }
        OnValueChangeEvent?.Invoke(item);
    }

    public int Count(TG_InventoryItem item)
    {
        return _itemStacks.TryGetValue(item.ItemKey, out var itemStack) ? itemStack.Amount : 0;
    }

    public TG_InventoryItemStack GetItemStack(string itemKey)
    {
        _itemStacks.TryGetValue(itemKey, out var itemStack);
        return itemStack;
    }

    // Replaces the items with the saved ones, then hands the saved places on.
    public void InitInventory(List<TG_InventorySaveData> inventorySaveDatas)
    {
        // Iterating over a copy lets the loop remove from the dictionary while it walks the
        // stacks.
        foreach (var itemStack in new List<TG_InventoryItemStack>(_itemStacks.Values))
        {
            _itemStacks.Remove(itemStack.ItemKey);
            OnRemoveItemItemEvent?.Invoke(itemStack.Item);
        }
        // Null entries and entries without an item are dropped, and the filtered list is what the
        // init event receives.
        inventorySaveDatas = inventorySaveDatas.FindAll(saveData => saveData?.ItemStack?.Item != null);
        foreach (var saveData in inventorySaveDatas)
        {
            // The indexer lets a key that appears twice in the save keep its last stack, while the
            // add event still fires for each entry.
            _itemStacks[saveData.ItemStack.ItemKey] = new TG_InventoryItemStack(saveData.ItemStack);
            OnAddItemEvent?.Invoke(saveData.ItemStack.Item);
        }
        OnInitItemEvent?.Invoke(inventorySaveDatas);
    }
}
