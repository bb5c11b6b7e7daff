/*
 * An asset pairing a layout ID with the prefab that the comic panel manager instantiates.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "ComicLayout", menuName = "Scriptable Objects/Comic Panel/New Comic Layout")]
public class TG_ScriptableObjectComicLayout : ScriptableObject
{
    public string comicPanelID;
    public TG_ComicPanelLayoutUI comicPanelLayoutPrefab;
}
