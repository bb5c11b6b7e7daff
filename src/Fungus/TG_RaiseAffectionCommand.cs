/*
 * Fungus command that adds raiseBy to a character's affection for the current in-game day, where a
 * negative value lowers it, then continues.
 */
using Fungus;
using UnityEngine;

[CommandInfo("Drink Branching", "Raise Affection",
    "Raises the character's affection by a certain number, input negative number to lower affection instead")]
public class TG_RaiseAffectionCommand : Command {
    public string description;
    public TG_ScriptableCharacterData character;
    public int raiseBy;

    public override void OnEnter() {
        var dialogManager = TG_GenericSingelton<TG_GameManager>.Instance.dialogueManager;
        // The record id joins the dialogue manager's bound key and the flowchart name. For
        // example, bound key "A" in flowchart "Bar" gives "A_BarRaise".
        var id = $"{dialogManager.affectionCalculationBoundKey}_{GetFlowchart().GetName()}Raise";
        TG_Static.RaiseCharacterAffection(TG_Static.CurrentDay.ingameDayKey, id, character.characterNameKey, raiseBy);
        Continue();
    }

    public override string GetSummary() {
        return description;
    }

    public override Color GetButtonColor() {
        return new Color32(200, 178, 97, 255);
    }
}
