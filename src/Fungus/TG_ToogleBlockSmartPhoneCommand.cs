/*
 * Fungus command that toggles smartphone access. When the phone can be opened, it blocks access,
 * stores the block name to execute and snapshots the character's current animation state into a
 * static reaction record. Otherwise it reopens access and clears the block name and the record.
 * The stored character is what TG_RunLastActiveAnimationCommand replays from.
 */
using Fungus;
using UnityEngine;

[CommandInfo("SmartPhone", "Toggle SP Accessibility", "Toggles the accessibility of the smartphone")]
public class TG_ToggleBlockSmartPhoneCommand : Command
{
    public string description;
    public string blockToExecute;
    public CharacterSpine character;

    public override void OnEnter()
    {
        if (TG_GenericSingelton<TG_GameManager>.Instance != null)
        {
            // Works as a toggle: two runs in a row first block the phone and then unblock it.
            if (TG_GenericSingelton<TG_GameManager>.Instance.smartPhoneManager.canOpenSmartPhone)
            {
                // Needs character and its spine object assigned, since both are read directly in
                // this branch.
                TG_Static.characterSpineSP = character;
                var spineData = character.SpineState.characterSpineGameObject;
                TG_GenericSingelton<TG_GameManager>.Instance.smartPhoneManager.canOpenSmartPhone = false;
                TG_GenericSingelton<TG_GameManager>.Instance.smartPhoneManager.blockToExecute = blockToExecute;
                // A new record is made each time, so values from an earlier snapshot never carry
                // over.
                TG_Static.smartPhoneReactionData = new TG_CharacterSmartPhoneReaction();
                TG_Static.smartPhoneReactionData.characterName = character.NameText;
                TG_Static.smartPhoneReactionData.loopLastActive = spineData.loopLastActive;
                TG_Static.smartPhoneReactionData.lastActiveAnimation = spineData.lastActiveAnimation;
                TG_Static.smartPhoneReactionData.lastActiveID = spineData.lastActiveID;
                TG_Static.smartPhoneReactionData.blockName = blockToExecute;
            }
            else
            {
                TG_GenericSingelton<TG_GameManager>.Instance.smartPhoneManager.canOpenSmartPhone = true;
                TG_GenericSingelton<TG_GameManager>.Instance.smartPhoneManager.blockToExecute = "";
                TG_Static.smartPhoneReactionData = null;
            }
        }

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
