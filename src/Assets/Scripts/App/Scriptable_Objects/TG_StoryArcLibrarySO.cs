/*
 * Creatable library asset of story arc data; all its behavior comes from
 * ScriptableObjectLibraryBase.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "TG_StoryArcLibrarySO", menuName = "Scriptable Objects/Story Arc Data/TG_StoryArcLibrarySO", order = 1)]
public class TG_StoryArcLibrarySO : ScriptableObjectLibraryBase<TG_ScriptableStoryArcData>
{
}
