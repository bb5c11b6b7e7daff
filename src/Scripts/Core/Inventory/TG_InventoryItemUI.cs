/*
 * Turns one inventory item into a draggable UI button that shows the item's sprite, outlines it on
 * hover or selection, and follows the pointer while dragged. The owner calls
 * SetBoundRectTransform, InitInventoryItemData and InitInventoryItemEvent to supply the drawer
 * rect, the starting parent and the callbacks. On every drag move the item checks whether the
 * pointer is over an object tagged DroppableInventory. EndDrag then either hides the item as
 * dropped or returns it to its starting parent. The cursor image and the outline are both governed
 * by the changeCursor and pointerDrag flags.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class TG_InventoryItemUI : DraggableButtonUI
{
    public static string DROPPABLE_INVENTORY_TAG = "DroppableInventory";

    private Action<TG_InventoryItemUI> OnSelectedEvent;
    private Action<TG_InventoryItemUI> OnBeginDragEvent;
    private Action<TG_InventoryItemUI> OnEndDragEvent;
    private Action OnDroppableEvent;
    private Action OnUnDroppableEvent;
    private Action<bool, TG_InventoryItemUI> OnDropEvent;

    [SerializeField] private TG_InventoryItem _inventoryItem;
    public TG_InventoryItem InventoryItem => _inventoryItem;

    protected override void Awake()
    {
        base.Awake();
        _controllerInputManager = TG_ControllerInputManager.Instance;
        // Instantiating the material gives this button its own copy, so changing the outline alpha
        // leaves other images that share the original untouched; ShowOutline depends on this field
        // being set first.
        _itemMaterial = Instantiate(_itemImage.material);
        _itemImage.material = _itemMaterial;
        ShowOutline(false);
    }

    private void OnApplicationFocus(bool hasFocus)
    {
        // Losing focus in the middle of a drag ends it as a release would, so the item is not left
        // reparented and semi-transparent.
        if (hasFocus) return;
        if (!pointerDrag) return;
        EndDrag();
    }

    private static readonly int OUTLINE_ALPHA = Shader.PropertyToID("_OutlineAlpha");
    private Material _itemMaterial;

    [SerializeField]
    private Texture2D _pickItemCursor;
    [SerializeField]
    private Texture2D _pickUpItemCursor;
    private TG_ControllerInputManager _controllerInputManager;
    [SerializeField]
    private Transform _dummyTransform;
    public Transform DummyTransform
    {
        get => _dummyTransform;
        set => _dummyTransform = value;
    }

    [SerializeField] 
    private Image _itemImage;

    [SerializeField]
    private float _defaultItemSize = 4f;

    [SerializeField]
    private float _onPickUpItemSize = 6f;

    [SerializeField]
    private RectTransform _insideDrawerRectTransform;
    
    private Vector2 lastPosition;
    private TG_InventoryItemUI selectedItem;
    private bool dropable;
    private Transform originalRootTransform;
    private bool changeCursor;

    /// <summary>
    /// Fallback size in canvas units, used only when the image has no sprite.
    /// </summary>
    private Vector2 DEFAULT_SIZEITEM = new Vector2(100, 100);

    private GraphicRaycaster _graphicRaycaster;

    public void SetBoundRectTransform(RectTransform rectTransform)
    {
        _insideDrawerRectTransform = rectTransform;
    }

    public void InitInventoryItemData(TG_InventoryItem item, Action<TG_InventoryItem> onClickAction)
    {
        onClick.AddListener(() => { onClickAction.Invoke(item); });

        SetInventoryItemData(item);
        // The parent is recorded here, so this must run while the button sits in its slot; EndDrag
        // and RefreshButton reparent back to it.
        originalRootTransform = _rectTransform.parent;
    }

    public void InitInventoryItemEvent(Action<TG_InventoryItemUI> onBeginDrag,
        Action<TG_InventoryItemUI> onEndDrag,
        Action<TG_InventoryItemUI> onSelected,
        Action onDroppable, Action onUnDroppable,
        Action<bool, TG_InventoryItemUI> onDrop)
    {
        OnSelectedEvent = onSelected;
        OnBeginDragEvent = onBeginDrag;
        OnEndDragEvent = onEndDrag;
        OnDropEvent = onDrop;
        OnDroppableEvent = onDroppable;
        OnUnDroppableEvent = onUnDroppable;
    }

    public void SetInventoryItemData(TG_InventoryItem item)
    {
        // A null item leaves the previous data and image size unchanged.
        if (!item) return;
        _inventoryItem = item;
        _itemImage.sprite = item.ItemSprite;
        SetImageSize(_defaultItemSize);
    }

    public override void OnPointerDown(PointerEventData eventData)
    {
        if (eventData.button != PointerEventData.InputButton.Left) return;
        // Captured on press, before any drag, so EndDrag and ResetToLastPositionWhenOutsideDrawer
        // can return the item to where it started.
        lastPosition = _rectTransform.anchoredPosition;
        base.OnPointerDown(eventData);
    }

    public override void OnPointerUp(PointerEventData eventData)
    {
        // Runs on every release, with or without a drag; OnEndDrag also calls EndDrag, and
        // dropable has already been cleared by whichever call ran first.
        EndDrag();
    }

    public override void OnPointerEnter(PointerEventData eventData)
    {
        if (eventData.button != PointerEventData.InputButton.Left) return;
        // The pick cursor is shown only when nothing is being dragged over this button.
        if (eventData.pointerDrag == null)
        {
            ChangeCursor();
        }

        base.OnPointerEnter(eventData);
    }

    public override void OnPointerExit(PointerEventData eventData)
    {
        base.OnPointerExit(eventData);
        ResetCursor();
    }

    public override void OnBeginDrag(PointerEventData eventData)
    {
        if (eventData.button != PointerEventData.InputButton.Left) return;
        pointerDrag = true;
        dropable = false;
        
        // Moving the item to the drawer's grandparent takes it out of the drawer hierarchy while
        // dragged, so the bound rect must have two ancestors.
        transform.SetParent(_insideDrawerRectTransform.parent.parent);
        _canvasGroup.alpha = .6f;
        // Letting raycasts pass through the dragged item lets CheckDroppableArea see what lies
        // beneath it.
        _canvasGroup.blocksRaycasts = false;
        OnBeginDragEvent?.Invoke(this);
        SetImageSize(_onPickUpItemSize);
    }

    public override void OnDrag(PointerEventData eventData)
    {
        if (eventData.button != PointerEventData.InputButton.Left) return;
        // The delta is in screen pixels; dividing by the scale factor converts it to canvas units,
        // so 20 px at a scale factor of 2 becomes 10.
        MoveItem(eventData.delta / _canvas.scaleFactor);
        OnDragItem(eventData);
    }

    public void OnDragItem(PointerEventData eventData)
    {
        if (eventData.button != PointerEventData.InputButton.Left) return;
        pointerDrag = true;
        // Re-evaluated on every move, so exactly one of the two events fires each time.
        dropable = CheckDroppableArea(eventData);
        if (dropable)
        {
            OnDroppableEvent?.Invoke();
        }
        else
        {
            OnUnDroppableEvent?.Invoke();
        }

    }

    public override void OnEndDrag(PointerEventData eventData)
    {
        EndDrag();
    }

    private void EndDrag()
    {
        transform.SetParent(originalRootTransform);

        if (dropable)
        {
            // A dropped item is put back at its press position before being hidden, so it
            // reappears in its slot if shown again.
            _rectTransform.anchoredPosition = lastPosition;
            gameObject.SetActive(false);
        }
        else
        {
            ResetToLastPositionWhenOutsideDrawer();
        }

        // The drop callback receives the result before dropable is cleared below.
        OnDropEvent?.Invoke(dropable, this);
        OnEndDragEvent?.Invoke(this);
        dropable = false;
        ResetButton();
    }

    private void ResetToLastPositionWhenOutsideDrawer()
    {
        // An item released inside the drawer keeps its new position; outside it, the item snaps
        // back.
        if (!RectTransformExtensions.CheckInsideAnother(_rectTransform, _insideDrawerRectTransform))
        {
            _rectTransform.anchoredPosition = lastPosition;
        }
    }

    public void RefreshButton()
    {
        ResetButton();
        transform.SetParent(originalRootTransform);
        ResetToLastPositionWhenOutsideDrawer();
    }

    private void ResetButton()
    {
        EnsureComponent();
        SetImageSize(_defaultItemSize);
        _canvasGroup.alpha = 1f;
        _canvasGroup.blocksRaycasts = true;
        pointerDrag = false;
        ResetCursor();
    }

    private bool CheckDroppableArea(PointerEventData eventData)
    {
        if (_controllerInputManager.CurrentTypeControllerState == TG_ControllerInputManager.ControllerType.JOYSTICK)
        {
            // With a joystick, the code raycasts the canvas's GraphicRaycaster itself, fetching it
            // once and caching it, and only the first hit's tag decides the result.
            var results = new System.Collections.Generic.List<RaycastResult>();
            if(!_graphicRaycaster)
            {
                _graphicRaycaster = _canvas.GetComponent<GraphicRaycaster>();
            }
            
            _graphicRaycaster.Raycast(eventData, results);

            if (results.Count > 0)
            {
                var raycastResult = results[0];
                return raycastResult.gameObject.CompareTag(DROPPABLE_INVENTORY_TAG);
            }

            return false;
        }
        else
        {
            // Otherwise the event system's current raycast is used, and no hit counts as not
            // droppable.
            var raycastResult = eventData.pointerCurrentRaycast;
            var obj = raycastResult.gameObject;

            return obj && obj.CompareTag(DROPPABLE_INVENTORY_TAG);
        }
    }

    private void ChangeCursor()
    {
        _controllerInputManager.SetCurrentCursorImage(_pickItemCursor, _pickUpItemCursor);
        changeCursor = true;
        ShowOutline(true);
    }

    private void ResetCursor()
    {
        // During a drag the cursor and outline stay; ResetButton clears pointerDrag before calling
        // this, so they reset when the drag ends.
        if (changeCursor && !pointerDrag)
        {
            _controllerInputManager.ResetCursorImage();
            changeCursor = false;
            ShowOutline(false);
        }
    }

    public override void OnSelect(BaseEventData eventData)
    {
        base.OnSelect(eventData);
        // Becoming the last sibling draws the selected item above the other items.
        transform.SetAsLastSibling();
        OnSelectedEvent?.Invoke(this);

        ShowOutline(true);
    }

    public override void OnDeselect(BaseEventData eventData)
    {
        base.OnDeselect(eventData);
        ShowOutline(false);
    }

    private void SetImageSize(float scale)
    {
        if (_itemImage.sprite)
        {
            // Size scales from the sprite's native size: a 32x32 sprite becomes 128x128 at the
            // default 4, or 192x192 at the pick-up 6.
            _itemImage.SetNativeSize();
            _itemImage.rectTransform.sizeDelta *= scale;
        }
        else
        {
            _itemImage.rectTransform.sizeDelta = DEFAULT_SIZEITEM;
        }
    }

    private void ShowOutline(bool show)
    {
        // The outline is either fully on (alpha 1) or off (alpha 0) on this button's own material.
        _itemMaterial.SetFloat(OUTLINE_ALPHA, show ? 1 : 0);
    }

}
