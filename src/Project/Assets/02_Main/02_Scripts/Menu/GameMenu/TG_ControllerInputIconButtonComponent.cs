/*
 * Shows the sprite for one serialized button type on an Image. It refreshes that sprite once at
 * Start and again each time the controller input manager raises its input-changed event. The
 * sprite comes from the manager's controllerInputIcon. When there is no manager or no sprite for
 * the button, the image's GameObject is hidden.
 */
using UnityEngine;
using UnityEngine.UI;
using static TG_ControllerInputIcon;

public class TG_ControllerInputIconButtonComponent : MonoBehaviour
{
    [SerializeField] private Image buttonIconImage;
    [SerializeField] private Buttontype buttontype;

    private TG_ControllerInputManager contollerManager;

    void Start()
    {
        if (buttonIconImage == null)
        {
            // Falls back to an Image on this same GameObject when none is assigned.
            buttonIconImage = GetComponent<Image>();
        }

        contollerManager = TG_GenericSingelton<TG_ControllerInputManager>.Instance;
        if (contollerManager)
        {
            // The handler ignores the device style it receives. It rereads the icon from the
            // manager's current set for this component's button type.
            contollerManager.InputChangedFunction += (InControl.InputDeviceStyle a) => { AssignIcon(buttontype); };
        }

        // Runs once right away, so the icon is correct before any device change is reported.
        AssignIcon(buttontype);
    }

    private void AssignIcon(Buttontype buttontype)
    {
        if (buttonIconImage != null)
        {
            if (contollerManager)
            {
                Sprite icon = contollerManager.controllerInputIcon.GetIconButton(buttontype);
                if (icon)
                {
                    buttonIconImage.sprite = icon;
                    // Keeps icons of different proportions from stretching to fill the image's
                    // rect.
                    buttonIconImage.preserveAspect = true;
                    buttonIconImage.gameObject.SetActive(true);
                }
                else
                {
                    // Clears the sprite and hides the image so that no stale icon from an earlier
                    // device stays visible.
                    buttonIconImage.sprite = null;
                    buttonIconImage.gameObject.SetActive(false);
                }
            }
            else
            {
                buttonIconImage.sprite = null;
                buttonIconImage.gameObject.SetActive(false);
            }
        }
    }
}
