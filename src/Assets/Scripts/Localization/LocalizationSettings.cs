/*
 * Wraps the language list in a class because JsonUtility reads and writes objects, not bare lists;
 * this is the shape of localizationSetting.json.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class LocalizationSettings
{
    public List<LanguageData> LanguageDatas { get => languageDatas; set => languageDatas = value; }

    [SerializeField]
    private  List<LanguageData> languageDatas = new List<LanguageData>();


    public void AddLanguageData(LanguageData language)
    {
        languageDatas.Add(language);
    }
}
