/*
 * Ending-cutscene action that passes two tweens to JoinAnimation, fading the ending item's
 * credits2Text and creditsText to zero alpha, each over _fadingImageAnimationTime (0.9 seconds by
 * default).
 */
using DG.Tweening;
using System;
using UnityEngine;

[CreateAssetMenu(fileName = "FadingOutAllText_EndingCutsceneAnimationActionSO", menuName = "Scriptable Objects/Ending Cutscene/Animation Action/Fading Out All Text", order = 4)]
public class FadingOutAllText_EndingCutsceneAnimationActionSO : EndingCutsceneAnimationActionBaseSO
{
    [SerializeField]
    private float _fadingImageAnimationTime = .9f;

    protected override void InitAnimation()
    {
        JoinAnimation(_endingItem.credits2Text.DOFade(0, _fadingImageAnimationTime));

        JoinAnimation(_endingItem.creditsText.DOFade(0, _fadingImageAnimationTime));
    }
}
