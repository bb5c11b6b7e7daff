/*
 * Asset listing TG_AchievementData items, created from the Unity Create menu.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "AchievementLibrary", menuName = "Scriptable Objects/Library/Achievement Library")]
public class TG_AchievementLibrarySO : ScriptableObjectLibraryBase<TG_AchievementData>
{
}
