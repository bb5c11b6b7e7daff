/*
 * Defines an inventory item asset, created from the Unity asset menu, that holds a key, two
 * sprites, and a display name and description. The name and description getters prefer text from
 * TG_Static.localizer when their key is set, and otherwise fall back to the serialized text.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Item", menuName = "Inventory/Item", order = 51)]
public class TG_InventoryItem : ScriptableObject
{
    [SerializeField] private string itemKey;

    [SerializeField][TextArea()] 
    private string itemName;

    [SerializeField]
    private Sprite itemSprite;

    [SerializeField]
    private Sprite giveItemSprite;

    [SerializeField] 
    private string itemNameKey;

    [SerializeField][TextArea()] 
    private string descriptionItem;
    
    [SerializeField] 
    private string descriptionItemKey;

    public string ItemName
    {
        // The lookup runs only for a non-blank itemNameKey. A null, empty or whitespace result
        // also falls back: with a key set and the localizer returning "", itemName is returned.
        get
        {
            var localized = "";
            if (!string.IsNullOrWhiteSpace(itemNameKey))
            {
                localized = TG_Static.localizer.DirectLocalization(itemNameKey);
            }

            if (!string.IsNullOrWhiteSpace(localized))
            {
                return localized;
            }
                
            return itemName;
        }
        // The setter changes only the fallback text; while the key resolves, localized text still
        // wins.
        set => itemName = value;
    }

    public string ItemKey
    {
        get => itemKey;
        set => itemKey = value;
    }

    public string DescriptionItem
    {
        // Works like ItemName, using descriptionItemKey and the descriptionItem fallback.
        get
        {
            var localized = "";
            if (!string.IsNullOrWhiteSpace(descriptionItemKey))
            {
                localized = TG_Static.localizer.DirectLocalization(descriptionItemKey);
            }

            if (!string.IsNullOrWhiteSpace(localized))
            {
                return localized;
            }
                
            return descriptionItem;
        }
        set => descriptionItem = value;
    }
    
    public string DescriptionItemKey
    {
        get => descriptionItemKey;
        set => descriptionItemKey = value;
    }

    public Sprite ItemSprite
    {
        get => itemSprite;
        set => itemSprite = value;
        
    }
    public Sprite GiveItemSprite
    {
        // When no separate give sprite is assigned, the normal item sprite is returned.
        get => giveItemSprite ?? itemSprite;
        set => giveItemSprite = value;
    }

    public string ItemNameKey
    {
        get => itemNameKey;
        set => itemNameKey = value;
    }
}
