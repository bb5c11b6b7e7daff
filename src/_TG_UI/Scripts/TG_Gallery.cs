/*
 * Holds one gallery entry's saved state: a key plus viewed and unlocked flags, kept in private
 * serialized fields behind plain get/set properties.
 */
using UnityEngine;

[System.Serializable]
public class TG_GallerySaveData
{
    /// <summary>
    /// Unity serializes these private fields because of SerializeField; the properties are not
    /// serialized.
    /// </summary>
    [SerializeField]
    private string galleryKey;
    [SerializeField]
    private bool viewed;
    [SerializeField]
    private bool isUnlocked;

    public string GalleryKey
    {
        get
        {
            return galleryKey;
        }
        set
        {
            galleryKey = value;
        }
    }
    public bool Viewed
    {
        get
        {
            return viewed;
        }
        set
        {
            viewed = value;
        }
    }
    public bool IsUnlocked
    {
        get
        {
            return isUnlocked;
        }
        set
        {
            isUnlocked = value;
        }
    }
}
