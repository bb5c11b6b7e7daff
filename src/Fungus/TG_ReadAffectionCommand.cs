/*
 * Fungus command that reads a character's affection for the current in-game day, under the
 * dialogue manager's bound key, and stores it in the flowchart integer variable named "affection"
 * so later commands can branch on it.
 */
using Fungus;
using UnityEngine;

[CommandInfo("Drink Branching", "Get Affection",
    "Sets the affection variable in the flowchart, so can be used for branching")]
public class TG_ReadAffectionCommand : Command {
    public TG_ScriptableCharacterData character;

    public override void OnEnter() {
        var flow = GetFlowchart();
        var affection = TG_Static.GetCharacterAffection(TG_Static.CurrentDay.ingameDayKey, character.characterNameKey,
            TG_GenericSingelton<TG_GameManager>.Instance.dialogueManager.affectionCalculationBoundKey);
        flow.SetIntegerVariable("affection", affection);
        Continue();
    }

    public override string GetSummary() {
        return "Get Affection " + (character ? character.characterNameKey : "");
    }

    public override Color GetButtonColor() {
        return new Color32(240, 178, 97, 255);
    }
}
