/*
 * Holds a calendar entry's day text, button and save time text; its pointer handlers are empty.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class TG_CalendarContent : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public Text dayText;
    public Button button;
    public Text saveTimeText;

    public void OnPointerEnter(PointerEventData eventData)
    {
    }

    public void OnPointerExit(PointerEventData eventData)
    {
    }
}
