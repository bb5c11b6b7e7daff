using UnityEngine;

/// <summary>
/// This structure is used to store data for gallery
/// </summary>
[System.Serializable]
[CreateAssetMenu(fileName = "gallery", menuName = "Scriptable Objects/Gallery/New Gallery Item", order = 2)]
public class TG_ScriptableGalleryData : TG_UnlockableSOBase
{
    public string galleryItemKey;
    public Sprite galleryPicture;
    public bool immediatelyUnlocked = false;
    [TextArea]
    public string description;

    public override void Unlock()
    {
        TG_Static.UnlockGallery(galleryItemKey);
    }
}
