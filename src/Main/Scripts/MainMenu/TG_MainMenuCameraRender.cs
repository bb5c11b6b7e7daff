/*
 * Connects the menu camera's render texture to a camera panel and moves the overlay image over to
 * that panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class TG_MainMenuCameraRender : MonoBehaviour
{
    public Camera cameraRender;
    public RenderTexture renderTexture;
    [HideInInspector]
    public Image overlayImage;

    public TG_MainMenuCameraPanel mainMenuCameraPanel;

    public void SetMainMenuCameraPanel(TG_MainMenuCameraPanel mainMenuCameraPanel)
    {
        mainMenuCameraPanel.SetRawImage(renderTexture);
        this.mainMenuCameraPanel = mainMenuCameraPanel;

        var overlayNewImage = mainMenuCameraPanel.GetOverlayImage();

        // On the first call there is no previous overlay, so the panel's own overlay color is
        // kept. Later calls carry the old overlay's tint over to the new panel.
        if(overlayImage != null)
        {
            overlayNewImage.color = overlayImage.color;
        }

        overlayImage = overlayNewImage;
    }
}
