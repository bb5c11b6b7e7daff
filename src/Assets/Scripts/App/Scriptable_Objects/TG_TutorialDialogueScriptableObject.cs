/*
 * Tutorial dialogue container that returns its dialogue strings as localized text.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "TutorialDialogues", menuName = "Scriptable Objects/Dialogue SO/New TutorialDialogues SO", order = 4)]
public class TG_TutorialDialogueScriptableObject : TG_DialogueContainerScriptableObject
{
    public override string[] GetDialogues()
    {
        List <string> _dialogues = new List <string>();
        for (int i=0; i< dialogueStrings.Length; i++)
        {
            var dialogue = dialogueStrings[i];
            // Each non-blank entry is treated as a localization key, and blank entries are
            // dropped, so the result can be shorter than dialogueStrings.
            if (!string.IsNullOrWhiteSpace(dialogue))
            {
                _dialogues.Add(TG_Static.localizer.DirectLocalization(dialogue));
            }
        }
        return _dialogues.ToArray();
    }
}
