/*
 * Extends the base button so that hovering shows a hover image and slides the content panel down
 * by offsetAnimation over 0.3 seconds. Unhovering hides the image and slides the panel back to
 * zero.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class TG_SelectModeEndlessModeButton : TG_Button
{
    [SerializeField]
    private GameObject contentPanel;

    [SerializeField]
    private Image hoverImage;

    [SerializeField]
    private float offsetAnimation = 20;

    [SerializeField]
    public GameObject lockPanel;

    protected override void MouseHoverEvent()
    {
        base.MouseHoverEvent();

        hoverImage.gameObject.SetActive(true);

        // Kills any running move first so that a quick hover and unhover never leaves two tweens
        // fighting over the panel.
        contentPanel.transform.DOKill();
        contentPanel.transform.DOLocalMoveY(-offsetAnimation, 0.3f);
    }

    public override void MouseUnHoverEvent()
    {
        base.MouseUnHoverEvent();

        hoverImage.gameObject.SetActive(false);

        contentPanel.transform.DOKill();
        contentPanel.transform.DOLocalMoveY(0, 0.3f);
    }
}
