/*
 * Wraps a UI Button and routes pointer and selection events through virtual hooks before raising
 * public events. Hover and select both go to MouseHoverEvent, while exit and deselect both go to
 * MouseUnHoverEvent, so mouse and controller focus are handled the same way. The hover sound plays
 * only for joystick input, and the click sound plays on pointer clicks. Start calls Init, which
 * takes the Button from the same GameObject when none is assigned.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class TG_Button : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, ISelectHandler, IDeselectHandler, IPointerClickHandler
{
    public Button button;

    public int indexButton;

    /// <summary>
    /// Toggles interactable, which greys the button out, while EnabledButton turns the component
    /// itself on or off.
    /// </summary>
    public bool Interactable {
        get { return button.interactable; }
        set { button.interactable = value; }
    }

    public bool EnabledButton
    {
        get { return button.enabled; }
        set { button.enabled = value; }
    }

    public event System.Action PointerEnterEvent; // Events
    public event System.Action PointerExitEvent; // Events
    public event System.Action SelectEvent; // Events
    public event System.Action DeselectEvent; // Events
    public event System.Action PointerClickEvent;

    void Start()
    {
        Init();
    }

    public virtual void Init()
    {
        if (button == null)
        {
            button = GetComponent<Button>();
        }
    }
    
    public void OnPointerEnter(PointerEventData eventData)
    {
        MouseHoverEvent();
        PointerEnterEvent?.Invoke();
    }
    public void OnPointerExit(PointerEventData eventData)
    {
        MouseUnHoverEvent();
        PointerExitEvent?.Invoke();
    }
    public void OnSelect(BaseEventData eventData)
    {
        MouseHoverEvent();
        SelectEvent?.Invoke();
    }
    public void OnDeselect(BaseEventData eventData)
    {
        MouseUnHoverEvent();
        DeselectEvent?.Invoke();
    }
    /// <summary>
    /// Submit from a keyboard or controller does not reach IPointerClickHandler, so this sound and
    /// event follow pointer clicks only.
    /// </summary>
    public void OnPointerClick(PointerEventData eventData)
    {
        ButtonOnClickEvent();
        PointerClickEvent?.Invoke();
    }

    protected virtual void MouseHoverEvent()
    {
        if(TG_GenericSingelton<TG_ControllerInputManager>.Instance.CurrentTypeControllerState == TG_ControllerInputManager.ControllerType.JOYSTICK)
            TG_GenericSingelton<TG_AudioManager>.Instance.PlayButtonHoverSFX();
    }

    public virtual void MouseUnHoverEvent()
    {
    }
    
    public void SetMenuIndex(int index)
    {
        indexButton = index;
    }

    /// <summary>
    /// Passing true first removes the listeners that were added at runtime; UnityEvent keeps the
    /// ones set in the inspector.
    /// </summary>
    public void AddButtonOnClick(System.Action action, bool removeAllListeners = false)
    {
        if(removeAllListeners) button.onClick.RemoveAllListeners();
        button.onClick.AddListener(() => 
        { 
            action(); 
        });
    }

    public virtual void ButtonOnClickEvent()
    {
        TG_GenericSingelton<TG_AudioManager>.Instance.PlayButtonClickSFX();
    }

    /// <summary>
    /// Does nothing unless a joystick is in use; it also calls the button's own OnSelect directly,
    /// with no event data.
    /// </summary>
    public void SelectButton()
    {
        if (TG_GenericSingelton<TG_ControllerInputManager>.Instance.CurrentTypeControllerState == TG_ControllerInputManager.ControllerType.JOYSTICK)
        {
            button.Select();
            button.OnSelect(null);
        }
    }

    public void InvokeButton()
    {
        button.InvokeButton();
    }
}
