/*
 * Drives a loading overlay made of an outer canvas group, a black cover and a loading layer. Init
 * must run first, because it caches the outer canvas group that both transitions fade. Transition
 * in fades the overlay in, shows the loading layer and lifts the black cover. Transition out
 * lowers the cover, resets the layout, fades the overlay out and deactivates it.
 * ConfigLoadingScreen decides whether the progress text, the info panel and the cover are shown.
 * All fades use SetUpdate(true), so they run on unscaled time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;

public class TG_TransitionController : MonoBehaviour
{
    private CanvasGroup canvasGroup;

    [SerializeField]
    private CanvasGroup blackCanvasGroup;

    /*
    * This canvas group will control loading.
    */
    [SerializeField]
    private CanvasGroup loadingCanvasGroup;

    /*
    * Parent panel of loading progress, hidden when press any key shows
    */
    [SerializeField]
    private GameObject loadingProgressPanel;

    /*
    * Bottom text panel
    */
    [SerializeField]
    private GameObject bottomTextPanel;

    /*
    * Press any key panel, hide when show infromation
    */
    [SerializeField]
    private GameObject pressAnyKeyPanel;

    /*
    * Loading text text.
    */
    [SerializeField]
    private Text loadingText;

    [SerializeField]
    private TG_PressAnyBlinkTextUI pressAnyBlinkTextUI;

    [SerializeField]
    private Animator loadingAnimation;

    [SerializeField]
    private TG_LoadingInfoManager loadingInfoManager;

    public void Init()
    {
        canvasGroup = this.gameObject.GetComponent<CanvasGroup>();
        ConfigLoadingScreen();
    }

    /// <summary>
    /// Fades the overlay in over fadeInTime, then fades the black cover out over 0.6 seconds before
    /// calling onComplete.
    /// </summary>
    public IEnumerator StartTransitionIn (float fadeInTime = 0.6f, Action onComplete = null)
    {
        canvasGroup.alpha = 0;
        this.gameObject.SetActive(true);
        yield return canvasGroup.DOFade(1, fadeInTime).SetUpdate(true).WaitForCompletion();
        loadingCanvasGroup.alpha = 1;

        yield return blackCanvasGroup.DOFade(0, 0.6f).SetUpdate(true).WaitForCompletion();

        onComplete?.Invoke();
    }

    /// <summary>
    /// The layout is reset while the cover is opaque. One frame passes before onComplete, and the
    /// object is deactivated after the callback.
    /// </summary>
    public IEnumerator StartTransitionOut (float fadeOutTime = 0.3f, Action onComplete = null)
    {
        canvasGroup.alpha = 1;
        this.gameObject.SetActive(true);

        yield return blackCanvasGroup.DOFade(1, 0.6f).SetUpdate(true).WaitForCompletion();

        ConfigLoadingScreen();

        yield return canvasGroup.DOFade(0, fadeOutTime).SetUpdate(true).WaitForCompletion();

        yield return null;
        
        onComplete?.Invoke();

        this.gameObject.SetActive(false);

        pressAnyBlinkTextUI.StopFadeText();
    }

    public void ConfigLoadingScreen(bool showProgress = false, bool showInformation = false)
    {
        pressAnyKeyPanel.SetActive(false);
        // == binds tighter than the non-short-circuit |, so this test means showInformation or
        // showProgress. If either is set, the cover goes up and the loading layer is hidden;
        // otherwise the reverse.
        if(showInformation | showProgress == true)
        {
            blackCanvasGroup.alpha = 1;
            loadingCanvasGroup.alpha = 0; //Loading
            
        }
        else
        {
            blackCanvasGroup.alpha = 0;
            loadingCanvasGroup.alpha = 1; //Loading
        }

        bottomTextPanel.SetActive(showProgress);

        if(showInformation)
        {
            loadingInfoManager.GenerateLoadingInfo();
        }
        else
        {
            loadingInfoManager.loadingInfoUIManager.SetActiveLoadingPanel(false);
        }

        if(showProgress)
        {
            loadingProgressPanel.SetActive(true);
            pressAnyBlinkTextUI.SetTextLocalization();
            DOLoadingAnimationText();
        }
        else
        {
            StopLoadingAnimationText();
        }
    }

    /// <summary>
    /// DOText adds the dots over 1 second and loops forever until StopLoadingAnimationText kills
    /// the tween.
    /// </summary>
    public void DOLoadingAnimationText()
    {
        loadingText.text = "LOADING";
        loadingText.DOText("LOADING.....", 1, true, ScrambleMode.None).SetUpdate(true).SetLoops(-1);
        loadingAnimation.gameObject.SetActive(true);
        loadingAnimation.enabled = true;
    }

    public void StopLoadingAnimationText ()
    {
        loadingText.DOKill();
        loadingText.text = "LOADING";
        loadingAnimation.gameObject.SetActive(false);
        loadingAnimation.enabled = false;

        pressAnyBlinkTextUI.StopFadeText();
    }

    /// <summary>
    /// The active-state guard keeps repeated calls from restarting the blink. The call swaps the
    /// progress panel and animator out for the prompt.
    /// </summary>
    public void ShowPressToContinue()
    {
        if(pressAnyKeyPanel.activeSelf == false)
        {
            loadingAnimation.gameObject.SetActive(false);
            loadingAnimation.enabled = false;
            loadingProgressPanel.SetActive(false);
            pressAnyKeyPanel.SetActive(true);

            pressAnyBlinkTextUI.StartFadeText();
        }
    }

    public void ShowLoadingWithoutAnimation()
    {
        this.gameObject.SetActive(true);
    }

    /// <summary>
    /// Resets to the default layout, with the cover down and no progress shown, before hiding.
    /// </summary>
    public void HideLoadingWithoutAnimation()
    {
        ConfigLoadingScreen();
        this.gameObject.SetActive(false);
    }
}
