/*
 * Tracks whether the pointer is over this UI element; EventSystem enter and exit callbacks set the
 * flag, and GetPointerStatus reads it.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class RawImageInteractionLatteArt : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    private bool pointerEnterStatus;

    public void OnPointerEnter(PointerEventData eventData)
    {
        pointerEnterStatus = true;
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        pointerEnterStatus = false;
    }

    public bool GetPointerStatus()
    {
        return pointerEnterStatus;
    }
}
