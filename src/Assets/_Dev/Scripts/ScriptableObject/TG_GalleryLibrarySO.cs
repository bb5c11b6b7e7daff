/*
 * Asset holding an array of gallery entries. SetGalleryLibrarySO makes this library share the
 * other library's array reference rather than copy it.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "TG_GalleryLibrarySO", menuName = "Scriptable Objects/Gallery/GalleryLibrarySO", order = 1)]
public class TG_GalleryLibrarySO : ScriptableObject
{
    public TG_ScriptableGalleryData[] galleryDataList;

    public void SetGalleryLibrarySO(TG_GalleryLibrarySO galleryLibrarySO)
    {
        galleryDataList = galleryLibrarySO.galleryDataList;
    }
}
