/*
 * Renders one frame of the set camera, or the main camera when none is set, into an off-screen
 * texture of the caller's size and returns it as PNG bytes.
 */
using UnityEngine;

/// <summary>
/// Takes the quick save's preview: the camera's picture rendered at the given size, as PNG bytes.
/// </summary>
public class ScreenshotHandler : MonoBehaviour
{
    [SerializeField] private Camera screenshotCamera;

    public byte[] TakeScreenshotAndReturnBytes(int width, int height)
    {
        Camera targetCamera = screenshotCamera ? screenshotCamera : Camera.main;
        RenderTexture renderTexture = new RenderTexture(width, height, 24);
        Texture2D screenshot = new Texture2D(width, height, TextureFormat.RGB24, false);

        if (targetCamera)
        {
            targetCamera.targetTexture = renderTexture;
            targetCamera.Render();
            targetCamera.targetTexture = null;
        }

        // ReadPixels copies from the active render texture, so ours is made active and the
        // previous one is put back afterwards.
        RenderTexture previous = RenderTexture.active;
        RenderTexture.active = renderTexture;
        screenshot.ReadPixels(new Rect(0, 0, width, height), 0, 0);
        screenshot.Apply();
        RenderTexture.active = previous;
        renderTexture.Release();

        return screenshot.EncodeToPNG();
    }
}
