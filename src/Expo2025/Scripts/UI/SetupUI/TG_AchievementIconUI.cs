/*
 * Makes an achievement icon's hover cursor blink while the pointer is over it, and hides the
 * cursor when the pointer leaves. StartBlinkingButtons shows the cursor and starts FadeOutButton.
 * The two coroutines then start each other in turn, and each clears its own stored handle, so the
 * cursor alternates between fully shown and hidden every 0.9 seconds. StopBlinkingButtons ends the
 * chain.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class TG_AchievementIconUI : TG_Button, IBlinkable
{
    public Image hoverCursor;
    public Image achievementImage;
    public TG_AchievementData achievementData;
    public bool unclocked;
    public System.Action hoverAction;


    public Coroutine fadeInCoroutine;
    public Coroutine fadeOutCoroutine;

    public Image BlinkableImage { get => hoverCursor; set => hoverCursor = value; }

    public IEnumerator FadeInButton()
    {
        yield return new WaitForSeconds(0.9f);
        hoverCursor.DOFade(1, 0).SetEase(Ease.Linear).OnComplete(() => { }).WaitForCompletion();
        // Starts the opposite half-cycle first, then stops and clears this coroutine's handle, so
        // the fields hold only the coroutine that is still live.
        fadeOutCoroutine = StartCoroutine(FadeOutButton());
        if (fadeInCoroutine != null)
        {
            StopCoroutine(fadeInCoroutine);
            fadeInCoroutine = null;
        }
    }

    public IEnumerator FadeOutButton()
    {
        yield return new WaitForSeconds(0.9f);
        hoverCursor.DOFade(0, 0).SetEase(Ease.Linear).OnComplete(() => { }).WaitForCompletion();
        fadeInCoroutine = StartCoroutine(FadeInButton());
        if (fadeOutCoroutine != null)
        {
            StopCoroutine(fadeOutCoroutine);
            fadeOutCoroutine = null;
        }
    }

    public void StartBlinkingButtons()
    {
        hoverCursor.gameObject.SetActive(true);
        hoverCursor.DOFade(1, 0).SetEase(Ease.Linear);
        if (fadeOutCoroutine != null)
        {
            StopCoroutine(fadeOutCoroutine);
            fadeOutCoroutine = null;
        }
        fadeOutCoroutine = StartCoroutine(FadeOutButton());
    }

    public void StopBlinkingButtons()
    {
        if (fadeInCoroutine != null)
        {
            StopCoroutine(fadeInCoroutine);
            fadeInCoroutine = null;
        }
        if (fadeOutCoroutine != null)
        {
            StopCoroutine(fadeOutCoroutine);
            fadeOutCoroutine = null;
        }
    }

    protected override void MouseHoverEvent()
    {
        base.MouseHoverEvent();
        // Stopping first keeps a second chain from running beside an existing one. Restarting
        // means each new hover begins with the cursor shown for a full 0.9 seconds.
        StopBlinkingButtons();
        StartBlinkingButtons();

        if (hoverAction != null)
        {
            hoverAction();
        }
    }

    public override void MouseUnHoverEvent()
    {
        base.MouseUnHoverEvent();
        // Hiding the cursor before stopping leaves it invisible even if the last step had made it
        // opaque.
        hoverCursor.gameObject.SetActive(false);
        StopBlinkingButtons();
    }
}
