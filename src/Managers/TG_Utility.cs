using System.IO;
using UnityEngine;

/// <summary>
/// Files of the game's folders: JSON data and images.
/// </summary>
public static class TG_Utility
{
    public static void CreateJSONFile(object data, string folderPath, string fileName)
    {
        Directory.CreateDirectory(folderPath);
        File.WriteAllText(Path.Combine(folderPath, fileName), JsonUtility.ToJson(data, true));
    }

    public static T ReadJSONFile<T>(string filePath)
    {
        return JsonUtility.FromJson<T>(File.ReadAllText(filePath));
    }

    /// <summary>
    /// A sprite of the whole image file (PNG or JPG), or null when there is none.
    /// </summary>
    public static Sprite LoadSprite(string filePath)
    {
        if (!File.Exists(filePath))
        {
            return null;
        }
        Texture2D texture = new Texture2D(2, 2);
        if (!texture.LoadImage(File.ReadAllBytes(filePath)))
        {
            return null;
        }
        return Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
    }
}
