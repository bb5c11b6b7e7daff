/*
 * Library of character data assets that can report whether any entry's characterNameKey equals a
 * key, by scanning entries in order.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "CharacterDataLibrarySO", menuName = "Scriptable Objects/Character/Character Data Library SO", order = 1)]
public class TG_CharacterDataLibrarySO : ScriptableObjectLibraryBase<TG_ScriptableCharacterData>
{
    public bool CheckCharacterContains(string characterKey) {
        for (int i = 0; i < DataList.Count; i++) {
            if (DataList[i]?.characterNameKey == characterKey) {
                return true;
            }
        }
        return false;
    }
}
