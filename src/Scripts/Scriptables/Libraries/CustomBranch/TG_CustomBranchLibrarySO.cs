/*
 * Library asset of custom branching events that adds nothing beyond its base class.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "TG_CustomBranchLibrarySO", menuName = "Scriptable Objects/Custom Branch/CustomBranchLibrarySO", order = 1)]
public class TG_CustomBranchLibrarySO : ScriptableObjectLibraryBase<TG_CustomBranchingEventScriptableObject>
{
	
}
