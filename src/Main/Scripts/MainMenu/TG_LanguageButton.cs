/*
 * Makes one language entry switch the localizer to its language as soon as it is pointed at or
 * selected, then raises onSelectedEvent. Leaving the entry or deselecting it calls OnExit, which
 * does nothing, so the language stays as it was.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class TG_LanguageButton : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, ISelectHandler, IDeselectHandler
{
    /// <summary>
    /// Index into TG_Static.languageList.
    /// </summary>
    public int langIdx = 0;
    public Button button;

    public event Action onSelectedEvent;

    public void OnDeselect(BaseEventData eventData)
    {
        OnExit();
    }

    public void OnSelect(BaseEventData eventData)
    {
        OnHover();
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        OnHover();
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        OnExit();
    }

    public void OnHover()
    {
        TG_Static.localizer.ChangeLanguage(TG_Static.languageList[langIdx]);
        // Subscribers are notified after the language has already changed.
        onSelectedEvent();
    }

    public void OnExit()
    {

    }
}
