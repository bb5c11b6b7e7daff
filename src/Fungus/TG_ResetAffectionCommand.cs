/*
 * Fungus command that resets affection for each listed brew event on the current in-game day, one
 * per frame, then saves the profile once and continues.
 */
using Fungus;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[CommandInfo("Reset Stuff", "Reset Affection", "Reset Affection from certain Brew")]
public class TG_ResetAffectionCommand : Command {
    public List<TG_BrewEventScriptableObject> brewEventList = new();

    public override void OnEnter() {
        // Continue is called from inside the coroutine, so the flowchart waits until every reset
        // and the save are done.
        StartCoroutine(DoResetCharacterAffection());
    }

    IEnumerator DoResetCharacterAffection() {
        var listCount = brewEventList.Count;
        if (listCount > 0) {
            for (var i = 0; i < listCount; i++) {
                var scriptableObject = brewEventList[i];
                TG_Static.ResetCharacterAffection(TG_Static.CurrentDay.ingameDayKey, scriptableObject.Id,
                    scriptableObject.TargetCharacterBrew, false);
                // Waits one frame after each reset, so a list of 3 events takes 3 frames before
                // the save.
                yield return null;
            }

            // The save runs only when the list is non-empty; an empty list just continues.
            TG_SaveLoadManager.SaveProfileData();
        }

        Continue();
    }

    public override string GetSummary() {
        return $"Resets affection on brew ID\'s listed here";
    }
    public override Color GetButtonColor() {
        return new Color32(200, 178, 97, 255);
    }
}
