using System;
using DG.Tweening;
using UnityEngine;

// A comic layout: its panels and the animation that opens and closes them.
public class TG_ComicPanelLayoutUI : MonoBehaviour
{
    public float zoomAnimationTime = 0.6f;
    public Ease zoomEasing = Ease.InOutBack;

    [SerializeField] private ComicPanelAnimationBase comicPanelAnimation;

    public void OpenAnimation(Action onComplete)
    {
        StartCoroutine(comicPanelAnimation.DoOpenAnimation(onComplete));
    }

    public void CloseAnimation(Action onComplete)
    {
        StartCoroutine(comicPanelAnimation.DoCloseAnimation(onComplete));
    }
}
