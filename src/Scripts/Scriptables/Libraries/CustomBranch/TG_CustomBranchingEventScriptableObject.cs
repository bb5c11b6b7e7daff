/*
 * Asset that can be created from the editor menu and stores an identifier and an ordered list of
 * branching rules, exposing both through get/set properties over serialized private fields.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "CustomBranchEvent", menuName = "Scriptable Objects/Custom Branch/New Custom Branch Event", order = 4)]
[System.Serializable]
public class TG_CustomBranchingEventScriptableObject : ScriptableObject
{
    //---------------------------- New Property --------------------------- ------------ Properties from here  
    #region New Property Data

    public string Id{
        set { id = value; }
        get { return id; }
    }

    public List<TG_CustomBranchingRule> BranchingRules {
        // Stores the given list reference as is, so later edits to that list show up in this
        // asset.
        set { branchingRules = value; }
        get { return branchingRules; }
    }
    #endregion

    [SerializeField] private string id;
    /// <summary>
    /// Starts as an empty list so a new asset never holds null here, though the setter can still
    /// assign null.
    /// </summary>
    [SerializeField] private List<TG_CustomBranchingRule> branchingRules = new List<TG_CustomBranchingRule>();
}
