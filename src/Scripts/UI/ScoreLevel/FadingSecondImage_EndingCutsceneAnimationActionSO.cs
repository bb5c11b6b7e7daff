/*
 * Ending-cutscene action that puts its configured sprite on the current item's endingGoodImage and
 * then passes a tween fading that image's alpha to 1 to JoinAnimation. The sprite is set before
 * the tween is built, so the fade reveals the new picture.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;

[CreateAssetMenuAttribute(fileName = "FadingSecondImage_EndingCutsceneAnimationActionSO", menuName = "Scriptable Objects/Ending Cutscene/Animation Action/Fading Second Image", order = 4)]
public class FadingSecondImage_EndingCutsceneAnimationActionSO : EndingCutsceneAnimationActionBaseSO
{
    [SerializeField]
    private Sprite _sprite;
    [SerializeField]
    private float _fadingImageAnimationTime = .9f;

    protected override void InitAnimation()
    {
        Image endingGoodImage = _endingItem.currentEndingCutsceneItemImage.endingGoodImage;
        endingGoodImage.sprite = _sprite; // Set sprite / image

        JoinAnimation(endingGoodImage.DOFade(1, _fadingImageAnimationTime));
    }
}
