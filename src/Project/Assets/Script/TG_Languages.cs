/*
 * Holds the language names as string constants, plus a list of them in display order.
 */
using System.Collections.Generic;

public class TG_Languages {
    /// <summary>
    /// The constants are compile-time values, so this initializer sees them even though they are
    /// declared below it.
    /// </summary>
    public static readonly List<string> availableLanguageList = new List<string> { ENGLISH, INDONESIAN, JAPANESE, CHINESE, KOREAN, RUSSIAN, TRADITIONALCHINESE, GERMAN, FRENCH, SPANISH, TURKISH, BRAZIL, POLISH };

    public const string ENGLISH = "English";
    public const string INDONESIAN = "Indonesian";
    public const string JAPANESE = "Japanese";
    public const string CHINESE = "Chinese";
    public const string KOREAN = "Korean";
    public const string RUSSIAN = "Russian";
    public const string TRADITIONALCHINESE = "TraditionalChinese";
    public const string GERMAN = "German";
    public const string FRENCH = "French";
    public const string SPANISH = "Spanish";
    public const string TURKISH = "Turkish";
    public const string BRAZIL = "Brazil";
    public const string POLISH = "Polish";
}
