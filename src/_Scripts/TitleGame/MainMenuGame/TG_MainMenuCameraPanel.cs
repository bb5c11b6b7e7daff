/*
 * Shows a render texture passed in through SetRawImage on a RawImage and exposes its overlay Image
 * to callers.
 */
using UnityEngine;
using UnityEngine.UI;

public class TG_MainMenuCameraPanel : MonoBehaviour
{
    [SerializeField] private RawImage rawImage;

    [SerializeField] private Image overlayImage;

    public void SetRawImage(RenderTexture renderTexture)
    {
        rawImage.texture = renderTexture;
    }

    public Image GetOverlayImage()
    {
        return overlayImage;
    }
}
