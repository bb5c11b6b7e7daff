/*
 * Button that sets its label and switches its normal animation between joystick and default
 * variants, storing the trigger and firing it at once.
 */
using UnityEngine;
using UnityEngine.UI;

public class TG_TrayInventoryButton : TG_Button {
    [SerializeField]
    private Text buttonText;
    readonly string NORMALJOYSTICK_ANIMATIONNAME = "NormalJoystick";
    readonly string NORMAL_ANIMATIONNAME = "Normal";
    public void SetButtonText(string text) {
        buttonText.text = text;
    }
    public void SetNormalAnimationButton(bool isJoystick = false) {
        string animationName = isJoystick ? NORMALJOYSTICK_ANIMATIONNAME : NORMAL_ANIMATIONNAME;
        button.animationTriggers.normalTrigger = animationName;
        button.animator.SetTrigger(animationName);
    }
}
