using System;
using UnityEngine;

/// <summary>
/// The quick save's preview picture, kept in the save as base64 text of its PNG bytes, back to a sprite.
/// </summary>
public static class TG_SaveImageExtensions
{
    /// <returns>The bytes, or null when there is no valid base64 text.</returns>
    public static byte[] DecodeBase64(this string base64)
    {
        if (string.IsNullOrEmpty(base64))
        {
            return null;
        }

        try
        {
            return Convert.FromBase64String(base64);
        }
        catch (FormatException)
        {
            return null;
        }
    }

    /// <returns>A sprite of the whole image, or null when the bytes are not an image.</returns>
    public static Sprite ToSprite(this byte[] imageBytes, FilterMode filterMode, float pixelsPerUnit)
    {
        Texture2D texture = new Texture2D(2, 2);
        if (!texture.LoadImage(imageBytes))
        {
            return null;
        }

        texture.filterMode = filterMode;
        return Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f), pixelsPerUnit);
    }
}
