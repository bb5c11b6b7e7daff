/*
 * Library asset of brew events that adds nothing beyond its base class.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "TG_BrewLibrarySO", menuName = "Scriptable Objects/Brew/BrewLibrarySO", order = 1)]
public class TG_BrewLibrarySO : ScriptableObjectLibraryBase<TG_BrewEventScriptableObject>
{
	
}
