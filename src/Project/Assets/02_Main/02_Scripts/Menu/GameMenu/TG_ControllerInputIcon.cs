/*
 * Holds the icon set for the current input device and answers sprite lookups by button type.
 * ChangeTypeControllerIcon chooses the set: a joystick uses the library entry for its device style
 * and falls back to the default controller icons, while any other controller type uses the PC
 * icons. GetIconButton then reads from whichever set was chosen last.
 */
using InControl;
using UnityEngine;
using UnityEngine.UI;

public class TG_ControllerInputIcon : MonoBehaviour
{
    public enum Buttontype
    {
        thumbStickL,
        thumbStickR,
        buttonA,
        buttonB,
        buttonX,
        buttonY,
        buttonUp,
        buttonDown,
        buttonLeft,
        buttonRight,
        buttonLB,
        buttonRB,
        buttonLT,
        buttonRT,
        buttonSelect,
        buttonPause,
    }

    [SerializeField] private TG_ControllerIconLibrarySO _controllerIconLibrarySo;
    [SerializeField] private TG_ControllerIconSO defaultControllerIcon;
    [SerializeField] private TG_ControllerIconSO defaultPcIcon;

    /// <summary>
    /// Starts as an empty instance until ChangeTypeControllerIcon runs, and becomes null if the
    /// chosen icon assets are unassigned.
    /// </summary>
    [SerializeField] private ControllerIcon controllerIcon = new ControllerIcon();

    public void ChangeTypeControllerIcon(TG_ControllerInputManager.ControllerType controllerType, InputDeviceStyle inputDeviceStyle)
    {
        if (controllerType == TG_ControllerInputManager.ControllerType.JOYSTICK)
        {
            controllerIcon = GetControllerIcon(inputDeviceStyle);
        }
        else
        {
            controllerIcon = defaultPcIcon?.ControllerIcon;
        }
    }

    private ControllerIcon GetControllerIcon(InputDeviceStyle inputDeviceStyle)
    {
        // Falls back to the default controller set when the library is unassigned, has no entry
        // for this style, or that entry carries no ControllerIcon.
        return _controllerIconLibrarySo?.GetData(inputDeviceStyle)?.ControllerIcon ?? defaultControllerIcon?.ControllerIcon;
    }

    public Sprite GetIconButton(Buttontype buttonType)
    {
        // Yields null when no icon set is selected, which callers treat as having no icon.
        return controllerIcon?.GetIconButton(buttonType);
    }
}
