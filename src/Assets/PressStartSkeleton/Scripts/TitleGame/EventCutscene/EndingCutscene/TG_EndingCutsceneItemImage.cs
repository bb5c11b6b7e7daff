/*
 * Holds one ending entry's panel rect, its normal and good images, and a colour field defaulting
 * to RGB 185, 144, 111.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class TG_EndingCutsceneItemImage : MonoBehaviour
{
    public RectTransform imagePanel;
    public Image endingNormalImage;
    public Image endingGoodImage;
    public Color emptyImageColor = new Color32(185, 144, 111, 255);
}
