/*
 * Drives one day entry in the calendar load list. It marks the current day, blinks a hover cursor,
 * passes hover on to an assignable callback, and switches between an enabled look and a
 * greyed-out, non-clickable one. Blinking alternates FadeOutButton and FadeInButton: each waits
 * 0.9 s, sets hoverCursor's alpha instantly and starts the other, then clears its own field, so
 * the fields hold only the pending half. The hover cursor that StartBlinkingButtons shows is
 * hidden again on unhover.
 */
using System;

using System.Collections;

using System.Collections.Generic;

using DG.Tweening;

using UnityEngine;

using UnityEngine.UI;



public class TG_CalendarLoadUI : TG_Button, IBlinkable

{

    public int idxOverallList;

    public Image currentDayCursor;

    public Image hoverCursor;

    public CanvasGroup itemCanvasGroup;

    public Text dateText;

    public Action hoverAction;



    public Coroutine fadeInCoroutine = null;

    public Coroutine fadeOutCoroutine = null;



    /// <summary>
    /// These colours are serialized, so values set in the Inspector replace these defaults. Enabled
    /// is white at alpha 103/255 (about 0.4), and disabled is opaque black.
    /// </summary>
    [SerializeField] private Color enableStatusColor = new Color32(255, 255, 255, 103);

    [SerializeField] private Color disableStatusColor = new Color32(0, 0, 0, 255);



    public Image BlinkableImage { get { return currentDayCursor; } set { currentDayCursor = value; } }

    public TG_ScriptableDailyData scriptableDailyData;



    public void SetCurrentDayCursor()

    {

        currentDayCursor.gameObject.SetActive(true);

    }



    public IEnumerator FadeInButton()

    {

        yield return new WaitForSeconds(0.9f);



        hoverCursor.DOFade(1f, 0.0f).SetEase(Ease.Linear).OnComplete(() =>

        {

        }).WaitForCompletion();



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



        hoverCursor.DOFade(0f, 0.0f).SetEase(Ease.Linear).OnComplete(() =>

        {

        }).WaitForCompletion();



        fadeInCoroutine = StartCoroutine(FadeInButton());



        if (fadeOutCoroutine != null)

        {

            StopCoroutine(fadeOutCoroutine);

            fadeOutCoroutine = null;

        }

    }



    public void StartBlinkingButtons()

    {

        // A fade-out that is already waiting is stopped first, so a repeated call does not leave
        // it running beside the new one.
        hoverCursor.gameObject.SetActive(true);

        hoverCursor.DOFade(1f, 0.0f).SetEase(Ease.Linear);



        if (fadeOutCoroutine != null)

        {

            StopCoroutine(fadeOutCoroutine);

            fadeOutCoroutine = null;

        }



        fadeOutCoroutine = StartCoroutine(FadeOutButton());

    }



    /// <summary>
    /// Stops the cycle without touching the cursor's alpha, so the cursor keeps whatever value the
    /// last half set.
    /// </summary>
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



        if (hoverAction != null)

            hoverAction.Invoke();

    }



    public override void MouseUnHoverEvent()

    {

        base.MouseUnHoverEvent();



        hoverCursor.gameObject.SetActive(false);

    }



    /// <summary>
    /// Dims the whole item to 30% alpha, turns this component off and removes every click listener.
    /// SetEnableStatusButton does not add the listeners back, so the caller must register them
    /// again after enabling.
    /// </summary>
    public void SetDisableStatusButton()

    {

        itemCanvasGroup.alpha = 0.3f;

        enabled = false;

        button.onClick.RemoveAllListeners();

        button.interactable = false;

        button.targetGraphic.color = disableStatusColor;

        hoverCursor.gameObject.SetActive(false);

        currentDayCursor.gameObject.SetActive(false);

    }



    public void SetEnableStatusButton()

    {

        itemCanvasGroup.alpha = 1f;

        enabled = true;

        button.interactable = true;

        button.targetGraphic.color = enableStatusColor;

    }

}
