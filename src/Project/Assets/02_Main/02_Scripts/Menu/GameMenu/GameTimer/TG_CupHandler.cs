/*
 * Swaps a UI image between a hover and a normal sprite as the pointer enters and leaves, and
 * passes press and release on to a look-to-mouse component. On release it also plays a sound clip
 * through the audio manager singleton, and it does so before forwarding the release.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class TG_CupHandler : MonoBehaviour, IPointerUpHandler, IPointerDownHandler, IPointerEnterHandler, IPointerExitHandler
{
    public TG_LookToMouse lookToMouseComp;
    [SerializeField] private Image cupHandleImage;
    [SerializeField] private Sprite hoverImage;
    [SerializeField] private Sprite unHoverImage;
    [SerializeField] private AudioClip glassDropSFX;

    private bool onEnter;
    private const float CUP_BASIC_SCALE = 3f;

    public void OnPointerDown(PointerEventData eventData)
    {
        lookToMouseComp.OnButtonDown();
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        cupHandleImage.sprite = hoverImage;
        // Resetting to the sprite's pixel size before scaling keeps repeated enter and exit events
        // from compounding the size: a 40x20 sprite always becomes 120x60.
        cupHandleImage.SetNativeSize();
        cupHandleImage.rectTransform.sizeDelta *= CUP_BASIC_SCALE;
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        cupHandleImage.sprite = unHoverImage;
        cupHandleImage.SetNativeSize();
        // Same reset-then-scale as on enter, so both sprites display at three times their native
        // size.
        cupHandleImage.rectTransform.sizeDelta *= CUP_BASIC_SCALE;

    }

    public void OnPointerUp(PointerEventData eventData)
    {
        TG_GenericSingelton<TG_AudioManager>.Instance.PlaySfx(glassDropSFX, false, false, -1f);
        lookToMouseComp.OnButtonUp();
    }
}
