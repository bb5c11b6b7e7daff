/*
 * Places a Fungus say dialog relative to the camera each time its text is set. The panel is first
 * reset to a hidden, centred state. Once the camera manager stops reporting auto camera movement,
 * the panel is measured against the viewport's side limits and moved left, right or kept centred.
 * After one frame, the pointer is shown only if it still lies over the panel. The panel then fades
 * in, and the caller's callback runs one frame later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;
using System;
using Fungus;

public class TG_SayDialog : MonoBehaviour
{
    public SayDialog saydialog;
    public GameObject contentPanel;
    public RectTransform panelRectTranform;
    public RectTransform pointerRectTranform;
    public CanvasGroup canvasGroupPanel;

    Coroutine setdialogueCorutine;
    private Camera mainCamera;

    /// <summary>
    /// The text is set before the coroutine starts, so the panel measured later is sized by this
    /// text. onComplete fires once the fade has begun, not when it ends.
    /// </summary>
    public void SetDialogPosition(string storytext, Action onComplete = null)
    {
        saydialog.StoryText.text = storytext;
        StartCoroutine(DoSetDialogPosition(onComplete));
    }

    public void SetDialogPointer(bool active = true)
    {
        pointerRectTranform.gameObject.SetActive(active);
    }

    void OnDestroy()
    {
        // Stops any positioning still in progress, so it neither touches destroyed UI nor invokes
        // a pending onComplete.
        StopAllCoroutines();
    }

    private IEnumerator DoSetDialogPosition(Action onComplete)
    {
        if (mainCamera == null)
        {
            mainCamera = Camera.main;
        }

        // Resets to a centred, invisible layout, so the measurements below reflect the centred
        // size and intermediate jumps stay hidden.
        HorizontalLayoutGroup horizontalLayoutGroupContentPanel = contentPanel.GetComponent<HorizontalLayoutGroup>();
        horizontalLayoutGroupContentPanel.childAlignment = TextAnchor.MiddleCenter;
        RectTransform sayDialogueRectTranform = saydialog.GetComponent<RectTransform>();
        sayDialogueRectTranform.anchoredPosition = new Vector2(0.0f, sayDialogueRectTranform.anchoredPosition.y);
        canvasGroupPanel.alpha = 0;
        pointerRectTranform.anchoredPosition = new Vector2(0f, 0f);

        TextAnchor textAnchor = TextAnchor.MiddleCenter;
        TG_CameraManager cameraManager = TG_GenericSingelton<TG_GameManager>.Instance.cameraManager;
        // Viewport points must be computed only after the camera has settled.
        yield return new WaitWhile(() => { return cameraManager.GetSetAutoCameraStatus(); });
        Vector3 viewportPos = new Vector3(0.0f, 0.15f, 0.0f);
        // World x limits at 2% and 98% of the viewport width.
        Vector3[] viewportLimitsPos = {
            mainCamera.ViewportToWorldPoint(new Vector3(0.02f,0.15f,0)),
            mainCamera.ViewportToWorldPoint(new Vector3(0.98f,0.15f,0))
        };

        Vector3[] dialogueCornersWorldPostion = new Vector3[4];
        // GetWorldCorners fills bottom-left, top-left, top-right, bottom-right, so [0].x is the
        // left edge and [2].x is the right edge.
        panelRectTranform.GetWorldCorners(dialogueCornersWorldPostion);

        bool setKeepAnchorPosX = true;
        var panelRect = panelRectTranform.rect;
        Vector3 pointerAnchor = new Vector2(0.0f, 0.0f);
        bool setPointer = false;

        //Left
        if (dialogueCornersWorldPostion[0].x < viewportLimitsPos[0].x)
        {
            // The panel crosses the left limit, so content aligns left, the pointer is offset by
            // -380 and the dialog moves to 27.5% of the viewport width. The right case mirrors
            // this at 72.5%.
            textAnchor = TextAnchor.MiddleLeft;
            pointerAnchor = new Vector2(-380f, 0.0f);
            viewportPos.x = 0.275f;
            pointerRectTranform.anchoredPosition = pointerAnchor;
            setPointer = true;
        }
        //Right
        else if (dialogueCornersWorldPostion[2].x > viewportLimitsPos[1].x)
        {
            textAnchor = TextAnchor.MiddleRight;
            pointerAnchor = new Vector2(380f, 0.0f);
            viewportPos.x = 0.725f;
            pointerRectTranform.anchoredPosition = pointerAnchor;
            setPointer = true;
        }
        else
        {
            // The panel fits: it stays centred and keeps the anchored-position path below.
            textAnchor = TextAnchor.MiddleCenter;
            pointerRectTranform.anchoredPosition = new Vector2(0, 0);
            setKeepAnchorPosX = false;
        }

        // Scale follows orthographic size, e.g. size 5 gives 5*7/4000 = 0.00875. Both branches use
        // this scale; only y differs.
        float newDialogScale = mainCamera.orthographicSize * 7f / 4000f;
        Vector3 newScale = new Vector3(newDialogScale, newDialogScale, newDialogScale);

        //Zoomed Range
        if (cameraManager.cameraState == TG_CameraManager.CameraState.Zoom)
        {
            // This y is used only by the centred branch. The side branches keep the current world
            // y.
            viewportPos.y = -0.1f;
            sayDialogueRectTranform.localScale = newScale;
        }
        else
        {
            viewportPos.y = -0.025f;
            sayDialogueRectTranform.localScale = newScale;
        }
        viewportPos = mainCamera.ViewportToWorldPoint(viewportPos);

        //Set Position
        if (setKeepAnchorPosX)
        {
            // Only the world x changes, to the 27.5% or 72.5% point.
            Vector3 sayDialogueLocalPos = sayDialogueRectTranform.position;
            sayDialogueRectTranform.position = new Vector3(viewportPos.x, sayDialogueLocalPos.y, sayDialogueLocalPos.z);
        }
        else
        {
            sayDialogueRectTranform.anchoredPosition = new Vector2(0, viewportPos.y);
        }
        horizontalLayoutGroupContentPanel.childAlignment = textAnchor;

        // Waits a frame so layout and world positions update before the pointer is checked.
        yield return null;

        if (setPointer)
        {
            // SetParent keeps world position, so zeroing local x here centres the pointer on this
            // object. It then returns to the content panel as the first layout child.
            pointerRectTranform.SetParent(transform);
            Vector3 pointerLocalPos = pointerRectTranform.localPosition;
            pointerRectTranform.localPosition = new Vector3(0.0f, pointerLocalPos.y, pointerLocalPos.z);
            pointerRectTranform.SetParent(contentPanel.transform);
            pointerRectTranform.SetAsFirstSibling();

            // The pointer shows only if its x lies within the re-measured left and right edges,
            // inclusive.
            panelRectTranform.GetWorldCorners(dialogueCornersWorldPostion);
            if (pointerRectTranform.position.x >= dialogueCornersWorldPostion[0].x &&
                pointerRectTranform.transform.position.x <= dialogueCornersWorldPostion[2].x)
            {
                pointerRectTranform.gameObject.SetActive(true);
            }
            else
            {
                pointerRectTranform.gameObject.SetActive(false);
            }
        }
        else
        {
            pointerRectTranform.gameObject.SetActive(true);
        }

        // The fade over 0.3 s is not awaited.
        canvasGroupPanel.DOFade(1, 0.3f);

        yield return null;

        onComplete?.Invoke();

        yield return null;
    }
}
