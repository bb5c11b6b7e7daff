using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// An entry of a menu list (options, pause): its arrow cursor shows on hover, by pointer or selection,
/// and a click or submit runs ButtonOnClickEvent. arrayIdx is its place in the list.
/// </summary>
public class TG_UIMenuContent : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, ISelectHandler,
    IDeselectHandler, IPointerClickHandler, ISubmitHandler
{
    public Image arrowCursor;
    public int arrayIdx;

    public virtual void EventHoverMouse()
    {
        if (TG_GenericSingelton<TG_ControllerInputManager>.Instance.CurrentTypeControllerState ==
            TG_ControllerInputManager.ControllerType.JOYSTICK)
        {
            TG_GenericSingelton<TG_AudioManager>.Instance.PlayButtonHoverSFX();
        }
    }

    public virtual void EventExitMouse()
    {
    }

    public virtual void ButtonOnClickEvent()
    {
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        EventHoverMouse();
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        EventExitMouse();
    }

    public void OnSelect(BaseEventData eventData)
    {
        EventHoverMouse();
    }

    public void OnDeselect(BaseEventData eventData)
    {
        EventExitMouse();
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        ButtonOnClickEvent();
    }

    public void OnSubmit(BaseEventData eventData)
    {
        ButtonOnClickEvent();
    }
}
