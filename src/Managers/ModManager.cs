/*
 * Defines a mod's descriptor as read from and written to JSON, plus the list of active mod IDs
 * that is saved. ModData keeps the name, cover file name, description and mod list in serialized
 * fields, while ID, folder path and cover sprite live only in memory and are filled by its
 * constructors. ModSaveData reduces a list of active mods to their IDs.
 */
using System;
using UnityEngine;

using System.IO;
using System.Collections.Generic;
[System.Serializable]
public class ModData
{
    [SerializeField]
    private string modname = "";

    [SerializeField]
    private string modCoverFileName = "";

    [SerializeField]
    private string modDescription = "";

    [SerializeField]
    private List<string> modsList = new List<string>();

    /// <summary>
    /// Not serialized: ID, path and sprite are absent after JSON loading and must come from the
    /// constructor or setters.
    /// </summary>
    private string modId = "";

    private string modPath = "";

    private Sprite modSprite;

    public string ModId { get => modId; set => modId = value; }
    public string Modname { get => modname; set => modname = value; }
    public string ModCoverFileName {
        get
        {
            // An empty cover name falls back to the default cover file, and the default is stored
            // back into the field.
            if(!string.IsNullOrEmpty(modCoverFileName))
            {
                return modCoverFileName;
            }
            return modCoverFileName = MODIMAGE_FILENAME;
        }
        set => modCoverFileName = value;
    } 
    public string ModDescription { get => modDescription; set => modDescription = value; }
    public List<string> ModsList { get => modsList; set => modsList = value; }
    public string ModPath { get => modPath; set => modPath = value; }
    public Sprite ModSprite { get => GetModSprite(); set => modSprite = value; }



    public ModData()
    {
    }

    public ModData(ModData modData, string modId, string modPath)
    {
        this.modId = modId;
        this.modname = modData.Modname;
        this.modDescription = modData.ModDescription;
        this.modCoverFileName = modData.ModCoverFileName;
        // Copies the list so later edits to either object's mod list do not affect the other.
        this.modsList = new List<string>(modData.ModsList);
        // ModPath is set before the sprite load below because the cover path is built from it.
        this.ModPath = modPath;

        //이미지 로딩 시간 너무 소요됨
        this.modSprite = GetModSprite();
    }

    //복사생성자
    public ModData(ModData modData)
    {
        this.modId = modData.ModId;
        this.modname = modData.Modname;
        this.modDescription = modData.ModDescription;
        this.modCoverFileName = modData.ModCoverFileName;
        this.modsList = new List<string>(modData.ModsList);
        this.ModPath = modData.ModPath;

        //이미지 로딩 시간 너무 소요됨
        this.modSprite = GetModSprite();
    }

    public Sprite GetModSprite()
    {
        // The cover is loaded once and cached; a null result from LoadSprite is not cached, so
        // later reads retry the load.
        if (modSprite == null)
        {
            var path = Path.Combine(ModPath, ModCoverFileName);
            return modSprite = TG_Utility.LoadSprite(path);
        }
        return modSprite;
    }

    public const string JSONMODDATA_FILENAME = "moddata.json";
    public const string MODIMAGE_FILENAME = "modcover.jpg";
    public const string uiLocalizationFileName = "uiLocalization.csv";
    public const string inGameLocalizationFileName = "inGameLocalization.csv";
    public const string localizationSettingFileName = "localizationSetting.json";
}


[System.Serializable]
public class ModSaveData
{
    [SerializeField]
    private List<string> modsList = new List<string>();
    public List<string> ModsList { get => modsList; set => modsList = value; }

    public ModSaveData(List<ModData> currentActiveModDatas)
    {
        List<string> list = new List<string>();
        // Keeps only IDs, in the same order as the active mod list.
        for(int i =0; i< currentActiveModDatas.Count;i++)
        {
            list.Add(currentActiveModDatas[i].ModId);
        }

        modsList = list;
    }
}
