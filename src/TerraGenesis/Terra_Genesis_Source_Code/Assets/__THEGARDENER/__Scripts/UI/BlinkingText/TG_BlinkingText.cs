/*
 * Makes a text blink through a coroutine of DOTween fades. The text first snaps to full alpha,
 * then fades out and back in, each fade lasting blinkDuration, so one cycle takes twice that.
 * Restarting stops the old loop first, and the object stops the loop when it is destroyed.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections;

public class TG_BlinkingText : MonoBehaviour
{
    public Text blinkTextArea;
    public float blinkDuration;
    
    private Coroutine blinkCorutine = null;

    public void OnDestroy()
    {
        StopFadeText();
    }

    public void StartFadeText()
    {
        StopFadeText();
        blinkCorutine = StartCoroutine(DOFadeShowText());
    }

    public void StopFadeText()
    {
        if(blinkCorutine != null)
        {
            StopCoroutine(blinkCorutine);
            blinkCorutine = null;
        }
    }

    private IEnumerator DOFadeShowText()
    {
        yield return blinkTextArea.DOFade(1, 0).WaitForCompletion();
        while (true)
        {
            yield return blinkTextArea.DOFade(0, blinkDuration).WaitForCompletion();
            yield return blinkTextArea.DOFade(1, blinkDuration).WaitForCompletion();
        }
    }
}
