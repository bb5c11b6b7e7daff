/*
 * Shows the sprite of an obtained item for a set time, but only for the first inventory add that
 * follows a call to GetRandomTargetPos. GetRandomTargetPos picks a point inside the item area and
 * arms a pending flag. The inventory's add event then uses up that flag and starts a coroutine.
 * The coroutine waits one frame, raises the before event, shows the sprite for showItemDuration
 * seconds, hides it and raises the after event.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

// Shows an item the barista gets, then lets it land in the drawer at a free random place.
public class TG_GetItemUIManager : MonoBehaviour
{
    public event Action<TG_InventoryItem> OnBeforeGetItemEvent;
    public event Action<TG_InventoryItem> OnAfterGetItemEvent;

    [SerializeField] private RectTransform itemAreaRectTransform;
    [SerializeField] private Image getItemImage;
    [SerializeField] private float showItemDuration = 1f;

    /// <summary>
    /// Set by GetRandomTargetPos and cleared by the next OnAddItem, so an add that has no position
    /// picked before it shows nothing.
    /// </summary>
    private bool randomPositionPending;

    public Vector2 LastItemRandomPos { get; private set; }

    private void OnEnable()
    {
        TG_InventoryManager.Instance.Inventory.OnAddItemEvent += OnAddItem;
    }

    private void OnDisable()
    {
        // The singleton may already be destroyed while the scene unloads, so the unsubscribe runs
        // only while it still exists.
        if (TG_InventoryManager.Instance)
        {
            TG_InventoryManager.Instance.Inventory.OnAddItemEvent -= OnAddItem;
        }
    }

    public Vector2 GetRandomTargetPos(Vector2 itemSize)
    {
        Rect area = itemAreaRectTransform.rect;
        // Half the item's size, capped by the area's size, keeps the whole item inside the area.
        // For example, an area 400 wide and an item 100 wide give an x between xMin + 50 and xMax
        // - 50.
        float halfWidth = Mathf.Min(itemSize.x, area.width) / 2;
        float halfHeight = Mathf.Min(itemSize.y, area.height) / 2;
        LastItemRandomPos = new Vector2(
            UnityEngine.Random.Range(area.xMin + halfWidth, area.xMax - halfWidth),
            UnityEngine.Random.Range(area.yMin + halfHeight, area.yMax - halfHeight));
        randomPositionPending = true;
        return LastItemRandomPos;
    }

    private void OnAddItem(TG_InventoryItem item)
    {
        if (randomPositionPending)
        {
            randomPositionPending = false;
            StartCoroutine(ShowGetItem(item));
        }
    }

    private IEnumerator ShowGetItem(TG_InventoryItem item)
    {
        yield return null;
        OnBeforeGetItemEvent?.Invoke(item);
        getItemImage.sprite = item.ItemSprite;
        getItemImage.gameObject.SetActive(true);
        yield return new WaitForSeconds(showItemDuration);
        getItemImage.gameObject.SetActive(false);
        OnAfterGetItemEvent?.Invoke(item);
    }
}
