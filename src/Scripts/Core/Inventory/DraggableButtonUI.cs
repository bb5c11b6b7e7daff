/*
 * Selectable that invokes onClick on a left click or a submit while it is active and interactable;
 * the drag handlers do nothing here and are virtual for derived classes, and EnsureComponent, run
 * in Awake, finds or adds the RectTransform, CanvasGroup and parent Canvas.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;

// A button that can also be dragged about its canvas.
public class DraggableButtonUI : Selectable, IPointerClickHandler, ISubmitHandler, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    public UnityEvent onClick = new UnityEvent();

    /// <summary>
    /// While true, a pointer click does not invoke onClick; this class never sets it.
    /// </summary>
    protected bool pointerDrag;
    // held by the prefab: an item made in the closed drawer is set up before it wakes
    [SerializeField] protected RectTransform _rectTransform;
    protected CanvasGroup _canvasGroup;
    protected Canvas _canvas;

    public RectTransform RectTransform => _rectTransform;

    protected override void Awake()
    {
        base.Awake();
        EnsureComponent();
    }

    protected void EnsureComponent()
    {
        if (!_rectTransform)
        {
            _rectTransform = GetComponent<RectTransform>();
        }
        if (!_canvasGroup)
        {
            _canvasGroup = GetComponent<CanvasGroup>();
            if (!_canvasGroup)
            {
                // Added when missing, so after this step _canvasGroup is not null.
                _canvasGroup = gameObject.AddComponent<CanvasGroup>();
            }
        }
        if (!_canvas)
        {
            // Stays null when no parent has a Canvas, and is looked up again on the next call.
            _canvas = GetComponentInParent<Canvas>();
        }
    }

    public void MoveItem(Vector2 delta)
    {
        _rectTransform.anchoredPosition += delta;
    }

    public virtual void OnPointerClick(PointerEventData eventData)
    {
        if (eventData.button == PointerEventData.InputButton.Left && !pointerDrag && IsActive() && IsInteractable())
        {
            onClick.Invoke();
        }
    }

    public virtual void OnSubmit(BaseEventData eventData)
    {
        // Unlike a click, submit does not check pointerDrag.
        if (IsActive() && IsInteractable())
        {
            onClick.Invoke();
        }
    }

    public virtual void OnBeginDrag(PointerEventData eventData)
    {
    }

    public virtual void OnDrag(PointerEventData eventData)
    {
    }

    public virtual void OnEndDrag(PointerEventData eventData)
    {
    }
}
