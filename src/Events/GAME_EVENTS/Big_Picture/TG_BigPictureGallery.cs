/*
 * Component that exposes the Image showing a large gallery picture.
 */
using UnityEngine;
using UnityEngine.UI;

public class TG_BigPictureGallery : MonoBehaviour
{
    public Image bigPicture;
}
