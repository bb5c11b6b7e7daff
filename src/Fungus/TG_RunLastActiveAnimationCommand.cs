/*
 * Fungus command that replays the last active animation of the character stored for the
 * smartphone, sets the static save-last-animation flag and continues.
 */
using Fungus;
using UnityEngine;

[CommandInfo("SmartPhone", "Run Previous Animation", "Run the previously active animation before opening smartphone")]
public class TG_RunLastActiveAnimationCommand : Command
{
    public string description;
    
    public override void OnEnter()
    {
        // TG_Static.characterSpineSP is set by TG_ToggleBlockSmartPhoneCommand when it closes
        // phone access.
        TG_Static.characterSpineSP.SpineState.characterSpineGameObject.RunLastActiveAnimation();
        TG_Static.saveLastAnimation = true;
        Continue();
    }
    public override string GetSummary()
    {
        return description;
    }
    public override Color GetButtonColor()
    {
        return new Color32(255, 255, 255, 255);
    }

}
