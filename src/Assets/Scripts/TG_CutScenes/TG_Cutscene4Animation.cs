/*
 * Makes lamp and light-source images flicker while the object is enabled. OnEnable caches the
 * image count and calls StartAnimation, which first stops any running animation, then starts a
 * coroutine that flashes random light sources and two self-repeating lamp fades. OnDisable stops
 * the coroutine and ends the lamp tweens.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class TG_Cutscene4Animation : MonoBehaviour
{
    [SerializeField]
    private UnityEngine.UI.Image lamp1;

    [SerializeField]
    private UnityEngine.UI.Image lamp2;

    [SerializeField]
    private UnityEngine.UI.Image[] lightSourceImages;

    private int lightSourceImagesLength;
    /// <summary>
    /// Define the minimum fade alpha as 0.5.
    /// </summary>
    [SerializeField]
    private float minFadeAnimation = 0.5f;

    /// <summary>
    /// Define the maximum fade alpha as 0.7.
    /// </summary>
    [SerializeField]
    private float maxFadeAnimation = 0.7f;

    /// <summary>
    /// Define the minimum animation duration as 0.9 seconds.
    /// </summary>
    [SerializeField]
    private float minDurationAnimation = 0.9f;

    /// <summary>
    /// Define the maximum animation duration as 3 seconds.
    /// </summary>
    [SerializeField]
    private float maxDurationAnimation = 3f;

    private Coroutine AnimationCorutine;

    private void OnEnable()
    {
        lightSourceImagesLength = lightSourceImages.Length;
        StartAnimation();

    }

    private void OnDisable()
    {
        StopAnimation();
    }

    private void StartAnimation()
    {
        // Stopping first keeps a second enable from running two loops at once.
        StopAnimation();
        AnimationCorutine = StartCoroutine(DoSourceLightAnimation());
        Lamp1Animation();
        Lamp2Animation();
    }

    private void StopAnimation()
    {
        if (AnimationCorutine != null)
        {
            StopCoroutine(AnimationCorutine);
            AnimationCorutine = null;
        }
        // DOComplete(false) finishes the lamp tweens without their callbacks, so the OnComplete
        // handlers that restart the lamp fades don't fire; DOKill then removes what remains.
        lamp1.DOComplete(false);
        lamp1.DOKill();
        lamp2.DOComplete(false);
        lamp2.DOKill();
    }

    private void Lamp1Animation() //brighter light source light corutin
    {
        float duration = Random.Range(minDurationAnimation, maxDurationAnimation);

        // From() fades in from alpha 0.1 to the image's current alpha over a random duration (0.9
        // to 3 s by default), then calls itself with a new duration, so the flicker repeats until
        // killed.
        lamp1.DOFade(0.1f,duration).From().OnComplete((() =>
        {
            Lamp1Animation();
        }));
    }

    private void Lamp2Animation() //brighter light source light corutin
    {
        float duration = Random.Range(minDurationAnimation, maxDurationAnimation);

        lamp2.DOFade(0.1f,duration).From().OnComplete((() =>
        {
            Lamp2Animation();
        }));
    }

    private IEnumerator DoSourceLightAnimation()
    {
        while (true) //loop always for frequent lights every 0.9 - 3 seconds
        {

            // Integer Random.Range excludes its upper bound, so each round flashes one or two
            // distinct images.
            int length = Random.Range(1, 3);
            int random = 0;
            List<int> usedIndexes = new List<int>();
            float longestDuration = -1;
            while (length > 0) //create light source lights
            {
                random = Random.Range(0, lightSourceImagesLength);
                // A repeated index is skipped without decrementing length, so the loop draws
                // again.
                if(usedIndexes.Contains(random)) continue;
                
                var duration = Random.Range(minDurationAnimation, maxDurationAnimation);
                longestDuration = longestDuration < duration ? duration : longestDuration;
                var fade = Random.Range(minFadeAnimation, maxFadeAnimation);
                // Each chosen image fades from a random alpha between minFadeAnimation and
                // maxFadeAnimation back to its current alpha.
                lightSourceImages[random].DOFade(fade, duration).From();
                length--;
            }

            // The next round waits for this round's longest flash, in real time, so Time.timeScale
            // doesn't affect it.
            yield return new WaitForSecondsRealtime(longestDuration);
        }
    }

}
