using UnityEngine;

/// <summary>
/// Readable copies of textures: a render texture read back into a Texture2D, and a Texture2D turned about its centre.
/// </summary>
public static class TG_TextureExtensions
{
    public static Texture2D ToTexture2D(this Texture texture, FilterMode filterMode)
    {
        Texture2D result = new Texture2D(texture.width, texture.height, TextureFormat.RGBA32, false);

        if (texture is Texture2D texture2D)
        {
            result.SetPixels(texture2D.GetPixels());
        }
        else
        {
            // ReadPixels reads from RenderTexture.active, so it is pointed at the source, then
            // restored for other rendering.
            RenderTexture previous = RenderTexture.active;
            RenderTexture.active = texture as RenderTexture;
            result.ReadPixels(new Rect(0, 0, texture.width, texture.height), 0, 0);
            RenderTexture.active = previous;
        }

        result.filterMode = filterMode;
        // Apply uploads the pixels to the GPU.
        result.Apply();
        return result;
    }

    /// <summary>
    /// Turns the picture by degrees, counterclockwise, about its centre; corners turned out of the picture are left clear.
    /// </summary>
    public static Texture2D RotateTexture(this Texture2D texture, float degrees)
    {
        // Centre between pixel centres: a width of 4 gives 1.5.
        int width = texture.width, height = texture.height;
        Color[] source = texture.GetPixels();
        Color[] rotated = new Color[source.Length];
        float cos = Mathf.Cos(degrees * Mathf.Deg2Rad), sin = Mathf.Sin(degrees * Mathf.Deg2Rad);
        float centerX = (width - 1) / 2f, centerY = (height - 1) / 2f;

        for (int y = 0; y < height; y++)
        {
            for (int x = 0; x < width; x++)
            {
                float dx = x - centerX, dy = y - centerY;
                // Inverse mapping: each output pixel fetches its source pixel, so the result has
                // no holes.
                int sourceX = Mathf.RoundToInt(cos * dx + sin * dy + centerX);
                int sourceY = Mathf.RoundToInt(-sin * dx + cos * dy + centerY);
                // Out-of-range sources leave the default Color, all zeros, so those corners stay
                // clear.
                if (sourceX >= 0 && sourceX < width && sourceY >= 0 && sourceY < height)
                {
                    rotated[y * width + x] = source[sourceY * width + sourceX];
                }
            }
        }

        Texture2D result = new Texture2D(width, height, TextureFormat.RGBA32, false);
        result.filterMode = texture.filterMode;
        result.SetPixels(rotated);
        result.Apply();
        return result;
    }
}
