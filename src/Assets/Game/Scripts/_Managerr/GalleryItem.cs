/*
 * Serializable gallery entry: a UI Image, its picture, a description, an unlock flag and a key.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class TG_GalleryItem
{   
    public Image image;
    public Sprite galleryPicture;
    public string description;    
    public bool isUnlocked;
    public string key;
}
