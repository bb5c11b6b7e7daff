/*
 * Ending-cutscene action that passes JoinAnimation a tween fading the ending item's credits2Text
 * to full opacity over _fadingtextTime seconds (0.9 by default); FadingOutAllText fades it back to
 * zero.
 */
using DG.Tweening;
using System;
using TMPro;
using UnityEngine;

[CreateAssetMenuAttribute(fileName = "ShowSecondText_EndingCutsceneAnimationActionSO", menuName = "Scriptable Objects/Ending Cutscene/Animation Action/Show Second Text", order = 4)]
public class ShowSecondText_EndingCutsceneAnimationActionSO : EndingCutsceneAnimationActionBaseSO
{
    [SerializeField]
    private float _fadingtextTime = .9f;

    protected override void InitAnimation()
    {
        TMP_Text endingTextEnd = _endingItem.credits2Text;
        JoinAnimation(endingTextEnd.DOFade(1, _fadingtextTime));
    }
}
