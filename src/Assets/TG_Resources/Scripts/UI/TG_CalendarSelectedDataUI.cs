/*
 * Shows the selected calendar day's texts and blinks currentDayCursor, which is also the
 * IBlinkable image. StartBlinkingButtons activates the cursor, makes it visible at once and starts
 * FadeOutButton. FadeOutButton and FadeInButton each wait 0.9 s, set the alpha instantly and start
 * the other, storing it in the matching field. StopBlinkingButtons hides the cursor by alpha and
 * stops the stored coroutines.
 */
using System.Collections;

using System.Collections.Generic;

using DG.Tweening;

using UnityEngine;

using UnityEngine.UI;



public class TG_CalendarSelectedDataUI : MonoBehaviour, IBlinkable

{

    public Text dayNumberText;

    public Text dayNameText;

    public Text dateText;

    public Image currentDayCursor;

    public List<string> characterKey;

    public GameObject picturePrefab;

    public Coroutine fadeInCoroutine = null;

    public Coroutine fadeOutCoroutine = null;



    public Image BlinkableImage { get { return currentDayCursor; } set { currentDayCursor = value; } }



    public IEnumerator FadeInButton()

    {

        yield return new WaitForSeconds(0.9f);



        currentDayCursor.DOFade(1f, 0.0f).SetEase(Ease.Linear).OnComplete(() =>

        {

        }).WaitForCompletion();



        fadeOutCoroutine =  StartCoroutine(FadeOutButton());

        StopCoroutine(fadeInCoroutine);

    }



    public IEnumerator FadeOutButton()

    {

        yield return new WaitForSeconds(0.9f);

        currentDayCursor.DOFade(0f, 0.0f).SetEase(Ease.Linear).OnComplete(() =>

        {

        }).WaitForCompletion();



        fadeInCoroutine = StartCoroutine(FadeInButton());

        StopCoroutine(fadeOutCoroutine);

    }



    public void StartBlinkingButtons()

    {

        Debug.Log("start blink!");

        currentDayCursor.gameObject.SetActive(true);

        currentDayCursor.DOFade(1f, 0.0f).SetEase(Ease.Linear);

        fadeOutCoroutine = StartCoroutine(FadeOutButton());

    }



    public void StopBlinkingButtons()

    {

        // Hides by alpha only, so the GameObject that StartBlinkingButtons activated stays active.
        currentDayCursor.DOFade(0f, 0.0f).SetEase(Ease.Linear);



        if (fadeInCoroutine != null)

            StopCoroutine(fadeInCoroutine);



        if (fadeOutCoroutine != null)

            StopCoroutine(fadeOutCoroutine);

    }

}
