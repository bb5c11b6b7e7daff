/*
 * Ending-cutscene action that sets its sprite on the current item's normal image and drops the
 * image panel one panel height below its anchor. It then passes two tweens to JoinAnimation: one
 * tilts the panel to a random angle and one raises it to local y 0.
 */
using DG.Tweening;
using System;
using UnityEngine;

[CreateAssetMenuAttribute(fileName = "FirstImage_EndingCutsceneAnimationActionSO", menuName = "Scriptable Objects/Ending Cutscene/Animation Action/First Image", order = 4)]
public class FirstImage_EndingCutsceneAnimationActionSO : EndingCutsceneAnimationActionBaseSO
{
    [SerializeField]
    private Sprite _sprite;
    [SerializeField]
    private float _maxAngleRotation = 6;
    [SerializeField]
    private float _photoRotationTime = .3f;
    [SerializeField]
    private float _moveTime = .6f;

    protected override void InitAnimation()
    {
        _endingItem.currentEndingCutsceneItemImage.endingNormalImage.sprite = _sprite; // Set sprite / image

        RectTransform imagePanel = _endingItem.currentEndingCutsceneItemImage.imagePanel;
        // The Vector3 becomes the Vector2 anchoredPosition; a 400 px tall panel starts at y -400.
        imagePanel.anchoredPosition = new Vector3(0, -imagePanel.rect.height); // Set start position

        // Float Random.Range returns a value from 0 to _maxAngleRotation, so the default tilts the
        // panel between 0 and 6 degrees about z, and never in the negative direction.
        JoinAnimation(imagePanel.DORotate(new Vector3(0, 0, UnityEngine.Random.Range(0, _maxAngleRotation)), _photoRotationTime, RotateMode.Fast));
        JoinAnimation(imagePanel.DOLocalMoveY(0, _moveTime)); // Move the image from bottom to top
    }
}
