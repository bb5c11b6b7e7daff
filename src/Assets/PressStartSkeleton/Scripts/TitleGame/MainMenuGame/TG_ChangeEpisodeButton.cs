/*
 * Tints the notebook image and label with hoverColor on hover and restores their resting colours
 * on unhover. The resting colours are captured once, lazily, on the first hover or unhover event,
 * so they are whatever the components showed at that moment.
 */
using UnityEngine;
using UnityEngine.UI;

public class TG_ChangeEpisodeButton : TG_Button
{
    [SerializeField] private Image notebookImage;
    [SerializeField] private Text changeEpisodeText;
    [SerializeField] private Color hoverColor = new Color32(135,119,119,255);
    private Color unHoverBadgeColor;
    private Color unHoverNotYouTextColor;
    private Color unHoverWelcomeColor;
    private bool initUnhoverColor = false;

    protected override void MouseHoverEvent()
    {
        // Captured before tinting; capturing afterwards would record hoverColor as the resting
        // colour.
        if (!initUnhoverColor)
        {
            InitUnhoverColor();
        }

        base.MouseHoverEvent();
        notebookImage.color = hoverColor;
        changeEpisodeText.color = hoverColor;
    }

    public override void MouseUnHoverEvent()
    {
        if (!initUnhoverColor)
        {
            InitUnhoverColor();
        }

        notebookImage.color = unHoverBadgeColor;
        changeEpisodeText.color = unHoverWelcomeColor;
    }

    private void InitUnhoverColor()
    {
        unHoverWelcomeColor = changeEpisodeText.color;
        unHoverBadgeColor = notebookImage.color;
        initUnhoverColor = true;
    }
}
