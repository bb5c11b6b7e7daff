/*
 * Swaps the cup sprite and tweens the start-day text color over 0.3 s with DOTween when the
 * pointer enters or leaves. The hover and unhover overrides run the base behavior first, and
 * clicks are left entirely to the base button.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class TG_NewspaperCupButton : TG_Button
{
    [SerializeField] private Image cupImage;
    [SerializeField] private Sprite hoverSprite;
    [SerializeField] private Sprite unhoverSprite;

    [SerializeField] private Text startDayText;
    [SerializeField] private Color textHoverColor;
    [SerializeField] private Color textNormalColor;

    public override void ButtonOnClickEvent()
    {
        base.ButtonOnClickEvent();
    }

    protected override void MouseHoverEvent()
    {
        base.MouseHoverEvent();
        cupImage.sprite = hoverSprite;

        startDayText.DOColor(textHoverColor, 0.3f);
    }

    public override void MouseUnHoverEvent()
    {
        base.MouseUnHoverEvent();
        cupImage.sprite = unhoverSprite;

        startDayText.DOColor(textNormalColor, 0.3f);
    }

}
