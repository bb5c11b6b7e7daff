/*
 * Library asset that fixes the generic library base to music song entries and adds nothing.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "TG_MusicLibrarySO", menuName = "Scriptable Objects/Music/MusicLibrarySO",order = 1)]
public class TG_MusicLibrarySO : ScriptableObjectLibraryBase<TG_ScriptableMusicSongApp>
{
    
}
