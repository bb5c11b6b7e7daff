using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The debug menu's custom branch window: a button for every rule of the story's last custom branch,
/// which takes that rule's branch whatever its conditions.
/// </summary>
public class TG_DebugModeCustomBranch : MonoBehaviour
{
    [SerializeField] private Button branchButtonPrefab;
    [SerializeField] private Transform branchButtonContentPanel;

    private readonly List<Button> branchButtons = new List<Button>();

    public void InitCustomBranch()
    {
        foreach (Button branchButton in branchButtons)
        {
            Destroy(branchButton.gameObject);
        }
        branchButtons.Clear();

        TG_DialogueManager dialogueManager = TG_GameManager.Instance.dialogueManager;
        foreach (TG_CustomBranchingRule rule in dialogueManager._customBranchRuleList)
        {
            Button branchButton = Instantiate(branchButtonPrefab, branchButtonContentPanel);
            branchButton.GetComponentInChildren<Text>().text = rule.targetBlock;
            branchButton.onClick.AddListener(() =>
            {
                TG_DebugMode.Instance.CloseDebugMode();
                dialogueManager._targetBlock = rule.targetBlock;
                dialogueManager.JumpToBlock();
            });
            branchButtons.Add(branchButton);
        }
    }
}
