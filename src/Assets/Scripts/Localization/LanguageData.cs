/*
 * Describes one selectable language and lazily loads its flag sprite from basePath joined with
 * imageName.
 */
using UnityEngine;

[System.Serializable]
public class LanguageData
{
    public string LanguageKey
    {
        get => languageKey;
        set => languageKey = value;
    }

    public string ImageName
    {
        get => imageName;
        set => imageName = value;
    }

    [SerializeField]
    private string languageKey;

    [SerializeField]
    private string imageName;//Image path from Mod/Localization/FlagImage

    private Sprite flagSprite;

    /// <summary>
    /// Not serialized, so data read from JSON has no base path until SetBasePath is called;
    /// GetFlagSprite needs it first.
    /// </summary>
    private string basePath;

    public LanguageData(string langugeKey, string basePath, string imageName)
    {
        this.languageKey = langugeKey;
        this.imageName = imageName;
        this.basePath = basePath;
        flagSprite = GetFlagSprite();
    }

    public LanguageData()
    {
    }

    public void SetBasePath(string path)
    {
        basePath = path;
    }

    public Sprite GetFlagSprite()
    {
        // A failed load leaves the cache null, so the next call tries the file again.
        if (flagSprite == null)
        {
            string path = System.IO.Path.Combine(basePath, imageName);
            return flagSprite = TG_Utility.LoadSprite(path);
        }
        return flagSprite;
    }
}
