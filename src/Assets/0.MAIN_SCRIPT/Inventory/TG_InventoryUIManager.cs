/*
 * Runs the inventory drawer UI. It slides the drawer open and closed with DOTween, keeps one item
 * UI object per item key in step with the inventory's add and remove events, and passes drag,
 * drop, click and give actions between those items and the drop tray. Items sit at free positions,
 * so gamepad navigation is rebuilt by sorting the active items by x and linking each to its left
 * and right neighbour. UpdateInputController is not called in this class, so a caller must invoke
 * it for controller input to work. Through it, a held RT drives a simulated pointer drag, and
 * focus moves between the drawer and the tray when the inventory was opened from the VIEWING_GLASS
 * state. OnEnable subscribes to the inventory events. Start resolves the singleton managers and
 * assigns the tray's button callbacks.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using InControl;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Button = UnityEngine.UI.Button;
using Image = UnityEngine.UI.Image;

public class TG_InventoryUIManager : MonoBehaviour
{
    #region Variable

    /// <summary>
    /// Raised by DoOpenDrawer and DoCloseDrawer around their animations. The Invoke… helpers below
    /// can also raise them without any animation.
    /// </summary>
    public event Action OnBeforeOpenInventoryEvent;
    public event Action OnAfterOpenInventoryEvent;
    public event Action OnBeforeCloseInventoryEvent;
    public event Action OnAfterCloseInventoryEvent;
    public event Action OnDroppableInventoryItemEvent;
    public event Action OnUnDroppableInventoryItemEvent;
    /// <summary>
    /// Raised from OnDropInventoryItem for a droppable drop. OnGiveInventoryItemEvent carries the
    /// tray item, which is null when the tray is empty.
    /// </summary>
    public event Action<TG_InventoryItemUI> OnDropInventoryItemEvent;
    public event Action<TG_InventoryItemUI> OnGiveInventoryItemEvent;
    public event Action OnResetInventoryItemEvent;
    
    [SerializeField]
    private TG_InventoryManager _inventoryManager;
    [SerializeField]
    private float _dragSpeed = 10f;
    
    [Header("Initialize UI")]
    [SerializeField] 
    public Button inventoryOpenButton;
    [SerializeField] 
    private Button inventoryCloseButton;
    [SerializeField] 
    private Transform panel;
    [SerializeField] 
    private Image backgroundImage;
    [SerializeField] 
    private Image blockDraggablePanel;
    [SerializeField] 
    private Image drawerOverlayPanel;
    [SerializeField]
    private RectTransform drawerRectTransform;
    [SerializeField]
    private RectTransform insideDrawerRectTransform;
    [SerializeField]
    private TG_InventoryDropItemUI _inventoryDropItemUI;

    // Variables for transition of inventory panel
    private bool drawerOpen;
    /// <summary>
    /// When true, DoCloseDrawer leaves the game state alone instead of switching it to TWEENING.
    /// </summary>
    private bool skipStateChange;

    // Initialize Inventory Item
    [SerializeField]
    private TG_InventoryItemUI inventoryItemUIPrefab;
    [SerializeField] 
    private Transform instantiatePanel;
    /// <summary>
    /// Maps an item key to its UI object. Only the first UI registered for a key is stored.
    /// LoadInventory and OnInventoryItemClick look items up here.
    /// </summary>
    private Dictionary<string, TG_InventoryItemUI> _inventoryItemUiList =
        new Dictionary<string, TG_InventoryItemUI>();
    /// <summary>
    /// Rebuilt by SetNavigation from the active items only, ordered left to right. GetFirstButton
    /// and ToggleItemReactable read it, so it reflects the last rebuild rather than the live
    /// dictionary.
    /// </summary>
    private List<TG_InventoryItemUI> _horizontalSortedInventoryItemUiList =
        new List<TG_InventoryItemUI>();
    
    [SerializeField]
    private GameObject _pcInfoPanel;
    [SerializeField]
    private GameObject _controllerInfoPanel;    
    [SerializeField]
    private Image _handCursorImage;
    [SerializeField]
    private Sprite _normalHandSprite;
    [SerializeField]
    private Sprite _pickUpItemHandSprite;
    /// <summary>
    /// Starts as DRAWER, the first enum value. It decides whether RT drags, Down, Up and A are
    /// handled in UpdateInputController.
    /// </summary>
    private InventoryControllerFocus _inventoryControllerFocus;
    /// <summary>
    /// Set by selecting or dropping an item and cleared by ResetSelectedItem. This is the item that
    /// controller dragging and the hand cursor act on.
    /// </summary>
    private TG_InventoryItemUI _inventoryItemUISelected;
    
    // Component Reference
    private TG_CanvasUIManager _canvasUIManager;
    private TG_ControllerInputManager _controllerInputManager;
    private TG_OptionsUIManager _optionsUIManager;
    private TG_GameStateManager _gameStateManager;

    private TG_InventoryManager.InventoryState _inventoryState;
    
    [SerializeField]
    private TG_ShowImageUI _showImageUI;
    /// <summary>
    /// Scratch field that is overwritten by every add, remove and click handler.
    /// </summary>
    private string itemKey;
    /// <summary>
    /// Holds at most one SetObjectPosition run. Starting a new one stops the previous run first.
    /// </summary>
    private Coroutine setObjectPositionCoroutine = null;

    /// <summary>
    /// Holds an item's navigation while it is dragged. emptyNavigation is a default Navigation,
    /// whose mode is None, so the dragged item cannot move the selection.
    /// </summary>
    private Navigation tmpNavigation;
    private Navigation emptyNavigation;

    /// <summary>
    /// Created lazily on the first controller drag and then reused for every simulated pointer
    /// call.
    /// </summary>
    PointerEventData _eventData;
    private Vector3 _lastPosition;
    /// <summary>
    /// True from the RT press that starts a controller drag until RT is released.
    /// </summary>
    private bool _isDragItem;
    
    private enum InventoryControllerFocus
    {
        DRAWER,
        TRAY
    }

    #endregion
    
    #region Main Method

    public TG_InventoryItem GetCurrentItemOnTray()
    {
        // Null when the tray holds no item.
        return _inventoryDropItemUI.GetCurrentInventoryItem()?.InventoryItem;
    }

    public Dictionary<string, TG_InventoryItemUI> InventoryItemUiList => _inventoryItemUiList;

    public Image BackgroundImage => backgroundImage;

    public Image DrawerOverlayPanel
    {
        get { return drawerOverlayPanel; }
        set { drawerOverlayPanel = value; }
    }
    
    public bool SkipStateChange
    {
        get { return skipStateChange; }
        set { skipStateChange = value; }
    }

    public TG_InventoryItemUI GetInventoryItemUI(string itemKey)
    {
        // An unknown key yields null rather than throwing.
        _inventoryItemUiList.TryGetValue(itemKey, out var itemUIToRead);

        return itemUIToRead;
    }

    /// <summary>
    /// Restores each saved item's local position and sibling index. A higher index draws later, on
    /// top of its siblings. Every saved key must already have a UI object in the dictionary,
    /// because the lookup result is used without a check.
    /// </summary>
    public void LoadInventory(List<TG_InventorySaveData> inventorySaveDatas)
    {
        for (int i = 0; i < inventorySaveDatas.Count; i++)
        {
            var item = inventorySaveDatas[i];

            Component itemUI = GetInventoryItemUI(item.ItemStack.ItemKey);
            itemUI.transform.localPosition = item.Position;
            itemUI.transform.SetSiblingIndex(item.SortingOrder);
        }
    }
    
    /// <summary>
    /// InitUI runs first, so the drawer is hidden and moved up before anything else.
    /// OnControllerChanged needs _controllerInputManager, so it runs only after the singletons are
    /// resolved. It is called once directly to match the cursor to the current controller type, and
    /// then again on every input change. The lambda ignores the listener's argument.
    /// </summary>
    private void Start()
    {
        InitUI();

        if (_showImageUI == null)
        {
            _showImageUI = TG_GenericSingelton<TG_GameManager>.Instance.dialogueManager.showImageUI;
        }
        
        if (_canvasUIManager == null)
        {
            _canvasUIManager = TG_GenericSingelton<TG_CanvasUIManager>.Instance;
        }

        _controllerInputManager = TG_GenericSingelton<TG_ControllerInputManager>.Instance;

        _gameStateManager = TG_GenericSingelton<TG_GameStateManager>.Instance;

        _optionsUIManager = TG_GenericSingelton<TG_GameManager>.Instance.optionsUIManager;
        
        _controllerInputManager.InputChangedFunction +=
            a =>
            {
                OnControllerChanged();
            };

        OnControllerChanged();
        
        InitDropItemUIButtonAction();
    }

    /// <summary>
    /// The drawer starts shifted up by its own height. This is the same closed position
    /// DoCloseDrawer returns it to; for example, a height of 400 puts it at y 400, and opening
    /// animates it to 0.
    /// </summary>
    private void InitUI()
    {
        if (inventoryOpenButton)
            inventoryOpenButton.onClick.AddListener(OpenDrawer);

        if (inventoryCloseButton)
            inventoryCloseButton.onClick.AddListener(CloseDrawer);

        panel.gameObject.SetActive(false);

        drawerRectTransform.anchoredPosition = new Vector2(0, drawerRectTransform.rect.height);

        HideAllInfoPanel();
    }

    /// <summary>
    /// Paired with OnDisable so that a disabled manager stops receiving inventory and get-item
    /// events.
    /// </summary>
    private void OnEnable()
    {
        _inventoryManager.Inventory.OnInitItemEvent += LoadInventory;
        
        _inventoryManager.Inventory.OnAddItemEvent += OnAddItemEvent;
        _inventoryManager.Inventory.OnRemoveItemItemEvent += OnRemoveItemEvent;
        _inventoryManager.GetItemUIManager.OnBeforeGetItemEvent += OnBeforeAddItemEvent;
        _inventoryManager.GetItemUIManager.OnAfterGetItemEvent += OnAfterAddItemEvent;
    }

    private void OnDisable()
    {
        _inventoryManager.Inventory.OnInitItemEvent -= LoadInventory;
        
        _inventoryManager.Inventory.OnAddItemEvent -= OnAddItemEvent;
        _inventoryManager.Inventory.OnRemoveItemItemEvent -= OnRemoveItemEvent;
        _inventoryManager.GetItemUIManager.OnBeforeGetItemEvent -= OnBeforeAddItemEvent;
        _inventoryManager.GetItemUIManager.OnAfterGetItemEvent -= OnAfterAddItemEvent;
    }

    #endregion
    
    #region Drawer

    public void SetActiveInventoryButton(bool setActive)
    {
        // Has no effect while the inventory manager is inactive or disabled.
        if (_inventoryManager.isActiveAndEnabled)
        {   
            inventoryOpenButton.gameObject.SetActive(setActive);
        }
    }

    private void InventoryButtonOnclick()
    {
        if (drawerOpen == false)
        {
            OpenDrawer();
        }
        else
        {
            CloseDrawer();
        }
    }

    /// <summary>
    /// Ignored while the game is TWEENING. Background tweens are killed so that an earlier fade
    /// cannot fight the open. RefreshItem passes the tray's item as the exception, so its active
    /// state in the drawer is left as it was while the others are shown.
    /// </summary>
    public void OpenDrawer()
    {
        if (_controllerInputManager.gameStateManager.currentState == TG_GameStateManager.State.TWEENING)
            return;

        if (!drawerOpen)
        {
            backgroundImage.DOKill();
            _optionsUIManager.StopAutoDialogue();
            _inventoryManager.SetInventoryState(TG_InventoryManager.InventoryState.Normal);
            RefreshItem(_inventoryDropItemUI.GetCurrentInventoryItem(), false);
            // The coroutine sets drawerOpen before its first yield, so a second OpenDrawer in the
            // same frame does nothing.
            StartCoroutine(DoOpenDrawer());
        }
    }

    public void CloseDrawer()
    {
        // drawerOpen stays true until DoCloseDrawer ends, so OpenDrawer has no effect during the
        // close animation.
        if (drawerOpen)
        {
            StartCoroutine(DoCloseDrawer());
        }
    }

    public void ToggleSkipState(bool value)
    {
        skipStateChange = value;
    }
    
    /// <summary>
    /// Items become interactable only after the 0.3 s slide has finished. SetUpUIInventory waits
    /// one more frame before it sets the close button, tray and controller focus.
    /// </summary>
    private IEnumerator DoOpenDrawer()
    {
        OnBeforeOpenInventoryEvent?.Invoke();
        drawerOpen = true;
        panel.gameObject.SetActive(true);
        
        yield return drawerRectTransform.DOAnchorPosY(0, 0.3f).WaitForCompletion();

        ToggleItemReactable(true);

        yield return new WaitForEndOfFrame();
        SetUpUIInventory();
        OnAfterOpenInventoryEvent?.Invoke();
    }

    /// <summary>
    /// The tray's 0.9 s slide down is not awaited. The drawer's 0.6 s slide up and the 0.3 s
    /// background fade are awaited one after the other, so the tray has roughly finished before
    /// items are disabled. drawerOpen is cleared last, after the after-close event.
    /// </summary>
    private IEnumerator DoCloseDrawer()
    {
        OnBeforeCloseInventoryEvent?.Invoke();

        if (!skipStateChange)
        {
            _gameStateManager.ChangeGameState(TG_GameStateManager.State.TWEENING);
        }
        EventSystem.current.SetSelectedGameObject(null);

        _inventoryDropItemUI.rectTransform.DOAnchorPosY(
            -_inventoryDropItemUI.rectTransform.rect.height,
            0.9f);

        yield return drawerRectTransform.DOAnchorPosY(drawerRectTransform.rect.height, 0.6f).WaitForCompletion();
        yield return backgroundImage.DOFade(0, 0.3f).WaitForCompletion();

        ToggleItemReactable(false);

        _inventoryDropItemUI.SetActive(false);
        yield return new WaitForEndOfFrame();
        panel.gameObject.SetActive(false);

        _controllerInputManager.ResetCursorImage();
        OnAfterCloseInventoryEvent?.Invoke();
        drawerOpen = false;
    }

    public void BackgroundImageInstantFadeIn()
    {
        // A zero-duration fade to alpha 0.7, forced to finish at once by DOComplete.
        backgroundImage.DOFade(0.7f, 0f);
        backgroundImage.DOComplete();
    }
    
    public void InvokeOnBeforeCloseInventoryEvent()
    {
        OnBeforeCloseInventoryEvent?.Invoke();
    }
    
    public void InvokeOnAfterCloseInventoryEvent()
    {
        OnAfterCloseInventoryEvent?.Invoke();
    }

    public void InvokeOnBeforeOpenInventoryEvent()
    {
        // Skipped while the drawer is open.
        if (drawerOpen == true) return;
        OnBeforeOpenInventoryEvent?.Invoke();
    }
    #endregion
    
    #region Items Action
    
    /// <summary>
    /// A LastItemRandomPos of zero is treated as "no position", so the prefab's own position is
    /// kept. The enabled and interactable flags follow drawerOpen, so an item added while the
    /// drawer is closed stays inert until ToggleItemReactable runs on the next open.
    /// </summary>
    private void OnAddItemEvent(TG_InventoryItem item)
    {
        var ui = Instantiate(inventoryItemUIPrefab, instantiatePanel);
            
        if (_inventoryManager.GetItemUIManager.LastItemRandomPos != Vector2.zero)
        {
            ui.transform.localPosition = _inventoryManager.GetItemUIManager.LastItemRandomPos;
        }
            
        ui.InitInventoryItemData(item, OnInventoryItemClick);
        ui.InitInventoryItemEvent
        (
            OnBeginDragInventoryItem,
            OnEndDragInventoryItem,
            OnSelectedInventoryItem,
            OnDroppableInventoryItem,
            OnUnDroppableInventoryItem,
            OnDropInventoryItem
        );
 
        ui.SetBoundRectTransform(insideDrawerRectTransform);

        ui.gameObject.name = item.ItemName;
        ui.enabled = drawerOpen;
        ui.interactable = drawerOpen;
            
        AddInventoryItemUI(item, ui);
    }

    private void OnRemoveItemEvent(TG_InventoryItem item)
    {
        RemoveInventoryItemUI(item);
    }

    /// <summary>
    /// Hides the matching item UI, compared by item reference, before the get-item presentation.
    /// OnAfterAddItemEvent shows it again through SetObjectPosition.
    /// </summary>
    private void OnBeforeAddItemEvent(TG_InventoryItem item)
    {
        foreach (KeyValuePair<string,TG_InventoryItemUI> keyValuePair in InventoryItemUiList)
        {
            TG_InventoryItemUI itemUI = keyValuePair.Value;

            if (itemUI.InventoryItem != item) continue;
            itemUI.gameObject.SetActive(false);
        }
    }

    private void OnAfterAddItemEvent(TG_InventoryItem item)
    {
        foreach (KeyValuePair<string,TG_InventoryItemUI> keyValuePair in InventoryItemUiList)
        {
            TG_InventoryItemUI itemUI = keyValuePair.Value;

            if (itemUI.InventoryItem != item) continue;
            
            if (setObjectPositionCoroutine != null)
            {
                StopCoroutine(setObjectPositionCoroutine);
                setObjectPositionCoroutine = null;
            }
            setObjectPositionCoroutine = StartCoroutine(SetObjectPosition(itemUI));
        }
    }
    
    private void AddInventoryItemUI(TG_InventoryItem item, TG_InventoryItemUI inventoryItemUI)
    {
        // The first UI for a key wins. A later one for the same key is not stored.
        itemKey = item.ItemKey;

        if (!_inventoryItemUiList.ContainsKey(itemKey))
        {
            _inventoryItemUiList.Add(itemKey, inventoryItemUI);
        }
        
    }

    private void RemoveInventoryItemUI(TG_InventoryItem item)
    {
        itemKey = item.ItemKey;
        
        // SetActiveCursorInventory can parent the hand cursor to an item. Moving the cursor back
        // to the info panel first stops it from being destroyed along with the item.
        _handCursorImage.transform.SetParent(_controllerInfoPanel.transform);
        
        if (_inventoryItemUiList.ContainsKey(itemKey))
        {
            Destroy(_inventoryItemUiList[itemKey].gameObject);
            _inventoryItemUiList.Remove(itemKey);
        
            // Runs only when the key was present, so that navigation links skip the removed item.
            SetNavigation();
        }
    }

    /// <summary>
    /// Reads LastItemRandomPos when it starts and reactivates the item. The one caller passes no
    /// useTween, so the item snaps into place instead of tweening.
    /// </summary>
    IEnumerator SetObjectPosition(TG_InventoryItemUI itemUI, bool useTween = false)
    {
        Vector2 lastItemPos = _inventoryManager.GetItemUIManager.LastItemRandomPos;

        itemUI.gameObject.SetActive(true);
        if (useTween)
        {
            yield return itemUI.transform.DOLocalMove(
                lastItemPos,
                0.3f).WaitForCompletion();
        }
        else
        {
            itemUI.transform.localPosition = lastItemPos;
        }
    }

    #endregion
    
    #region Items Event

    /// <summary>
    /// Moves the hand cursor onto the newly selected item.
    /// </summary>
    private void OnSelectedInventoryItem(TG_InventoryItemUI inventoryItemUI)
    {
        _inventoryItemUISelected = inventoryItemUI;
        SetActiveCursorInventory();
    }

    /// <summary>
    /// Shows the drawer overlay and clears the item's navigation for the drag. The original
    /// navigation is kept in tmpNavigation.
    /// </summary>
    private void OnBeginDragInventoryItem(TG_InventoryItemUI inventoryItemUI)
    {
        drawerOverlayPanel.gameObject.SetActive(true);
        _inventoryDropItemUI.SetActiveOverlayPanel(false);

        tmpNavigation = inventoryItemUI.navigation;
        inventoryItemUI.navigation = emptyNavigation;
    }

    /// <summary>
    /// Restores the saved navigation. Links are rebuilt only when the item now lies past its right
    /// or left neighbour on x. A missing neighbour gives a null x, so that comparison is false. For
    /// example, dragging an item from x 100 to x 350, past a right neighbour at x 300, triggers
    /// SetNavigation.
    /// </summary>
    private void OnEndDragInventoryItem(TG_InventoryItemUI inventoryItemUI)
    {
        _handCursorImage.transform.SetParent(_controllerInfoPanel.transform);

        inventoryItemUI.navigation = tmpNavigation;
        
        if (inventoryItemUI.transform.position.x >
            inventoryItemUI.navigation.selectOnRight?.transform.position.x)
        {
            SetNavigation();
        }
        else if (inventoryItemUI.transform.position.x <
                 inventoryItemUI.navigation.selectOnLeft?.transform.position.x)
        {
            SetNavigation();
        }
    }

    /// <summary>
    /// Hides the item while its image and description are shown. The close callback shows the item
    /// again, returns the state to Normal and selects the item so that gamepad focus returns to it.
    /// </summary>
    private void OnInventoryItemClick(TG_InventoryItem item)
    {
        _inventoryManager.SetInventoryState(TG_InventoryManager.InventoryState.OpenDescription);
        EventSystem.current.SetSelectedGameObject(null);
        itemKey = item.ItemKey;
        
        _inventoryItemUiList.TryGetValue(itemKey, out var inventoryItemUI);
        if (inventoryItemUI)
        {
            inventoryItemUI.gameObject.SetActive(false);
            _showImageUI.ShowImage(item.ItemSprite,
                item.ItemName,
                item.DescriptionItem,
                0.9f, true, () =>
                    {
                        inventoryItemUI.gameObject.SetActive(true);
                        _inventoryManager.SetInventoryState(TG_InventoryManager.InventoryState.Normal);
                        inventoryItemUI.Select();
                    }, 6f);
        }
    }
    
    /// <summary>
    /// Killing the drawer and background tweens stops any running slide while the item is over the
    /// drop area.
    /// </summary>
    private void OnDroppableInventoryItem()
    {
        backgroundImage.DOKill();
        drawerRectTransform.DOKill();

        OnDroppableInventoryItemEvent?.Invoke();
    }

    private void OnUnDroppableInventoryItem()
    {
        backgroundImage.DOKill();
        drawerRectTransform.DOKill();

        // Slides the drawer back to its open position. The WaitForCompletion result is discarded,
        // so the slide is not awaited.
        drawerRectTransform.DOAnchorPosY(0, 0.3f).WaitForCompletion();

        OnUnDroppableInventoryItemEvent?.Invoke();
    }

    /// <summary>
    /// On a droppable drop, the item becomes the selection and the event is raised. RefreshItem
    /// then passes the item as the exception and sets it as the tray's current item, and focus
    /// moves to the tray.
    /// </summary>
    private void OnDropInventoryItem(bool droppable, TG_InventoryItemUI inventoryItemUI)
    {
        _inventoryDropItemUI.SetActiveOverlayPanel(false);

        if (droppable)
        {
            EventSystem.current.SetSelectedGameObject(null);
            _inventoryItemUISelected = inventoryItemUI;
            
            drawerRectTransform.DOAnchorPosY(0, 0.3f).WaitForCompletion();

            OnDropInventoryItemEvent?.Invoke(inventoryItemUI);
            
            RefreshItem(inventoryItemUI, true);
            SetFocusOnController(InventoryControllerFocus.TRAY);
        }
        else
        {
            // The tray overlay is shown only when the tray is empty, since ! on a Unity object is
            // true for null. The drawer is refreshed with the tray's existing item as the
            // exception.
            _inventoryDropItemUI.SetActiveOverlayPanel(!_inventoryDropItemUI.GetCurrentInventoryItem());
            drawerOverlayPanel.gameObject.SetActive(false);

            RefreshItem(_inventoryDropItemUI.GetCurrentInventoryItem(), false);
        }
    }

    /// <summary>
    /// The event is raised even when the tray is empty, with a null argument. Removal of one unit
    /// and the reset happen only when an item is present.
    /// </summary>
    public void OnGiveInventoryItem()
    {
        var item = _inventoryDropItemUI.GetCurrentInventoryItem();
        OnGiveInventoryItemEvent?.Invoke(item);

        if (item)
        {
            _inventoryManager.Inventory.Remove(item.InventoryItem, 1);
            ResetSelectedItem();
        }
    }
    
    #endregion
    
    #region Set UI for Inventory

    /// <summary>
    /// While the inventory is open from VIEWING_GLASS, the close button is hidden.
    /// </summary>
    private void SetUpUIInventory()
    {
        bool onBrewEvent = CheckOnBrewEvent();

        _inventoryDropItemUI.SetUpUI(onBrewEvent);

        if (onBrewEvent)
        {
            inventoryCloseButton.gameObject.SetActive(false);
        }
        else
        {
            inventoryCloseButton.gameObject.SetActive(true);
        }

        SetupUIControllerType();
    }

    private void ToggleItemReactable(bool value)
    {
        int listCount = _horizontalSortedInventoryItemUiList.Count;
        for (int i = 0; i < listCount; i++)
        {
            var itemUI = _horizontalSortedInventoryItemUiList[i];

            // Skips entries that have become Unity-null after their object was destroyed.
            if (itemUI == null) continue;
            itemUI.interactable = value;
            itemUI.enabled = value;
        }
    }

    /// <summary>
    /// True when the inventory manager's last controller state is VIEWING_GLASS. This is what the
    /// code calls a brew event.
    /// </summary>
    private bool CheckOnBrewEvent()
    {
        return _inventoryManager.lastControllerState ==
               TG_GameStateManager.State.VIEWING_GLASS;
    }
    #endregion
    
    #region Item on Drop (EventTrigger - DiscardButton)

    /// <summary>
    /// Assigned as the tray's discard callback. RefreshItem(null, …) has no exception, so every
    /// drawer item is shown again before focus returns to the drawer.
    /// </summary>
    private void DiscardItem()
    {
        ResetSelectedItem();
        RefreshItem(null, true);
        SetFocusOnController(InventoryControllerFocus.DRAWER);
    }

    /// <summary>
    /// Shows the tray item's UI in the drawer again, clears the selection and empties the tray. The
    /// UI_ variant below exists to be called from inspector events.
    /// </summary>
    public void ResetSelectedItem()
    {
        _inventoryDropItemUI.GetCurrentInventoryItem()?.gameObject.SetActive(true);
        _inventoryItemUISelected = null;
        _inventoryDropItemUI.SetItem(null, true);
        
        OnResetInventoryItemEvent?.Invoke();
    }

    //For event call inspector
    public void UI_ResetSelectedItem()
    {
        ResetSelectedItem();
    }
    
    #endregion
    
    #region Manage Navigation Inventory Slot for mouse and keyboard

    /// <summary>
    /// Activates every item except the exception, whose active state is left unchanged, and
    /// refreshes every item's button. Navigation is rebuilt afterwards so that it covers the newly
    /// active set.
    /// </summary>
    private void RefreshItem(TG_InventoryItemUI exceptionInventoryItemUI, bool setCurrentItem)
    {
        foreach (KeyValuePair<string,TG_InventoryItemUI> keyValuePair in _inventoryItemUiList)
        {
            if (exceptionInventoryItemUI != keyValuePair.Value)
            {
                keyValuePair.Value.gameObject.SetActive(true);
            }
            keyValuePair.Value.RefreshButton();
        }
        _inventoryDropItemUI.SetItem(exceptionInventoryItemUI, setCurrentItem);

        SetNavigation();
    }

    /// <summary>
    /// Only active items are linked. For example, items at x 50, -20 and 200 are ordered -20, 50,
    /// 200: the middle item links left to -20 and right to 200, and each end item has one null
    /// side. Explicit mode means up and down lead nowhere. OrderBy is stable, so equal x values
    /// keep the dictionary's order.
    /// </summary>
    private void SetNavigation()
    {
        _horizontalSortedInventoryItemUiList = 
            _inventoryItemUiList.Values
                .Where(x => x.gameObject.activeSelf)
                .OrderBy(a => a.transform.position.x).ToList();

        int listCount = _horizontalSortedInventoryItemUiList.Count;
        for (int i = 0; i < listCount; i++)
        {
            Navigation itemNavigation = new Navigation();
            itemNavigation.mode = Navigation.Mode.Explicit;

            if (i - 1 >= 0)
            {
                itemNavigation.selectOnLeft = _horizontalSortedInventoryItemUiList[i - 1];
            }
            if (i + 1 < listCount)
            {
                itemNavigation.selectOnRight = _horizontalSortedInventoryItemUiList[i + 1];
            }

            _horizontalSortedInventoryItemUiList[i].navigation = itemNavigation;
        }
    }
    #endregion

    #region Manage controller input
    
    /// <summary>
    /// Acts only in the Normal state, with a joystick, and with focus on the drawer.
    /// </summary>
    public void SelectFirstButton()
    {
        if (_inventoryManager.CompareInventoryState(TG_InventoryManager.InventoryState.Normal) && 
            _controllerInputManager.CurrentTypeControllerState == TG_ControllerInputManager.ControllerType.JOYSTICK && 
            _inventoryControllerFocus == InventoryControllerFocus.DRAWER)
        {
            EventSystem.current.SetSelectedGameObject(null);
            GetFirstButton()?.Select();
        }
    }

    /// <summary>
    /// Returns the leftmost item that is both active and interactable, or null. While the drawer is
    /// closed, items are not interactable, so this returns null.
    /// </summary>
    private TG_InventoryItemUI GetFirstButton()
    {
        if (_horizontalSortedInventoryItemUiList.Count > 0)
        {
            for (int i = 0; i < _horizontalSortedInventoryItemUiList.Count; i++)
            {
                if (_horizontalSortedInventoryItemUiList[i].gameObject.activeSelf &&
                    _horizontalSortedInventoryItemUiList[i].interactable)
                {
                    return _horizontalSortedInventoryItemUiList[i];
                }
            }
        }

        return null;
    }

    public void InvokeOpenButton()
    {
        if (_inventoryManager.isActiveAndEnabled)
        {
            inventoryOpenButton.InvokeButton();
        }
    }

    public void InvokeCloseButton()
    {
        if (_inventoryManager.isActiveAndEnabled)
        {
            inventoryCloseButton.InvokeButton();
        }
    }

    /// <summary>
    /// Does nothing while the game is TWEENING, except for the RT release check at the end, so a
    /// release is never missed. While RT is held with drawer focus, the else-if chain ignores B,
    /// Up, Down and A.
    /// </summary>
    public void UpdateInputController()
    {
        if (_gameStateManager.currentState != TG_GameStateManager.State.TWEENING)
        {
            if (_controllerInputManager.playerActions.RTButton.IsPressed 
				&& _inventoryControllerFocus == InventoryControllerFocus.DRAWER)
            {
                // On the frame RT goes down, the selected item is made non-interactable and a
                // pointer down and begin drag are simulated at its position.
                if (_controllerInputManager.playerActions.RTButton.WasPressed && !_isDragItem && _inventoryItemUISelected && _inventoryItemUISelected.gameObject.activeSelf)
                {
                    if (_eventData == null)
                    {
                        _eventData = new PointerEventData(EventSystem.current);
                    }
                    
                    _inventoryItemUISelected.interactable = false;
                    _eventData.position = _inventoryItemUISelected.transform.position;
                    _inventoryItemUISelected.OnPointerDown(_eventData);
                    _inventoryItemUISelected.OnBeginDrag(_eventData);

                    _handCursorImage.sprite = _pickUpItemHandSprite;
                    SetActiveCursorInventory();
                    _isDragItem = true;
                }

                // While dragging, the stick moves the item. _lastPosition is reset on the stick's
                // first frame, and OnDragItem fires only when the item has actually moved.
                if (_controllerInputManager.playerActions.NavigationButton.IsPressed && _isDragItem &&
                    _inventoryItemUISelected)
                {
                    if (_controllerInputManager.playerActions.NavigationButton.WasPressed)
                    {
                        _lastPosition = _inventoryItemUISelected.transform.position;
                    }

                    _inventoryItemUISelected.MoveItem(_controllerInputManager.playerActions.NavigationButton.Value * _dragSpeed);
                    if (_lastPosition != _inventoryItemUISelected.transform.position)
                    {
                        _lastPosition = _inventoryItemUISelected.transform.position;
                        _eventData.position = _lastPosition;
                        _inventoryItemUISelected?.OnDragItem(_eventData);        
                    }
                }
            }
            else if (_controllerInputManager.playerActions.BButton.WasPressed)
            {
                OnBButtonPress();
            }
            else if (_controllerInputManager.playerActions.Up.RawValue >= 0.9f
                    && _inventoryControllerFocus == InventoryControllerFocus.TRAY)
            {
                OnUpButtonPress();
            }
            else if (_controllerInputManager.playerActions.Down.RawValue >= 0.9f
                    && _inventoryControllerFocus == InventoryControllerFocus.DRAWER)
            {
                OnDownButtonPress();
            }
            else if (_controllerInputManager.playerActions.AButton.WasPressed &&
                     _inventoryControllerFocus == InventoryControllerFocus.TRAY)
            {
                _inventoryDropItemUI.InvokeProceedButton();
            }
        }

        // Ends the simulated drag, makes the item interactable again and reselects it. The cursor
        // sprite and flag are reset even if the item is gone.
        if (_controllerInputManager.playerActions.RTButton.WasReleased && _isDragItem)
        {
            if (_inventoryItemUISelected && _inventoryItemUISelected.gameObject.activeSelf)
            {
                _inventoryItemUISelected.OnEndDrag(_eventData);
                _inventoryItemUISelected.interactable = true;
                _inventoryItemUISelected.Select();
            }

            _handCursorImage.sprite = _normalHandSprite;
            _isDragItem = false;
        }
    }

    /// <summary>
    /// The cursor is shown only with a joystick. It is parented to the selected item and centred on
    /// it, and hidden when no item is selected or the selected item is inactive.
    /// </summary>
    public void SetActiveCursorInventory()
    {
        bool activeCursor = _controllerInputManager.CurrentTypeControllerState == TG_ControllerInputManager.ControllerType.JOYSTICK;
        
        if (_handCursorImage != null)
        {
            if (_inventoryItemUISelected && _inventoryItemUISelected.gameObject.activeSelf)
            {
                _handCursorImage.transform.SetParent(_inventoryItemUISelected.transform);
                _handCursorImage.rectTransform.localPosition = Vector3.zero;
                _handCursorImage.gameObject.SetActive(activeCursor);
            }
            else
            {
                _handCursorImage.gameObject.SetActive(false);
            }
        }

        _controllerInfoPanel?.SetActive(activeCursor);
    }

    /// <summary>
    /// Both panels start hidden. SetupUIJoystick or SetupUIMouseKeyboard later shows one of them.
    /// </summary>
    public void HideAllInfoPanel()
    {
        _pcInfoPanel.SetActive(false);
        _controllerInfoPanel.SetActive(false);
    }
    
    private void OnControllerChanged()
    {
        SetActiveCursorInventory();
    }
    
    /// <summary>
    /// While the inventory is open from VIEWING_GLASS, B fires the tray's discard/back button.
    /// Otherwise it presses the close button, which runs CloseDrawer.
    /// </summary>
    private void OnBButtonPress()
    {
        if (CheckOnBrewEvent())
        {
            _inventoryDropItemUI.InvokeDiscardBackButton();
        }
        else
        {
            inventoryCloseButton.InvokeButton();
        }
    }

    /// <summary>
    /// Focus moves between drawer and tray only while the inventory is open from VIEWING_GLASS and
    /// the tray holds an item.
    /// </summary>
    private void OnUpButtonPress()
    {
        if (CheckOnBrewEvent() && _inventoryDropItemUI.GetCurrentInventoryItem())
        {
            SetFocusOnController(InventoryControllerFocus.DRAWER);
        }
    }

    private void OnDownButtonPress()
    {
        if (CheckOnBrewEvent() && _inventoryDropItemUI.GetCurrentInventoryItem())
        {
            SetFocusOnController(InventoryControllerFocus.TRAY);
        }
    }

    /// <summary>
    /// With a joystick outside VIEWING_GLASS, the drawer is always focused visually, but the field
    /// still records the requested focus. For example, a droppable drop requests TRAY, so A later
    /// presses the tray's proceed button. Mouse and keyboard always get the reset layout instead.
    /// </summary>
    private void SetFocusOnController(
        InventoryControllerFocus inventoryControllerFocus)
    {
        if (_controllerInputManager.CurrentTypeControllerState ==
            TG_ControllerInputManager.ControllerType.JOYSTICK)
        {
            if (CheckOnBrewEvent())
            {
                if (inventoryControllerFocus == InventoryControllerFocus.DRAWER)
                {
                    SetFocusToDrawer();
                }
                else if (inventoryControllerFocus == InventoryControllerFocus.TRAY)
                {
                    SetFocusToTray();
                }
            }
            else
            {
                SetFocusToDrawer();
            }
            
            _inventoryControllerFocus = inventoryControllerFocus;
        }
        else
        {
            ResetUIOnMouseKeyboard();
        }
        
    }

    private void SetupUIControllerType()
    {
        if (_controllerInputManager.CurrentTypeControllerState ==
            TG_ControllerInputManager.ControllerType.JOYSTICK)
        {
            SetupUIJoystick();
        }
        else
        {
            SetupUIMouseKeyboard();
        }
    }

    /// <summary>
    /// When the inventory is open from VIEWING_GLASS, focus starts on the tray only if it already
    /// holds an item.
    /// </summary>
    public void SetupUIJoystick()
    {
        _pcInfoPanel?.SetActive(false);
        if (CheckOnBrewEvent())
        {
            if (_inventoryDropItemUI.GetCurrentInventoryItem())
            {
                SetFocusOnController(InventoryControllerFocus.TRAY);
            }
            else
            {
                SetFocusOnController(InventoryControllerFocus.DRAWER);
            }
        }
        else
        {
            SetFocusOnController(InventoryControllerFocus.DRAWER);
        }
    }

    public void SetupUIMouseKeyboard()
    {
        ResetUIOnMouseKeyboard();
    }

    public void HideHandCursorImage()
    {
        _handCursorImage.gameObject.SetActive(false);
    }
    
    /// <summary>
    /// The hand cursor is active only when a first selectable item exists, since a Unity object
    /// converts to false when null.
    /// </summary>
    private void SetFocusToDrawer()
    {
        drawerOverlayPanel.gameObject.SetActive(false);
        _controllerInfoPanel?.SetActive(true);
        _inventoryDropItemUI.SetFocusOnTray(false);

        EventSystem.current.SetSelectedGameObject(null);

        TG_InventoryItemUI firstButton = GetFirstButton();
        
        _handCursorImage.gameObject.SetActive(firstButton);

        firstButton?.Select();
    }

    /// <summary>
    /// The drawer overlay is shown while the tray has focus, and the hand cursor and controller
    /// panel are hidden.
    /// </summary>
    private void SetFocusToTray()
    {
        EventSystem.current.SetSelectedGameObject(null);
        _handCursorImage.gameObject.SetActive(false);
        drawerOverlayPanel.gameObject.SetActive(true);
        _controllerInfoPanel?.SetActive(false);
        _inventoryDropItemUI.SetFocusOnTray(true);
    }

    /// <summary>
    /// Clears the selection and gamepad visuals and shows the PC info panel instead.
    /// </summary>
    private void ResetUIOnMouseKeyboard()
    {
        EventSystem.current.SetSelectedGameObject(null);
        _handCursorImage.gameObject.SetActive(false);
        drawerOverlayPanel.gameObject.SetActive(false);
        _inventoryDropItemUI.ResetUIFocusToKeyboardMouse();
        _controllerInfoPanel?.SetActive(false);
        _pcInfoPanel?.SetActive(true);
    }

    private void InitDropItemUIButtonAction()
    {
        // The tray's back and proceed buttons both close the drawer. Discard clears the tray and
        // returns focus to the drawer.
        _inventoryDropItemUI.OnBackButtonOnclickEvent = CloseDrawer;
        _inventoryDropItemUI.OnDiscardButtonOnclickEvent = DiscardItem;
        _inventoryDropItemUI.OnProceedButtonClickEvent = CloseDrawer;
    }
    #endregion
}
