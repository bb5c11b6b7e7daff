/*
 * Asset holding an array of content data assets. It has one field and no logic.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "TG_GameContentDataLibrary ", menuName = "Scriptable Objects/Game Content Data/TG_GameContentDataLibrary ", order = 1)]
public class TG_GameContentDataLibrary : ScriptableObject
{
    public  TG_GameContentDataScriptableObject[] dlcGameContentData;
}
