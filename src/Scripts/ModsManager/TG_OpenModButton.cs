/*
 * Switches a mod button's image and label to hoverColor on hover and puts back their earlier
 * colors when the pointer leaves.
 */
using UnityEngine;
using UnityEngine.UI;

public class TG_OpenModButton : TG_Button {
	[SerializeField] private Image modImage;
	[SerializeField] private Text modText;

	//Color
	[SerializeField] private Color hoverColor = new Color32(135, 119, 119, 255);

	private Color unHoverBadgeColor;
	private Color unHoverNotYouTextColor;
	private Color unHoverWelcomeColor;

	private bool initUnhoverColor = false;

	protected override void MouseHoverEvent(){
		// Captures the resting colors before the first tint; captured after it, they would already
		// be hoverColor.
		if (!initUnhoverColor) {
			InitUnhoverColor ();
		}
		base.MouseHoverEvent();
		modImage.color = hoverColor;
		modText.color = hoverColor;
	}

	public override void MouseUnHoverEvent()
	{
		if (!initUnhoverColor) {
			InitUnhoverColor ();
		}
		modImage.color = unHoverBadgeColor;
		modText.color = unHoverWelcomeColor;
	}

	/// <summary>
	/// Runs once; later hovers reuse the stored colors.
	/// </summary>
	private void InitUnhoverColor(){
		unHoverWelcomeColor = modText.color;
		unHoverBadgeColor = modImage.color;
		initUnhoverColor = true;
	}
}
