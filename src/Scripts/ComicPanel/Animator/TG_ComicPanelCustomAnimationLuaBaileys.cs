/*
 * Plays a timed opening for a comic panel. It hides two objects, shows them after 1.8 s, waits 0.9
 * s, slides one of them horizontally and waits 0.9 s more. It then flashes the screen white
 * through the Fungus camera manager and reports completion. Closing only waits one frame before
 * reporting.
 */
using System;
using System.Collections;
using DG.Tweening;
using Fungus;
using TMPro;
using UnityEngine;

public class TG_ComicPanelCustomAnimationLuaBaileys : ComicPanelAnimationBase
{
    [SerializeField] GameObject luaGO = default;
    [SerializeField] GameObject baileysGO = default;
    [SerializeField] float flashDuration = 0;

    public override IEnumerator DoCloseAnimation(Action onComplete)
    {
        yield return null;
        onComplete?.Invoke();
    }

    public override IEnumerator DoOpenAnimation(Action onComplete)
    {
        luaGO.gameObject.SetActive(false);
        baileysGO.gameObject.SetActive(false);

        yield return new WaitForSeconds(1.8f);
        luaGO.gameObject.SetActive(true);
        baileysGO.gameObject.SetActive(true);
        yield return new WaitForSeconds(0.9f);
        // The tween moves the anchored x to 15 over 1.8 s. WaitForCompletion holds the coroutine
        // until the tween ends, so the flash starts about 5.4 s after opening (1.8 + 0.9 + 1.8 +
        // 0.9).
        yield return luaGO.GetComponent<RectTransform>().DOAnchorPosX(15f, 1.8f).WaitForCompletion();
        yield return new WaitForSeconds(0.9f);

        CameraManager cameraManager = FungusManager.Instance.CameraManager;
        cameraManager.ScreenFadeTexture = CameraManager.CreateColorTexture(new Color(1f, 1f, 1f, 1f), (int)32, (int)32);
        // onComplete runs once the fade to white finishes, at the same moment the fade back out
        // begins, not after it.
        cameraManager.Fade(1f, flashDuration, () =>
        {
            cameraManager.ScreenFadeTexture = CameraManager.CreateColorTexture(new Color(1f, 1f, 1f, 1f), (int)32, (int)32);
            cameraManager.Fade(0f, flashDuration);
            onComplete?.Invoke();
        });
    }
}
