/*
 * Runs the end credits as a coroutine. It fades the credit group in, then scrolls the credit panel
 * upward at constant speed over moveTime seconds to a height taken from the credit text size and
 * the screen safe area. It then hides the panel, fades in the closing credit, holds for three
 * seconds, starts fading its text out and waits six seconds before returning.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class TG_CreditPanelUI : MonoBehaviour
{
    public CanvasGroup canvasGroup;
    public RectTransform creditPanel;
    public Text creditText;
    public CanvasGroup closingCreditCanvasGroup;
    public Text closingCreditText;

    /// <summary>
    /// Duration of the full scroll in seconds; a longer value only slows the scroll, the distance
    /// stays the same.
    /// </summary>
    [SerializeField] private float moveTime = 120;

    public IEnumerator DoCredit()
    {
        creditPanel.gameObject.SetActive(true);
        canvasGroup.alpha = 0;
        // Resets the text to its anchor so only the panel's local Y moves during the scroll.
        creditText.rectTransform.anchoredPosition = new Vector2(0,0);
        creditText.gameObject.SetActive(true);
        canvasGroup.gameObject.SetActive(true);
        yield return canvasGroup.DOFade(1, 0.9f).WaitForCompletion();
        // Third argument false keeps the movement unsnapped, giving smooth sub-pixel scrolling.
        yield return creditPanel.DOLocalMoveY(GetCreditFinishPosition(), moveTime,false)
            .SetEase(Ease.Linear)
            .WaitForCompletion();
        creditPanel.gameObject.SetActive(false);
        closingCreditCanvasGroup.alpha = 0;
        closingCreditCanvasGroup.gameObject.SetActive(true);
        yield return closingCreditCanvasGroup.DOFade(1, 0.9f).WaitForCompletion();
        yield return new WaitForSeconds(3);
        yield return closingCreditText.DOFade(0, 1.2f);
        yield return new WaitForSeconds(6);
    }

    [ContextMenu("sadasa")]
    public void SetPosition()
    {
        // Places the panel at the same Y the scroll ends on, so the final credit position can be
        // checked from the editor context menu.
        Rect safeArea = Screen.safeArea;
        float percentDistance = safeArea.height * 0.6f;
        creditPanel.localPosition = new Vector2(0, creditText.rectTransform.rect.height + percentDistance);
    }

    private float GetCreditFinishPosition()
    {
        Rect safeArea = Screen.safeArea;
        return creditText.rectTransform.rect.height + (safeArea.height * 0.6f);
    }
}
