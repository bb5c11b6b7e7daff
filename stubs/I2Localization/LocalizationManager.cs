// Stand-in for I2 Localization (I2.Loc): terms read from I2's CSV layout, the current language, and the Localize components kept in it.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace I2.Loc
{
    public enum eSpreadsheetUpdateMode { None, Replace, Merge, AddNewTerms }

    public class LanguageSourceData
    {
        internal readonly List<string> languages = new List<string>();
        internal readonly List<string> terms = new List<string>();
        internal readonly Dictionary<string, Dictionary<string, string>> translations = new Dictionary<string, Dictionary<string, string>>();

        public void ClearAllData()
        {
            languages.Clear();
            terms.Clear();
            translations.Clear();
        }

        // Rows of Key[,Type][,Desc],<one column a language>; a language header may carry its code as "English [en]".
        public string Import_CSV(string Category, string CSVstring, eSpreadsheetUpdateMode UpdateMode = eSpreadsheetUpdateMode.Replace)
        {
            var rows = new Ideafixxxer.CsvParser.CsvParser().Parse(CSVstring);
            if (rows.Length == 0 || rows[0].Length == 0 || rows[0][0].Trim().ToLower() != "key") return "Bad Spreadsheet Format.\nFirst columns should be 'Key', 'Type' and 'Desc'";
            if (UpdateMode == eSpreadsheetUpdateMode.Replace) ClearAllData();

            var header = rows[0];
            int first = 1;
            if (first < header.Length && header[first].Trim().ToLower() == "type") first++;
            if (first < header.Length && header[first].Trim().ToLower() == "desc") first++;
            var columns = new string[header.Length];
            for (int i = first; i < header.Length; i++)
            {
                int code = header[i].IndexOf(" [");
                columns[i] = (code < 0 ? header[i] : header[i].Substring(0, code)).Trim();
                if (columns[i].Length > 0 && !languages.Contains(columns[i])) languages.Add(columns[i]);
            }

            for (int r = 1; r < rows.Length; r++)
            {
                var row = rows[r];
                if (string.IsNullOrEmpty(row[0])) continue;
                string term = string.IsNullOrEmpty(Category) ? row[0] : Category + "/" + row[0];
                if (translations.TryGetValue(term, out var texts))
                {
                    if (UpdateMode == eSpreadsheetUpdateMode.AddNewTerms) continue;
                }
                else
                {
                    translations.Add(term, texts = new Dictionary<string, string>());
                    terms.Add(term);
                }
                for (int i = first; i < row.Length && i < columns.Length; i++)
                {
                    if (!string.IsNullOrEmpty(columns[i]) && !string.IsNullOrEmpty(row[i])) texts[columns[i]] = row[i];
                }
            }
            return string.Empty;
        }
    }

    public static class LocalizationManager
    {
        // I2's global source (its I2Languages asset): the one the game fills through Sources[0].
        public static List<LanguageSourceData> Sources = new List<LanguageSourceData> { new LanguageSourceData() };

        private static string currentLanguage;

        // The language set, or the first one the sources hold while that one is not among them; a language they don't
        // hold is refused once some are loaded, and kept for later while none are.
        public static string CurrentLanguage
        {
            get
            {
                var languages = Sources.SelectMany(source => source.languages).ToList();
                if (!string.IsNullOrEmpty(currentLanguage) && (languages.Count == 0 || languages.Contains(currentLanguage))) return currentLanguage;
                return languages.FirstOrDefault() ?? string.Empty;
            }
            set
            {
                if (string.IsNullOrEmpty(value) || value == currentLanguage) return;
                if (Sources.Any(source => source.languages.Count > 0) && !Sources.Any(source => source.languages.Contains(value))) return;
                currentLanguage = value;
                LocalizeAll(true);
            }
        }

        // The term's text in the current language, or null when no source holds it.
        public static string GetTranslation(string Term, bool FixForRTL = true, int maxLineLengthForRTL = 0, bool ignoreRTLnumbers = true)
        {
            if (string.IsNullOrEmpty(Term)) return null;
            string language = CurrentLanguage;
            foreach (var source in Sources)
            {
                if (source.translations.TryGetValue(Term, out var texts) && texts.TryGetValue(language, out var text)) return text;
            }
            return null;
        }

        public static List<string> GetTermsList()
        {
            return Sources.SelectMany(source => source.terms).Distinct().ToList();
        }

        // The asset of that name (I2 looks it up among its sources' assets, then in Resources; here the engine's named assets).
        public static T GetTranslatedObject<T>(string AssetName) where T : Object
        {
            return string.IsNullOrEmpty(AssetName) ? null : DataAssets.Load<T>(AssetName);
        }

        public static void LocalizeAll(bool Force = false)
        {
            foreach (var localize in Object.FindObjectsByType<Localize>(FindObjectsInactive.Include, FindObjectsSortMode.None))
            {
                localize.OnLocalize(Force);
            }
        }
    }
}
