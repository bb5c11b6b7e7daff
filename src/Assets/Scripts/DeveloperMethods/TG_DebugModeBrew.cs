using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The debug menu's brew window: the brew the story asks for now, the branch each rule of it leads to,
/// and what was last brewed for it.
/// </summary>
public class TG_DebugModeBrew : MonoBehaviour
{
    [SerializeField] private Text brewInfoText;

    public void InitBrewDebug()
    {
        TG_DialogueManager dialogueManager = TG_GameManager.Instance.dialogueManager;
        TG_BrewEventScriptableObject brewEvent = dialogueManager._brewEventScriptableObject;
        StringBuilder info = new StringBuilder();

        if (brewEvent == null)
        {
            info.Append("No brew requested");
        }
        else
        {
            info.AppendLine("Brew " + brewEvent.Id + " for " + dialogueManager._targetCharacterBrewKey);
            foreach (TG_DrinkBranchingRule rule in dialogueManager._ruleList)
            {
                info.AppendLine("- " + rule.targetBlock + " (" + rule.targetCharacter + " " + rule.affectionPoints + ")");
            }

            TG_BrewSaveData brewed = TG_Static.profileData.GetBrewDataByBrewId(brewEvent.Id);
            if (brewed != null)
            {
                info.Append("Last brewed: " + string.Join(", ", brewed.Ingredients));
            }
        }

        brewInfoText.text = info.ToString();
    }
}
