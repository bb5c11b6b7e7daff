/*
 * Drives the scale, dimming, draw order and camera pan of a set of comic panels as dialogue moves
 * between them, with indices 0 and 2 handled differently from every other index. DoOpenAnimation
 * sets starting scales, records the camera position of the other panels and shows every panel.
 * Each transition first calls a Check method, which updates lastActiveIndex and reports whether
 * the target panel is unchanged. Only after that does it grow or reset the matching panel and
 * shrink, pan and dim the rest. The position and character variants differ only in which panel
 * field they match.
 */
using System;
using System.Collections;
using DG.Tweening;
using TMPro;
using UnityEngine;

public class TG_ComicPanelCustomAnimationHydeFreyaLua : ComicPanelAnimationBase
{
    /// <summary>
    /// Order matters: indices 0 and 2 grow when focused, while every other index shrinks, pans its
    /// camera and supplies the captured camera position.
    /// </summary>
    [SerializeField] private TG_ComicPanelUI[] comicPanelUIs;

    [Header("Animation Settings")]
    [SerializeField] Vector3 hydeLuaFistTimeScale = new Vector3(0.9f, 0.9f, 0.9f);
    [SerializeField] Vector3 freyaFistTimeScale = new Vector3(1.0f, 1.0f, 1.0f);
    [SerializeField] Vector3 freyaActiveScale = new Vector3(1.0f, 1.0f, 1.0f);
    /// <summary>
    /// Step added to panels 0 and 2 on each activation and taken off the other panels on each
    /// deactivation.
    /// </summary>
    [SerializeField] Vector3 deltaActiveScale = new Vector3(0.1f, 0.1f, 0.1f);
    /// <summary>
    /// Floor and ceiling are compared against vector magnitudes, not per axis.
    /// </summary>
    [SerializeField] Vector3 minDeactiveScale = new Vector3(0.7f, 0.7f, 0.7f);
    [SerializeField] Vector3 maxActiveScale = new Vector3(1.5f, 1.5f, 1.5f);
    [SerializeField] float zoomAnimationTime = 0.6f;
    [SerializeField] Ease zoomEasing = Ease.InOutBack;
    /// <summary>
    /// Local X shift for the other panels' cameras: subtracted when panel 0 becomes active, added
    /// when panel 2 does.
    /// </summary>
    [SerializeField] float freyaOffsetCameraMove = 0.1f;
    [SerializeField] float cameraMoveAnimationTime = 0.3f;
    /// <summary>
    /// Filled by DoOpenAnimation; with several non-0/2 panels the last one's camera position wins,
    /// and transitions pan back to its X.
    /// </summary>
    Vector3 freyaCameraPosition = new Vector3();

    /// <summary>
    /// Index of the panel last matched by a Check method, or -1 when none matched.
    /// </summary>
    private int lastActiveIndex = -1;

    public override IEnumerator DoOpenAnimation(Action onComplete)
    {
        for (int i = 0; i < comicPanelUIs.Length; i++)
        {
            if (i == 0 || i == 2)
            {
                comicPanelUIs[i].transform.localScale = hydeLuaFistTimeScale;
            }
            else
            {
                comicPanelUIs[i].transform.localScale = freyaFistTimeScale;
                freyaCameraPosition = comicPanelUIs[i].GetComicPanelCamera().transform.localPosition;
            }

            comicPanelUIs[i].gameObject.SetActive(true);
        }

        // onComplete fires 0.3 seconds after all panels are shown; no tweens are started here.
        yield return new WaitForSeconds(0.3f);
        onComplete?.Invoke();
    }
    public override void CustomTransistionDialogueByPosition(string position)
    {
        // Returns with no tweens when the same panel is named twice in a row; otherwise
        // lastActiveIndex already holds the new index for the loop below.
        if (CheckLastIndexAndCurrentIndexByPosition(position)) return;

        for (int i = 0; i < comicPanelUIs.Length; i++)
        {
            // Finishing running tweens first makes localScale equal their end value, so the
            // relative steps below build on the last target rather than a mid-tween scale.
            comicPanelUIs[i].transform.DOComplete();
            // Spaces are stripped from the argument only; every panel whose field matches is
            // treated as active, though the check records only the first match.
            if (comicPanelUIs[i].position == position.Replace(" ",""))
            {
                if (i == 0 || i == 2)
                {
                    // Example: at 1.4 (magnitude below 1.5's) it tweens to 1.5; once at 1.5 it is
                    // tweened to maxActiveScale and stays there.
                    if (comicPanelUIs[i].transform.localScale.magnitude < maxActiveScale.magnitude)
                    {
                        comicPanelUIs[i].transform.DOScale(comicPanelUIs[i].transform.localScale + deltaActiveScale, zoomAnimationTime).SetEase(zoomEasing);
                    }
                    else
                    {
                        comicPanelUIs[i].transform.DOScale(maxActiveScale, zoomAnimationTime).SetEase(zoomEasing);
                    }
                }
                else
                {
                    comicPanelUIs[i].transform.DOScale(freyaActiveScale, zoomAnimationTime).SetEase(zoomEasing);
                    // Always true when reached, since the check just stored i, so the camera
                    // returns to the recorded X.
                    if (lastActiveIndex == i)
                    {
                        comicPanelUIs[i].GetComicPanelCamera().transform.DOLocalMoveX(freyaCameraPosition.x, cameraMoveAnimationTime);
                    }
                }

                // The active panel gets fading value 0 and moves last among its siblings, so Unity
                // UI draws it on top.
                comicPanelUIs[i].SetAlphaFadingLayer(0, 0.3f);
                comicPanelUIs[i].transform.SetAsLastSibling();
            }
            else
            {
                // Panels 0 and 2 keep their scale when inactive; only the dimming below applies to
                // them.
                switch (i)
                {
                    case 0:
                    case 2:
                        break;
                    default:
                        // Example with defaults: about 1.0 steps to 0.9, 0.8, 0.7, then is held at
                        // minDeactiveScale.
                        if (comicPanelUIs[i].transform.localScale.magnitude > minDeactiveScale.magnitude)
                        {
                            comicPanelUIs[i].transform.DOScale(comicPanelUIs[i].transform.localScale - deltaActiveScale, zoomAnimationTime).SetEase(zoomEasing);
                        }
                        else
                        {
                            comicPanelUIs[i].transform.DOScale(minDeactiveScale, zoomAnimationTime).SetEase(zoomEasing);
                        }
                        var camera = comicPanelUIs[i].GetComicPanelCamera();

                        // lastActiveIndex is the newly active panel here; when it is -1 or any
                        // index other than 0 or 2 the camera stays put.
                        if (lastActiveIndex == 0)
                            camera.transform.DOLocalMoveX(freyaCameraPosition.x - freyaOffsetCameraMove, cameraMoveAnimationTime);
                        else if (lastActiveIndex == 2)
                            camera.transform.DOLocalMoveX(freyaCameraPosition.x + freyaOffsetCameraMove, cameraMoveAnimationTime);
                        break;
                }
                comicPanelUIs[i].SetAlphaFadingLayer(0.5f, 0.3f);
            }
        }
    }
    /// <summary>
    /// Same steps as the position variant, matching on the panel's character field instead.
    /// </summary>
    public override void CustomTransistionDialogueByCharacter(string character)
    {
        if (CheckLastIndexAndCurrentIndexByCharacter(character)) return;

        for (int i = 0; i < comicPanelUIs.Length; i++)
        {
            comicPanelUIs[i].transform.DOComplete();
            if (comicPanelUIs[i].character == character.Replace(" ",""))
            {
                if (i == 0 || i == 2)
                {
                    if (comicPanelUIs[i].transform.localScale.magnitude < maxActiveScale.magnitude)
                    {
                        comicPanelUIs[i].transform.DOScale(comicPanelUIs[i].transform.localScale + deltaActiveScale, zoomAnimationTime).SetEase(zoomEasing);
                    }
                    else
                    {
                        comicPanelUIs[i].transform.DOScale(maxActiveScale, zoomAnimationTime).SetEase(zoomEasing);
                    }
                }
                else
                {
                    comicPanelUIs[i].transform.DOScale(freyaActiveScale, zoomAnimationTime).SetEase(zoomEasing);
                    if (lastActiveIndex == i)
                    {
                        comicPanelUIs[i].GetComicPanelCamera().transform.DOLocalMoveX(freyaCameraPosition.x, cameraMoveAnimationTime);
                    }
                }

                comicPanelUIs[i].SetAlphaFadingLayer(0, 0.3f);
                comicPanelUIs[i].transform.SetAsLastSibling();
            }
            else
            {
                switch (i)
                {
                    case 0:
                    case 2:
                        break;
                    default:
                        if (comicPanelUIs[i].transform.localScale.magnitude > minDeactiveScale.magnitude)
                        {
                            comicPanelUIs[i].transform.DOScale(comicPanelUIs[i].transform.localScale - deltaActiveScale, zoomAnimationTime).SetEase(zoomEasing);
                        }
                        else
                        {
                            comicPanelUIs[i].transform.DOScale(minDeactiveScale, zoomAnimationTime).SetEase(zoomEasing);
                        }
                        var camera = comicPanelUIs[i].GetComicPanelCamera();
                        if (lastActiveIndex == 0)
                            camera.transform.DOLocalMoveX(freyaCameraPosition.x - freyaOffsetCameraMove, cameraMoveAnimationTime);
                        else if (lastActiveIndex == 2)
                            camera.transform.DOLocalMoveX(freyaCameraPosition.x + freyaOffsetCameraMove, cameraMoveAnimationTime);
                        break;
                }
                comicPanelUIs[i].SetAlphaFadingLayer(0.5f, 0.3f);
            }
        }
    }
    /// <summary>
    /// Returns true only when the first panel matching the position is already the active one; a
    /// new match is stored and returns false.
    /// </summary>
    public bool CheckLastIndexAndCurrentIndexByPosition(string position)
    {
        for (int i = 0; i < comicPanelUIs.Length; i++)
        {
            if (comicPanelUIs[i].position == position.Replace(" ",""))
            {
                if (lastActiveIndex == i)
                {
                    return true;
                }

                lastActiveIndex = i;
                return false;
            }
        }
        // With no match the index resets to -1, so the transition dims every panel and moves no
        // camera.
        lastActiveIndex = -1;
        return false;
    }

    /// <summary>
    /// Same contract as the position check, matching on the character field.
    /// </summary>
    public bool CheckLastIndexAndCurrentIndexByCharacter(string character)
    {
        for (int i = 0; i < comicPanelUIs.Length; i++)
        {
            if (comicPanelUIs[i].character == character.Replace(" ",""))
            {
                if (lastActiveIndex == i)
                {
                    return true;
                }

                lastActiveIndex = i;
                return false;
            }
        }
        lastActiveIndex = -1;
        return false;
    }

    /// <summary>
    /// Dims every panel with the values used for inactive panels; scales, cameras and
    /// lastActiveIndex are left unchanged.
    /// </summary>
    public override void DeactiveAllLayoutComicPanel()
    {
        for (int i = 0; i < comicPanelUIs.Length; i++)
        {
            comicPanelUIs[i].SetAlphaFadingLayer(0.5f, 0.3f);
        }
    }
}
