/*
 * Holds a comic's title key and fallback title, a preview sprite, and separate English and
 * Japanese page arrays. GetcomicPictures maps a language name to its pages and defaults to
 * English. GetPreviewPicture reads the current language from user settings. GetTitleComic
 * localizes the title and falls back to the raw text.
 */
using UnityEngine;


/// <summary>
/// This structure is used to store comic data for the comic gallery
/// </summary>
[System.Serializable]
[CreateAssetMenu(fileName = "comic", menuName = "Scriptable Objects/Comic/New Comic Item", order = 2)]
public class TG_ScriptableComicData : ScriptableObject
{
    public string comicTitleI2locId;
    public string comicTitle;
    public Sprite previewPicture;
    public Sprite[] comicPicturesEn;
    public Sprite[] comicPicturesJp;
    [TextArea]
    public string description;

    public Sprite[] GetcomicPictures(string language)
    {
        // Names must match exactly. Any other value, such as "French", gets the English pages.
        if(language == "English") {
            return comicPicturesEn;
        }else if(language == "Japanese") {
            return comicPicturesJp;
        }

        return comicPicturesEn;
    }

    public Sprite GetPreviewPicture()
    {
        Sprite tempImage;

        if(TG_Static.userSettingsData.CurrentLanguage == "English") {
            // Uses the first page as the preview, so this language's array needs at least one
            // sprite. The previewPicture field is used only for languages other than these two.
            tempImage = comicPicturesEn[0];
        }
        else if(TG_Static.userSettingsData.CurrentLanguage == "Japanese") {
            tempImage = comicPicturesJp[0];
        }
        else {
            tempImage = previewPicture;
        }
        return tempImage;
    }

    public string GetTitleComic()
    {
        var translateTile = TG_Static.localizer.DirectLocalization("comicUI/" + this.comicTitleI2locId);
        // A null or empty localization result falls back to the plain comicTitle.
        if (string.IsNullOrEmpty(translateTile))
        {
            translateTile = this.comicTitle;
        }

        return translateTile;
    }
    
}
