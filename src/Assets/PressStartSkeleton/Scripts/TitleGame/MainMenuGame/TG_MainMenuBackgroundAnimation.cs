/*
 * Loops a slideshow of background images behind a black overlay for as long as the component is
 * enabled. Each image is shown and slid horizontally over transformTime, then covered by fading
 * the overlay to opaque, reset to the origin and hidden. Disabling stops the coroutine, fades the
 * overlay to black and then resets every image. Enabling starts over from the first image.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class TG_MainMenuBackgroundAnimation : MonoBehaviour
{
    [Header("Animation Settings")] [SerializeField]
    private float fadingTime = 0.6f;

    [SerializeField] private float targetTransformValue = 400;
    [SerializeField] private float transformTime = 30;
    [SerializeField] private Ease easeType = Ease.Linear;
    [SerializeField] private RectTransform[] backgroundImages;
    [SerializeField] private Image blackOverlay;

    private Coroutine animationCorutine;

    void OnEnable()
    {
        animationCorutine = StartCoroutine(DoAnimation());
    }

    void OnDisable()
    {
        StopAnimation();
    }

    private void StopAnimation()
    {
        if (animationCorutine != null)
        {
            StopCoroutine(animationCorutine);
            animationCorutine = null;
        }
        ResetUI();
    }

    private void ResetUI()
    {
        // Stops any running overlay fade so it cannot fight the fade to black.
        blackOverlay.DOKill();
        blackOverlay.DOFade(1, 0.3f).OnComplete(() =>
        {
            for (int i = 0; i < backgroundImages.Length; i++)
            {
                RectTransform rectbg = backgroundImages[i];

                // Kills the slide first, otherwise the running tween would keep moving the image
                // after its position is reset.
                rectbg.DOKill();

                rectbg.anchoredPosition = Vector3.zero;
                rectbg.gameObject.SetActive(false);
            }
        });
    }

    /// <summary>
    /// Resets a single image without touching the overlay; used between slides.
    /// </summary>
    private void ResetUI(int index)
    {
        RectTransform rectbg = backgroundImages[index];

        rectbg.anchoredPosition = Vector3.zero;
        rectbg.gameObject.SetActive(false);
    }

    IEnumerator DoAnimation()
    {
        // The full reset runs in the 0.3 second fade's OnComplete, and the wait below has the same
        // length so it finishes before the first slide.
        ResetUI();

        yield return new WaitForSeconds(0.3f);

        int bgLength = backgroundImages.Length;

        int i = 0;
        // Runs until StopCoroutine in OnDisable ends it.
        while (true)
        {
            i = 0;
            while (i < bgLength)
            {
                // Not awaited, so the fade from black runs alongside the slide.
                blackOverlay.DOFade(0, fadingTime).WaitForCompletion();
                backgroundImages[i].gameObject.SetActive(true);
                // Alternates direction: index 0 slides to -targetTransformValue, index 1 to
                // +targetTransformValue, index 2 back to negative, and so on.
                if (i % 2 == 0)
                {
                    yield return backgroundImages[i].DOAnchorPosX(-targetTransformValue, transformTime)
                        .SetEase(easeType)
                        .WaitForCompletion();
                }
                else
                {
                    yield return backgroundImages[i].DOAnchorPosX(targetTransformValue, transformTime)
                        .SetEase(easeType)
                        .WaitForCompletion();
                }

                yield return blackOverlay.DOFade(1, fadingTime).WaitForCompletion();
                ResetUI(i);
                i++;
            }
        }
    }
}
