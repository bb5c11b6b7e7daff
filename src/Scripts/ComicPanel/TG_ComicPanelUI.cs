using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

// One panel of a comic layout: the stage position and character it shows, its camera and the layer that dims it.
public class TG_ComicPanelUI : MonoBehaviour
{
    public string position;
    public string character;

    [SerializeField] private Camera comicPanelCamera;
    [SerializeField] private Image fadingLayer;

    public Camera GetComicPanelCamera()
    {
        return comicPanelCamera;
    }

    public void SetAlphaFadingLayer(float alpha, float duration)
    {
        fadingLayer.DOKill();
        fadingLayer.DOFade(alpha, duration);
    }
}
