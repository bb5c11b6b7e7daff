/*
 * Animates a main-menu button's highlight and routes its events. Pointer enter and UI selection
 * both call MouseHover, while pointer exit and deselection call MouseUnHover. Click and submit
 * call the overridable ButtonOnClickEvent. Awake captures the rest positions and the arrow's
 * opaque and transparent colors once, and every tween uses them as targets. InitButton separately
 * wires the Button's onClick so the click sound plays before the caller's action.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class TG_MainMenuButton : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, ISelectHandler,
    IDeselectHandler, IPointerClickHandler, ISubmitHandler
{
    public Button button;
    public Text textComponentToMove;
    public CanvasGroup canvasGroupButton;

    public Image arrowImage;
    [SerializeField] protected float offsetAnimation = 20;
    [SerializeField] Color zeroAlpha;
    [SerializeField] Color oneAlpha;
    public int menuIdx;
    public Vector3 buttonPos;
    public Vector3 arrorwPos;
    public Vector3 textPos;
    /// <summary>
    /// When false the whole button slides and the arrow shifts; when true only the label's anchored
    /// position slides.
    /// </summary>
    public bool newMove = false;
    protected bool initialized = false;

    public virtual void Awake()
    {
        // The guard lets the hover methods call Awake early without re-capturing rest positions
        // that may already be mid-tween.
        if (!initialized)
        {
            zeroAlpha = new Color(arrowImage.color.r, arrowImage.color.g, arrowImage.color.b, 0);
            oneAlpha = new Color(arrowImage.color.r, arrowImage.color.g, arrowImage.color.b, 1);

            buttonPos = button.transform.localPosition;
            arrorwPos = arrowImage.transform.localPosition;
            textPos = textComponentToMove.rectTransform.anchoredPosition;
            initialized = true;
        }
    }

    public virtual void MouseHover()
    {
        if (button.interactable)
        {
            if (!initialized)
            {
                Awake();
            }

            // The hover sound plays only under joystick control, so mouse hovers are silent.
            if (TG_GenericSingelton<TG_ControllerInputManager>.Instance.CurrentTypeControllerState ==
                TG_ControllerInputManager.ControllerType.JOYSTICK)
            {
                TG_GenericSingelton<TG_AudioManager>.Instance.PlayButtonHoverSFX();
            }

            arrowImage.color = oneAlpha;
            if (!newMove)
            {
                // Killing the running tween stops a quick enter then exit from leaving two tweens
                // fighting over X. For example, with offset 20 and rest x 100, the button eases to
                // 80 over 0.3 seconds while the arrow jumps straight to its rest x plus 20.
                button.transform.DOKill();
                button.transform.DOLocalMoveX(buttonPos.x - offsetAnimation, 0.3f);

                Vector3 temp = arrowImage.transform.localPosition;
                temp.x = arrorwPos.x + offsetAnimation;
                arrowImage.transform.localPosition = temp;
            }
            else
            {
                textComponentToMove.rectTransform.DOKill();
                textComponentToMove.rectTransform.DOAnchorPosX(textPos.x - offsetAnimation, 0.3f);
            }
        }
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        MouseHover();
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        MouseUnHover();
    }

    public virtual void MouseUnHover()
    {
        // There is no interactable check here, so a disabled button still returns to rest.
        if (!initialized)
        {
            Awake();
        }

        arrowImage.color = zeroAlpha;

        if (!newMove)
        {
            button.transform.DOKill();
            button.transform.DOLocalMoveX(buttonPos.x, 0.3f);

            Vector3 temp = arrowImage.transform.localPosition;
            temp.x = arrorwPos.x;
            arrowImage.transform.localPosition = temp;
        }
        else
        {
            textComponentToMove.rectTransform.DOKill();
            textComponentToMove.rectTransform.DOAnchorPosX(textPos.x, 0.3f);
        }
    }

    public void SetMenuIndex(int index)
    {
        menuIdx = index;
    }

    public virtual void InitButton(Action action)
    {
        // Clearing first means repeated calls replace the handlers instead of stacking them, and
        // the click sound is registered ahead of the action.
        button.onClick.RemoveAllListeners();
        button.onClick.AddListener(TG_GenericSingelton<TG_AudioManager>.Instance.PlayButtonClickSFX);
        button.onClick.AddListener(() => { action.Invoke(); });
    }

    public void SetAlphaButtonGroup(float alpha)
    {
        if (canvasGroupButton)
        {
            canvasGroupButton.alpha = alpha;
        }
        else if (button)
        {
            // Without an assigned group, one is added to the button's object and cached for later
            // calls. If there is no button either, nothing happens.
            canvasGroupButton = button.gameObject.AddComponent<CanvasGroup>();
            canvasGroupButton.alpha = alpha;
        }
    }

    public void OnSelect(BaseEventData eventData)
    {
        MouseHover();
    }

    public void OnDeselect(BaseEventData eventData)
    {
        MouseUnHover();
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        ButtonOnClickEvent();
    }

    /// <summary>
    /// This is empty here, so click and submit do nothing unless a subclass overrides it.
    /// </summary>
    public virtual void ButtonOnClickEvent()
    {
    }

    public void OnSubmit(BaseEventData eventData)
    {
        ButtonOnClickEvent();
    }
}
