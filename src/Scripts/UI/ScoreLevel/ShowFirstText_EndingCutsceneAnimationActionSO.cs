/*
 * Ending-cutscene action that passes one tween to JoinAnimation, fading the ending item's
 * creditsText to full opacity over fadingtextTime seconds (0.9 by default).
 */
using DG.Tweening;
using System;
using TMPro;
using UnityEngine;

[CreateAssetMenuAttribute(fileName = "ShowFirstText_EndingCutsceneAnimationActionSO", menuName = "Scriptable Objects/Ending Cutscene/Animation Action/Show First Text", order = 4)]
public class ShowFirstText_EndingCutsceneAnimationActionSO : EndingCutsceneAnimationActionBaseSO
{
    [SerializeField]
    private float fadingtextTime = .9f;

    protected override void InitAnimation()
    {
        TMP_Text endingCutsceneText = _endingItem.creditsText;
        JoinAnimation(endingCutsceneText.DOFade(1, fadingtextTime)); // Fading text from 0 to 1
    }
}
