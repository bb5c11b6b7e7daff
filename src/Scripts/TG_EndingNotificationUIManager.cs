/*
 * Shows or hides the end-game panel with a 0.9 second canvas-group fade, as coroutines that
 * callers can yield on until the tween completes.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class TG_EndingNotificationUIManager : MonoBehaviour
{
    [SerializeField] private GameObject _endGameNotificationPanel;
    [SerializeField] private CanvasGroup _canvasGroup;
    [SerializeField] private Text _notificationText;

    public System.Collections.IEnumerator ShowNotification(string text)
    {
        _notificationText.text = text;
        _notificationText.gameObject.SetActive(true);
        // Alpha is set to zero before the panel is activated, so it starts invisible and fades in.
        _canvasGroup.alpha = 0f;
        _endGameNotificationPanel.SetActive(true);
        yield return _canvasGroup.DOFade(1f, 0.9f).WaitForCompletion();
    }

    public System.Collections.IEnumerator HideNotification()
    {
        yield return _canvasGroup.DOFade(0f, 0.9f).WaitForCompletion();
        _endGameNotificationPanel.SetActive(false);
    }
}
