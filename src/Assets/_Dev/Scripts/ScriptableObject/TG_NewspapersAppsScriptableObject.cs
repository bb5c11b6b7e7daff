/*
 * Builds localized title and content text for the newspaper app from two keys under a shared
 * prefix. When a lookup returns an empty string, it falls back to a fixed first entry.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "TG_NewspapersAppsScriptableObject", menuName = "Scriptable Objects/Newspaper/NewspapersAppsDay",order = 1)]
public class TG_NewspapersAppsScriptableObject : ScriptableObject
{
    public string titleKey;
    public string contentKey;

    private const string TITLE_CONST = "newspaperApp/";
    private const string CONTENT_CONST = "newspaperApp/";
    
    public string[] GetNewspaperLocalizationText()
    {
        var title = TG_Static.localizer.DirectLocalization(TITLE_CONST + titleKey);
        
        if (title == "")
        {
            // Concatenation gives the key "newspaperApp/title1"; the content fallback below gives
            // "newspaperApp/content1".
            title = TG_Static.localizer.DirectLocalization(TITLE_CONST+ "title" + 1);
        }
        
        var content = TG_Static.localizer.DirectLocalization(CONTENT_CONST + contentKey);
        
        if (content == "")
        {
            content = TG_Static.localizer.DirectLocalization(CONTENT_CONST+ "content" + 1);
        }
        
        // Title is always at index 0 and content at index 1.
        return new[] { title, content};

    }
}
