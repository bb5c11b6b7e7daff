/*
 * Option menu row holding a main button, plus and minus buttons, a value text and a slider, whose
 * click handlers callers wire through the Init methods. Hovering shows the arrow cursor and, when
 * moveOnHover is set, tweens the text rect narrower by hoverOffset. Leaving or clicking hides the
 * cursor and tweens the rect back to the width captured in Start.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class TG_OptionButtonContent : TG_UIMenuContent
{
    public Button         buttonComponent;
    public Button         plusButton;
    public Button         minusButton;
    public Text           textValue;
    public Slider         sliderValue;

    [Header("move on hover stuff")]
    public bool           moveOnHover;
    public float          initialWidth;
    public float          hoverOffset;
    public RectTransform  textRextTransform;

    private bool          initialized;
    
    private void Start()
    {
        if (moveOnHover && !initialized)
        {
            // Captured only once. With moveOnHover off, the inspector value of initialWidth stays.
            initialWidth = textRextTransform.rect.width;
            initialized  = true;
        }
    }

    public override void EventHoverMouse()
    {
        base.EventHoverMouse();
        
        Color tempArrowCursorColor = arrowCursor.color;
        tempArrowCursorColor.a = 1;
        arrowCursor.color = tempArrowCursorColor;
        
        if (moveOnHover)
        {
            // Kills any running size tween first so the enter and exit tweens don't fight over the
            // rect.
            textRextTransform
                .DOKill();
            
            // The true flag runs the tween independently of Time.timeScale, so it still animates
            // while the game is paused. Example: initialWidth 200 and hoverOffset 20 tween the
            // width to 180 over 0.3 seconds.
            textRextTransform
                .DOSizeDelta(new Vector2(initialWidth - hoverOffset, textRextTransform.sizeDelta.y), 0.3f)
                .SetUpdate(UpdateType.Normal, true);
                
        }
    }

    public override void EventExitMouse()
    {
        Color tempArrowCursorColor = arrowCursor.color;
        tempArrowCursorColor.a = 0;
        arrowCursor.color = tempArrowCursorColor;
        if (moveOnHover)
        {
            textRextTransform
                .DOKill();
            
            textRextTransform
                .DOSizeDelta(new Vector2(initialWidth, textRextTransform.sizeDelta.y), 0.3f)
                .SetUpdate(UpdateType.Normal, true);
                
        }
    }

    public virtual void InitButton(Action action)
    {
        // Clearing first keeps repeated calls from stacking handlers. The click sound is added
        // before the action so it plays first, and the plus and minus methods follow the same
        // pattern.
        buttonComponent.onClick.RemoveAllListeners();
        buttonComponent.onClick.AddListener(TG_AudioManager.Instance.PlayButtonClickSFX);
        buttonComponent.onClick.AddListener(delegate
        {
            action();
        });
    }

    public virtual void InitMinusButton(Action action)
    {
        minusButton.onClick.RemoveAllListeners();
        minusButton.onClick.AddListener(TG_AudioManager.Instance.PlayButtonClickSFX);
        minusButton.onClick.AddListener(delegate
        {
            action();
        });
    }

    public virtual void InitPlusButton(Action action)
    {
        plusButton.onClick.RemoveAllListeners();
        plusButton.onClick.AddListener(TG_AudioManager.Instance.PlayButtonClickSFX);
        plusButton.onClick.AddListener(delegate
        {
            action();
        });
    }
    
    public override void ButtonOnClickEvent()
    {
        base.ButtonOnClickEvent();
        if (moveOnHover)
        {
            // Restores the text width and hides the arrow cursor right after a click, even while
            // the pointer is still over the row.
            EventExitMouse();
        }
    }
}
