/*
 * Asset that pairs a list of response keys with a list of branching rules. It holds data only.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "TG_FreeBrewSpecialResponseSO", menuName = "Scriptable Objects/Endless Mode/FreeBrewSpecialResponseSO", order = 1)]
public class TG_FreeBrewSpecialResponseSO  : ScriptableObject
{
    public List<string> responseKeys;
    public List<TG_SpecificBranchingRule> rules = new List<TG_SpecificBranchingRule>();

}
