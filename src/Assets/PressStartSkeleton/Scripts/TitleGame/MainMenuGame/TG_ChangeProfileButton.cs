/*
 * Tints the badge image and both texts with hoverColor on hover and restores each one's own
 * resting colour on unhover. The resting colours are captured once, lazily, on the first hover or
 * unhover event.
 */
using UnityEngine;
using UnityEngine.UI;

public class TG_ChangeProfileButton : TG_Button
{
    [SerializeField] private Image badgeImage;
    [SerializeField] private Text welcomeText;
    [SerializeField] private Text notYouText;
    [SerializeField] private Color hoverColor = new Color32(135,119,119,255);
    private Color unHoverBadgeColor;
    private Color unHoverNotYouTextColor;
    private Color unHoverWelcomeColor;
    private bool initUnhoverColor = false;

    protected override void MouseHoverEvent()
    {
        // Must run before the tint below, or hoverColor would be saved as the resting colour and
        // unhover could never restore the originals.
        if (!initUnhoverColor)
        {
            InitUnhoverColor();
        }

        base.MouseHoverEvent();
        badgeImage.color = hoverColor;
        welcomeText.color = hoverColor;
        notYouText.color = hoverColor;
    }

    public override void MouseUnHoverEvent()
    {
        if (!initUnhoverColor)
        {
            InitUnhoverColor();
        }

        badgeImage.color = unHoverBadgeColor;
        welcomeText.color = unHoverWelcomeColor;
        notYouText.color = unHoverNotYouTextColor;
    }

    private void InitUnhoverColor()
    {
        unHoverWelcomeColor = welcomeText.color;
        unHoverBadgeColor = badgeImage.color;
        unHoverNotYouTextColor = notYouText.color;
        initUnhoverColor = true;
    }
}
