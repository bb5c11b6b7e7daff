/*
 * Plays a result cut-in over the UI for a drink outcome. Each of the three coroutines resets the
 * panel and raises the cut-in camera to the character's face height. It then tints the background,
 * holds, fades the canvas group out, turns off the background and camera, and invokes the optional
 * callback. A transparent blocking panel stays active from the start until after the callback
 * returns. Perfect and normal results share the same green background and differ only in fade
 * length (0.6 s against 0.3 s), while a wrong result uses red.
 */
using System.Collections;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Spine;

public class TG_CutInAnimationUI : MonoBehaviour
{
    [Header("Background Color")]
    [SerializeField] Color perfectBGColor = new Color32(17,130,59,255);
    [SerializeField] Color wrongBGColor = Color.red;
    [SerializeField] Color defaultBGColor = Color.black;

    public CanvasGroup canvasGroup;
    public Image backgroundImagePanel;
    public GameObject backgroundBlockingTransparentPanel;

    public Camera cutIncamera;
    /// <summary>
    /// Camera height used when no character data is given.
    /// </summary>
    private const float DEFAULT_Y_POS_CAMERA = 0.1f;
    /// <summary>
    /// Seconds the tinted cut-in is held before the fade begins.
    /// </summary>
    private const float DELAY_RESULT_INTERACTION = 1.2f;

    public void ResetUI()
    {
        // The previous cut-in faded the canvas group to 0. Without restoring alpha here, the next
        // one would stay invisible.
        canvasGroup.alpha = 1;
        backgroundBlockingTransparentPanel.SetActive(false);
        backgroundImagePanel.gameObject.SetActive(true);
        backgroundImagePanel.color = defaultBGColor;
        cutIncamera.enabled = true;
    }

    public IEnumerator DoPerfectDrinkAnimation(TG_CharacterSpineData characterSpineData, System.Action onComplete = null)
    {
        ResetUI();
        SetCameraPosition(cutIncamera,characterSpineData);
        backgroundImagePanel.color = perfectBGColor;

        backgroundBlockingTransparentPanel.SetActive(true);

        // Total run is 1.2 + 0.6 = 1.8 s for a perfect result and 1.2 + 0.3 = 1.5 s for the other
        // two.
        yield return new WaitForSeconds(DELAY_RESULT_INTERACTION);
        // WaitForCompletion lets the coroutine pause until the DOTween fade finishes.
        yield return canvasGroup.DOFade(0,0.6f).WaitForCompletion();

        backgroundImagePanel.gameObject.SetActive(false);
        cutIncamera.enabled = false;

        if (onComplete is not null)
        {
            // The callback runs while the blocking panel is still up, so input stays blocked until
            // it returns.
            onComplete();
        }
        backgroundBlockingTransparentPanel.SetActive(false);
    }

    public IEnumerator DoNormalDrinkAnimation(TG_CharacterSpineData characterSpineData, System.Action onComplete = null)
    {
        ResetUI();
        SetCameraPosition(cutIncamera,characterSpineData);
        backgroundBlockingTransparentPanel.SetActive(true);
        backgroundImagePanel.color = perfectBGColor;

        yield return new WaitForSeconds(DELAY_RESULT_INTERACTION);
        yield return canvasGroup.DOFade(0,0.3f).WaitForCompletion();

        backgroundImagePanel.gameObject.SetActive(false);
        cutIncamera.enabled = false;

        if (onComplete is not null)
        {
            onComplete();
        }
        backgroundBlockingTransparentPanel.SetActive(false);
    }

    public IEnumerator DoWrongDrinkAnimation(TG_CharacterSpineData characterSpineData, System.Action onComplete = null)
    {
        ResetUI();
        SetCameraPosition(cutIncamera,characterSpineData);
        backgroundImagePanel.color = wrongBGColor;
        backgroundBlockingTransparentPanel.SetActive(true);

        yield return new WaitForSeconds(DELAY_RESULT_INTERACTION);
        yield return canvasGroup.DOFade(0,0.3f).WaitForCompletion();

        backgroundImagePanel.gameObject.SetActive(false);
        cutIncamera.enabled = false;

        if (onComplete is not null)
        {
            onComplete();
        }
        backgroundBlockingTransparentPanel.SetActive(false);
    }

    /// <summary>
    /// Only the camera's height changes. Its x is kept and z is fixed at -10 in both branches.
    /// </summary>
    private void SetCameraPosition(Camera camera, TG_CharacterSpineData characterSpineData)
    {
        if (characterSpineData != null)
        {
            Bone boneData = characterSpineData.skeletonAnimation.skeleton.FindBone(TG_CharacterSpineData.CAMERAFACE_BONE);
            Vector3 yPosFaceBone;
            var skeletonTransform = characterSpineData.skeletonAnimation.transform;
            if (boneData != null)
            {
                // Bone WorldX/WorldY are relative to the skeleton, so TransformPoint maps them
                // into world space. For example, a face bone at world y 2.4 puts the camera at (x,
                // 2.4, -10).
                yPosFaceBone = skeletonTransform.TransformPoint(new Vector3(boneData.WorldX, boneData.WorldY, 0));
            }
            else
            {
                // Without the face bone, the character asset's configured default height is used
                // instead of any bone position.
                yPosFaceBone = skeletonTransform.position;
                yPosFaceBone.y = characterSpineData.characterDataSO.defaultYPosFaceCamera;
            }
            camera.transform.position = new Vector3(camera.transform.position.x, yPosFaceBone.y, -10);
        }
        else
        {
            camera.transform.position = new Vector3(camera.transform.position.x, DEFAULT_Y_POS_CAMERA, -10);

        }
    }
}
