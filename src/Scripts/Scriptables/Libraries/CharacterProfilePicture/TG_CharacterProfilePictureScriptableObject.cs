/*
 * Asset type that can be created from the editor menu and holds a profile picture sprite together
 * with a linked gallery data asset.
 */
using UnityEngine;

[System.Serializable]
[CreateAssetMenu(fileName = "CharacterProfilePicture", menuName = "Scriptable Objects/Character/New Character Profile Picture Data", order = 4)]
public class TG_CharacterProfilePictureScriptableObject : ScriptableObject {
	public Sprite profilePictureSprite;
	public TG_ScriptableGalleryData galleryDataSO;
}
