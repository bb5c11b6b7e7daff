/*
 * Keeps the player's inventory in step with its UI, the save profile and the game state. Each
 * saved entry holds an item stack, the item's anchored position on screen and its sibling index.
 * The singleton manager links the inventory, its UI and the brew result panel by events in
 * OnEnable and unlinks them in OnDisable. Every inventory value change writes a fresh layout
 * snapshot into the current chapter's profile and saves it. Opening the inventory records the game
 * and controller states, and closing restores them unless the UI asks to skip that. Loading can
 * filter saved items through the current day's carry-over rules.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// One saved inventory entry. Both constructors build a new TG_InventoryItemStack, so the entry
/// holds its own stack object rather than the caller's.
/// </summary>
[System.Serializable]
public class TG_InventorySaveData
{
    [SerializeField] TG_InventoryItemStack itemStack;
    [SerializeField] Vector2 position;
    /// <summary>
    /// Filled from the item UI's sibling index in GetInventorySaveData, or 0 for items newly added
    /// by the carry-over rules.
    /// </summary>
    [SerializeField] int sortingOrder;
    
    public TG_InventorySaveData(TG_InventoryItemStack itemStack, Vector2 position, int sortingOrder)
    {
        this.itemStack = new TG_InventoryItemStack(itemStack);
        this.position = position;
        this.sortingOrder = sortingOrder;
    }

    /// <summary>
    /// Used by LoadInventory so the filtered list does not share entry objects with the incoming
    /// list.
    /// </summary>
    public TG_InventorySaveData(TG_InventorySaveData inventorySaveData)
    {
        itemStack = new TG_InventoryItemStack(inventorySaveData.ItemStack);
        position = inventorySaveData.Position;
        sortingOrder = inventorySaveData.SortingOrder;
    }

    public TG_InventoryItemStack ItemStack { get => itemStack; set => itemStack = value; }
    public Vector2 Position { get => position; set => position = value; }
    public int SortingOrder { get => sortingOrder; set => sortingOrder = value; }
}

public class TG_InventoryManager : TG_GenericSingelton<TG_InventoryManager>
{
    public enum InventoryState
    {
        Normal,
        OpenDescription
    }
    /// <summary>
    /// Starts as Normal, the enum's default value. UpdateFunction forwards joystick input only
    /// while this is Normal.
    /// </summary>
    InventoryState _inventoryState;
    [SerializeField]
    private TG_Inventory _inventory;
    [SerializeField]
    private TG_InventoryUIManager _inventoryUIManager;
    [SerializeField]
    private TG_InventoryAudioManager _inventoryAudioManager;
    [SerializeField]
    private TG_GetItemUIManager _getItemUIManager;

    TG_GameManager _gameManager;
    TG_ControllerInputManager _controllerInputManager;
    TG_GameStateManager _gameStateManager;
    TG_BrewResultPanelUI _brewResultPanelUI;

    /// <summary>
    /// Both fields are written in OnBeforeOpenInventory and restored in OnAfterCloseInventory.
    /// These initial values matter only if the inventory closes before it has ever opened.
    /// </summary>
    public GameState lastState = GameState.TWINNING;
    public TG_GameStateManager.State lastControllerState = TG_GameStateManager.State.TWEENING;
    public void SetInventoryState(InventoryState inventoryState) { _inventoryState = inventoryState; }
    public bool CompareInventoryState(InventoryState inventoryState) { return _inventoryState == inventoryState; }
    public TG_Inventory Inventory { get => _inventory; }
    public TG_GetItemUIManager GetItemUIManager { get => _getItemUIManager; }
    public TG_InventoryUIManager InventoryUIManager { get => _inventoryUIManager; }

    private Ray _ray;
    private RaycastHit _raycastHit;
    public RaycastHit Hit { get => _raycastHit; }

    private Camera _camera;
    [SerializeField] GraphicRaycaster raycaster;

    /// <summary>
    /// Resolves the other singletons first, so TG_GameManager and its
    /// drinkManager.brewResultPanelUI must already exist. The panel's give button then clicks the
    /// inventory open button, dropping an item sets the panel's give image, serve gives the
    /// selected item, trash clears the selection, and a reset clears the give image.
    /// </summary>
    private void OnEnable()
    {
        _gameManager = TG_GameManager.Instance;
        _controllerInputManager = TG_ControllerInputManager.Instance;
        _gameStateManager = TG_GameStateManager.Instance;
        _brewResultPanelUI = _gameManager.drinkManager.brewResultPanelUI;
        _camera = Camera.main;
        _inventory.OnValueChangeEvent += OnItemValueChange;
        _inventoryUIManager.OnBeforeOpenInventoryEvent += OnBeforeOpenInventory;
        _inventoryUIManager.OnAfterOpenInventoryEvent += OnAfterOpenInventory;
        _inventoryUIManager.OnBeforeCloseInventoryEvent += OnBeforeCloseInventory;
        _inventoryUIManager.OnAfterCloseInventoryEvent += OnAfterCloseInventory;
        _inventoryUIManager.OnGiveInventoryItemEvent += OnGiveItemInventory;

        // The method group makes a delegate on the current onClick object. Removal in OnDisable
        // matches only if inventoryOpenButton.onClick is still that same object.
        _brewResultPanelUI.OnGiveItemButtonClick += _inventoryUIManager.inventoryOpenButton.onClick.Invoke;
        _inventoryUIManager.OnDropInventoryItemEvent += _brewResultPanelUI.SetGiveItemImage;
        _brewResultPanelUI.OnServeItButtonClick += _inventoryUIManager.OnGiveInventoryItem;
        _brewResultPanelUI.OnTrashItButtonClick += _inventoryUIManager.ResetSelectedItem;
        
        _inventoryUIManager.OnResetInventoryItemEvent += _brewResultPanelUI.ResetGiveItemImage;
    }


    /// <summary>
    /// Mirrors every subscription in OnEnable. A handler added there without a removal here stays
    /// attached after disable and is added again on re-enable.
    /// </summary>
    private void OnDisable()
    {
        _inventory.OnValueChangeEvent -= OnItemValueChange;
        _inventoryUIManager.OnBeforeOpenInventoryEvent -= OnBeforeOpenInventory;
        _inventoryUIManager.OnAfterOpenInventoryEvent -= OnAfterOpenInventory;
        _inventoryUIManager.OnBeforeCloseInventoryEvent -= OnBeforeCloseInventory;
        _inventoryUIManager.OnAfterCloseInventoryEvent -= OnAfterCloseInventory;
        _inventoryUIManager.OnGiveInventoryItemEvent -= OnGiveItemInventory;

        _brewResultPanelUI.OnGiveItemButtonClick -= _inventoryUIManager.inventoryOpenButton.onClick.Invoke;
        _inventoryUIManager.OnDropInventoryItemEvent -= _brewResultPanelUI.SetGiveItemImage;
        _brewResultPanelUI.OnServeItButtonClick -= _inventoryUIManager.OnGiveInventoryItem;
        _brewResultPanelUI.OnTrashItButtonClick -= _inventoryUIManager.ResetSelectedItem;
        
        _inventoryUIManager.OnResetInventoryItemEvent -= _brewResultPanelUI.ResetGiveItemImage;
    }

    /// <summary>
    /// Always adds a count of 1. When randomizePosition is true, ItemSprite must be non-null; the
    /// request box is 1.5 times the sprite rect, so a 100x60 sprite asks for 150x90.
    /// </summary>
    public void AddItem(TG_InventoryItem inventoryItem, bool randomizePosition = true)
    {
        if(randomizePosition)
        {
            float width = (inventoryItem.ItemSprite.rect.width * 3) / 2;
            float height = (inventoryItem.ItemSprite.rect.height * 3) / 2;
            Vector2 targetPos = new Vector2(width, height);
            _getItemUIManager.GetRandomTargetPos(targetPos);
        }

        _inventory.Add(inventoryItem, 1);
    }

    public void SetActiveInventoryButtonA(bool setActive)
    {
        _inventoryUIManager.SetActiveInventoryButton(setActive);
    }

    public void RemoveItem(TG_InventoryItem inventoryItem)
    {
        _inventory.Remove(inventoryItem, 1);
    }

    /// <summary>
    /// Ignores which item changed and saves the whole inventory.
    /// </summary>
    void OnItemValueChange(TG_InventoryItem inventoryItem)
    {
        SaveInventory();
    }

    /// <summary>
    /// Gets the chapter data by the current content key and replaces its inventory with a new
    /// snapshot. It stores the data back under the same key, then saves the whole profile, so
    /// TG_Static.currentContentData must be set.
    /// </summary>
    public void SaveInventory()
    {
        string currentChapterKey = TG_Static.currentContentData.key;
        TG_SpecificChapterProfileData specificChapterProfileData = TG_Static.profileData.GetSpecificChapterData(currentChapterKey);
        specificChapterProfileData.SetInventoryItemStack(GetInventorySaveData());
        TG_Static.profileData.SetSpecificChapterData(currentChapterKey, specificChapterProfileData);
        TG_SaveLoadManager.SaveProfileData();
    }

    /// <summary>
    /// A coroutine: all the work runs on the first step, and then it waits one frame. If checkRules
    /// is true and the current day has no carry-over object, InitInventory is not called and the
    /// inventory stays as it is.
    /// </summary>
    public IEnumerator LoadInventory(List<TG_InventorySaveData> inventoryItemSaveDatas, bool checkRules)
    {
        if(checkRules)
        {
            TG_InventoryDailyCarryOverScriptableObject carryOverScriptableObject = TG_Static.CurrentDay.inventoryDailyCarryOverScriptableObject;
            
            if(carryOverScriptableObject)
            {
                // Only qualifying items survive, and saved items outside the qualify list are
                // dropped. A qualifying item found by key keeps its saved stack, position and
                // order. Otherwise it gets a new stack of 1 at a random position with sorting
                // order 0.
                List<TG_InventorySaveData> inventorySaveDatas = new List<TG_InventorySaveData>();
                List<TG_InventoryItem> itemQualify = carryOverScriptableObject.GetQualifyInventoryItem();
                for (int i = 0; i < itemQualify.Count; i++)
                {
                    TG_InventorySaveData savedData = FindSaveDataByKey(inventoryItemSaveDatas, itemQualify[i].ItemKey);
                    if(savedData != null)
                    {
                        inventorySaveDatas.Add(new TG_InventorySaveData(savedData));
                        continue;
                    }
                    
                    // A missing sprite gives a 0x0 box instead of throwing, unlike AddItem.
                    float height = itemQualify[i].ItemSprite ? (itemQualify[i].ItemSprite.rect.height * 3) / 2 : 0;
                    float width = itemQualify[i].ItemSprite ? (itemQualify[i].ItemSprite.rect.width * 3) / 2 : 0;
                    Vector2 targetPos = new Vector2(width, height);
                    Vector2 randomPos = _getItemUIManager.GetRandomTargetPos(targetPos);
                    
                    inventorySaveDatas.Add(new TG_InventorySaveData(new TG_InventoryItemStack(itemQualify[i], 1), randomPos, 0));
                }
                
                _inventory.InitInventory(inventorySaveDatas);
            }
        }
        else
        {
            // Passes the list straight through, with no copies.
            _inventory.InitInventory(inventoryItemSaveDatas);
        }
        
        yield return null;
    }

    /// <summary>
    /// Makes one entry for each UI element in InventoryItemUiList and looks up the stack by item
    /// key, so an item with no UI element is not saved. The list follows the dictionary's
    /// enumeration order, and the sibling index keeps the draw order.
    /// </summary>
    public List<TG_InventorySaveData> GetInventorySaveData()
    {
        List<TG_InventorySaveData> inventorySaveDatas = new List<TG_InventorySaveData>();
        List<TG_InventoryItemUI> allItemUI = _inventoryUIManager.InventoryItemUiList.Values.ToList();
        for (int i = 0; i < allItemUI.Count; i++)
        {
            TG_InventoryItemUI itemUI = allItemUI[i];
            TG_InventorySaveData inventorySaveData = new TG_InventorySaveData(_inventory.GetItemStack(itemUI.InventoryItem.ItemKey), itemUI.RectTransform.anchoredPosition, itemUI.transform.GetSiblingIndex());
            inventorySaveDatas.Add(inventorySaveData);
        }
        return inventorySaveDatas;
    }

    /// <summary>
    /// The states must be recorded before ChangeGameState(TWINNING); otherwise lastState would hold
    /// TWINNING and closing would restore it. In-game buttons are hidden only when not brewing,
    /// which matches the close path re-showing them only in that case.
    /// </summary>
    void OnBeforeOpenInventory()
    {
        _inventoryUIManager.HideAllInfoPanel();
        
        lastState = _gameManager.GetGameState();
        lastControllerState = _gameStateManager.currentState;
        _gameManager.ChangeGameState(GameState.TWINNING);
        
        if(!_gameManager.drinkManager.isBrewing)
           TG_CanvasUIManager.Instance.SetActiveIngameButton(false);

        _brewResultPanelUI.ShowHideButton(false);
        
        _inventoryAudioManager.PlayOpenDrawerSfx();
    }

    /// <summary>
    /// Moves the game state from TWINNING to INVENTORY once opening finishes. Joystick users get
    /// the first button selected, so navigation has a starting focus.
    /// </summary>
    void OnAfterOpenInventory()
    {
        _gameManager.ChangeGameState(GameState.INVENTORY);
        
        //first button
        if(_controllerInputManager.CurrentTypeControllerState == TG_ControllerInputManager.ControllerType.JOYSTICK)
        {
            _inventoryUIManager.SelectFirstButton();
        }
    }

    void OnBeforeCloseInventory()
    {
        _inventoryAudioManager.PlayCloseDrawerSfx();
        
        _inventoryUIManager.HideHandCursorImage();
        _inventoryUIManager.HideAllInfoPanel();
    }

    /// <summary>
    /// SkipStateChange lets another caller keep the state it set. The flag is cleared right after,
    /// so it covers one close only.
    /// </summary>
    void OnAfterCloseInventory()
    {
        if(!_inventoryUIManager.SkipStateChange)
        {
            _gameManager.ChangeGameState(lastState);
            _gameStateManager.ChangeGameState(lastControllerState);
        }
        _inventoryUIManager.ToggleSkipState(false);
        
        _brewResultPanelUI.ShowHideButton(true);

        _inventoryUIManager.BackgroundImageInstantFadeIn();
        
        if(_gameManager.drinkManager.isBrewing)
        {
            // In the tutorial, the serve button is enabled only when an item is on the tray;
            // otherwise it is always enabled.
            _brewResultPanelUI.SetActiveServeButton( _gameManager.drinkManager.isTutorial? _inventoryUIManager.GetCurrentItemOnTray(): true, true);
        }
        else
        {
            TG_CanvasUIManager.Instance.SetActiveIngameButton(true);
        }

        // Runs last, so an active newspaper overrides the controller state restored above.
        if(_gameManager.newspaperManager.IsNewspaperActive())
        {
            _gameStateManager.ChangeGameState(TG_GameStateManager.State.READING_NEWSPAPER);
        }
    }

    /// <summary>
    /// Records the chosen item UI on the brew panel for serving.
    /// </summary>
    void OnGiveItemInventory(TG_InventoryItemUI inventoryItemUI)
    {
        _brewResultPanelUI.CurrentSelectedInventory = inventoryItemUI;
    }

    /// <summary>
    /// Always returns true. While the state is OpenDescription, joystick input is not forwarded to
    /// the inventory UI.
    /// </summary>
    public bool UpdateFunction(float elapsedTime)
    {
        if (_controllerInputManager.CurrentTypeControllerState == TG_ControllerInputManager.ControllerType.JOYSTICK)
        {
            if (CompareInventoryState(InventoryState.Normal))
            {
                _inventoryUIManager.UpdateInputController();
            }    
        }
        
        return true;
    }

    public bool CheckItemContains(TG_InventoryItem inventoryItem)
    {
        return _inventory.Count(inventoryItem) > 0;
    }

    /// <summary>
    /// Linear search by item key. The first entry with a null stack, item or key ends the search
    /// with null, even if a later entry matches: for [A, null-stack entry, B], searching for B
    /// gives null. LoadInventory treats null as not found and creates a fresh entry.
    /// </summary>
    internal static TG_InventorySaveData FindSaveDataByKey(List<TG_InventorySaveData> inventoryItemSaveDatas, string key)
    {
        for (int i = 0; i < inventoryItemSaveDatas.Count; i++)
        {
            TG_InventorySaveData saveData = inventoryItemSaveDatas[i];
            if (saveData?.ItemStack == null)
            {
                Debug.Log("itemstack. is null");
                return null;
            }

            if (saveData.ItemStack.Item == null)
            {
                Debug.Log("itemstack.item. is null");
                return null;
            }

            if (saveData.ItemStack.Item.ItemKey == null)
            {
                Debug.Log("itemstack.item.itemkey is null");
                return null;
            }

            if (saveData.ItemStack.Item.ItemKey == key)
            {
                return saveData;
            }
        }
        return null;
    }
}
