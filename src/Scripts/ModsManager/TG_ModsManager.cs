/*
 * Finds mod folders under the game's data directory in "Mods", builds one ModData per folder keyed
 * by folder name, and tracks which of them are active. LoadLocalizationSetting sets the startup
 * order: base localization settings load first, then, when active is true, the folder scan, then
 * the saved selection through TG_SaveLoadModManager, then mod localization settings. Path
 * properties build their path on first read and cache it in a static field. Mod-specific paths
 * carry MODNAME_TAG, which is replaced by a folder name. The two loader components are found on,
 * or added to, the Instance GameObject the first time they are read.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using I2.Loc;
using UnityEngine;

public class TG_ModsManager : TG_GenericSingelton<TG_ModsManager> {
	//template instance
	private static TG_ModsManager instance;

	/// <summary>
	/// Placeholder inside the cached mod path templates; GetModBaseLocalizationPath,
	/// GetModBaseVOPath and CheckMod swap it for a mod folder name.
	/// </summary>
	public const string MODNAME_TAG = "[MODSNAME]";
	/// <summary>
	/// Path caches, filled on first property read; an empty or null value makes the getter rebuild
	/// the path.
	/// </summary>
	private static string baseLocalizationPath;
	private static string modPath;
	private static string modBaseLocalizationPath;
	private static string modBaseVOPath;

	[SerializeField] private TG_LocalizationExternalFileLoader localizationExternalFileLoader;
	[SerializeField]
	private TG_LocalizationExternalFileModLoader localizationExternalFileModLoader;

	//------------------------------------------------------------ Property --------------------------------
	public static TG_ModsManager Instance{
		get{
			// Reuses a manager already in the scene; only when none exists is a new GameObject
			// created with the component added.
			if(instance == null){
				instance = FindFirstObjectByType<TG_ModsManager>();
			}

			if(instance == null){
				GameObject obj = new GameObject (nameof (TG_ModsManager));
				instance = obj.AddComponent<TG_ModsManager> ();
			}

			return instance;
		}
	}
	public static string BaseLocalizationPath{
		get{
			if(string.IsNullOrEmpty(baseLocalizationPath)){
				baseLocalizationPath = Path.Combine (Application.streamingAssetsPath, "Localization");
			}

			return baseLocalizationPath;
		}
	}

	public static string ModPath{
		get{
			if(string.IsNullOrEmpty(modPath)){
				modPath = Path.Combine (Application.dataPath, "Mods");
			}

			return modPath;
		}
	}

	public static string ModBaseLocalizationPath{
		get{
			if(string.IsNullOrEmpty(modBaseLocalizationPath)){
				// Template such as dataPath/Mods/[MODSNAME]/Localization, kept with the tag so one
				// cached string serves every mod.
				modBaseLocalizationPath = Path.Combine (Application.dataPath, "Mods", MODNAME_TAG, "Localization");
			}

			return modBaseLocalizationPath;
		}
	}

	/// <summary>
	/// For modName "Alpha" the result is dataPath/Mods/Alpha/Localization.
	/// </summary>
	public static string GetModBaseLocalizationPath(string modName){
		return ModBaseLocalizationPath.Replace (MODNAME_TAG, modName);
	}

	public static string ModBaseVOPath{
		get{
			if(string.IsNullOrEmpty(modBaseVOPath)){
				modBaseVOPath = Path.Combine (Application.dataPath, "Mods", MODNAME_TAG, "VO");
			}

			return modBaseVOPath;
		}
	}

	public TG_LocalizationExternalFileLoader LocalizationExternalFileLoader{
		get{
			// Looks on the singleton's GameObject, not necessarily this one, and adds the
			// component there if it is missing.
			if(localizationExternalFileLoader == null){
				localizationExternalFileLoader = Instance.GetComponent<TG_LocalizationExternalFileLoader> ();
			}

			if(localizationExternalFileLoader == null){
				localizationExternalFileLoader = Instance.gameObject.AddComponent<TG_LocalizationExternalFileLoader> ();
			}

			return localizationExternalFileLoader;
		}set{
			localizationExternalFileLoader = value;
		}
	}

	public TG_LocalizationExternalFileModLoader LocalizationExternalFileModLoader{
		get{
			if(localizationExternalFileModLoader == null){
				localizationExternalFileModLoader = Instance.GetComponent<TG_LocalizationExternalFileModLoader> ();
			}

			if(localizationExternalFileModLoader == null){
				localizationExternalFileModLoader = Instance.gameObject.AddComponent<TG_LocalizationExternalFileModLoader> ();
			}

			return localizationExternalFileModLoader;
		}set{
			localizationExternalFileModLoader = value;
		}
	}

	public static string GetModBaseVOPath(string modName){
		return ModBaseVOPath.Replace (MODNAME_TAG, modName);
	}

	public Dictionary<string, ModData> GetListOfModsFromDirectory(){
		// Clearing first means deleted folders vanish from the result; activeModDictionary is not
		// touched here.
		allModDictionary.Clear ();
		if (Directory.Exists(ModPath))
		{

			string[] folderList = Directory.GetDirectories(ModPath);
			LoadListModData(folderList);
		}
		else
		{
			// When the folder is missing it is created and the method returns an empty dictionary.
			Directory.CreateDirectory(ModPath);
		}
		return allModDictionary;
	}
	public List<ModData> GetAllModDatas()
	{
		// Returns a new list, so changes to it do not affect the dictionary.
		return allModDictionary.Values.ToList();
	}
	public Dictionary<string, ModData> GetAllModsDic(){
		// Returns the live dictionary, which the next scan clears and refills.
		return allModDictionary;
	}

	public List<ModData> GetCurrentActiveModDatas()
	{
		return activeModDictionary.Values.ToList();
	}
	/// <summary>
	/// Ids are resolved against allModDictionary, so the folder scan must run first; saved ids with
	/// no matching folder are dropped. Add throws if ModsList repeats an id.
	/// </summary>
	public void SetCurrentActiveModDatas(ModSaveData modSaveData){
		activeModDictionary.Clear ();

		for(int i = 0; i < modSaveData.ModsList.Count; i++){
			ModData checkedModData = null;
			allModDictionary.TryGetValue (modSaveData.ModsList[i], out checkedModData);
			if (checkedModData != null)
			{
				activeModDictionary.Add(modSaveData.ModsList[i], checkedModData);
			}
		}
	}
	public Dictionary<string, ModData> GetCurrentActiveModsDic(){
		return activeModDictionary;
	}

    /// <summary>
    /// Base settings load whether or not mods are active; the mod steps below are skipped when
    /// active is false.
    /// </summary>
    public void LoadLocalizationSetting()
    {

        LocalizationExternalFileLoader.LoadLocalizationSettings();
        if (!active)
        {
            return;
        }

        GetListOfModsFromDirectory ();
		// Runs after the scan because it looks up saved ids in allModDictionary.
		TG_SaveLoadModManager.LoadModSaveData();

		LocalizationExternalFileModLoader.LoadLocalizationSettings ();
	}

	public void LoadUILocalization(){
		LocalizationExternalFileLoader.LoadUILocalization ();
        if (!active)
        {
            return;
        }

        LocalizationExternalFileModLoader.LoadUILocalization (); 
	}

	/// <summary>
	/// Replaces the active set with modDatas, keeping the first entry when a ModId repeats. It then
	/// reloads base and mod localization settings and UI text without checking active.
	/// </summary>
	public void RefreshMod(List<ModData> modDatas){
		activeModDictionary.Clear ();
		for(int i = 0; i < modDatas.Count; i++){
			if(!activeModDictionary.ContainsKey(modDatas[i].ModId)){
				activeModDictionary.Add (modDatas [i].ModId, modDatas[i]);
			}
		}

		LocalizationExternalFileLoader.LoadLocalizationSettings ();
		LocalizationExternalFileLoader.LoadUILocalization ();
		LocalizationExternalFileModLoader.LoadLocalizationSettings ();
		LocalizationExternalFileModLoader.LoadUILocalization ();
	}

	/// <summary>
	/// Appends "Localization" and/or "VO" to modList, one for each subfolder that exists for the
	/// mod.
	/// </summary>
	private void CheckMod(List<string> modList, string modname){
		if (Directory.Exists (ModBaseLocalizationPath.Replace(MODNAME_TAG, modname))) {
			modList.Add ("Localization");
		}

		if (Directory.Exists (ModBaseVOPath.Replace(MODNAME_TAG, modname))) {
			modList.Add ("VO");
		}
	}

	/// <summary>
	/// The folder name is the dictionary key, so a second path with the same name is skipped. A
	/// folder with moddata.json is read from that file. A folder without it gets default data,
	/// which is then written out so the next scan reads it from the file.
	/// </summary>
	private void LoadListModData(string[] dirs){
		for (int i = 0; i < dirs.Length; i++) {
			if (!string.IsNullOrEmpty(dirs[i])) {
				string dirName = Path.GetFileName (dirs [i]);
				if (!allModDictionary.ContainsKey (dirName)) {
					ModData checkedModData;
					string modDataPath = Path.Combine (dirs [i], "moddata.json");
					if (File.Exists (modDataPath)) {
						checkedModData = TG_Utility.ReadJSONFile<ModData>(modDataPath);
						// Passes the parsed data to the ModData constructor along with the folder
						// name and full folder path.
						checkedModData = new ModData (checkedModData, dirName, dirs [i]);
					} else {
						checkedModData = new ModData ();
						checkedModData.ModId = dirName;
						checkedModData.Modname = dirName;
						checkedModData.ModCoverFileName = "modcover.jpg";
						checkedModData.ModDescription = "";
						checkedModData.ModPath = dirs [i];
						checkedModData.GetModSprite ();
						CheckMod (checkedModData.ModsList, dirName);
						// Writes the generated defaults as moddata.json so later scans take the
						// file branch above.
						TG_Utility.CreateJSONFile (checkedModData, dirs [i], "moddata.json");
					}
					allModDictionary.Add (dirName, checkedModData);
				}
			}
		}
	}

	/// <summary>
	/// When false, only base localization loads in LoadLocalizationSetting and LoadUILocalization.
	/// </summary>
	public bool active = true;
	/// <summary>
	/// Keyed by mod folder name; cleared and refilled on each directory scan.
	/// </summary>
	private Dictionary<string, ModData> allModDictionary = new Dictionary<string, ModData>();
	/// <summary>
	/// Keyed by saved id in SetCurrentActiveModDatas and by ModId in RefreshMod.
	/// </summary>
	private Dictionary<string, ModData> activeModDictionary = new Dictionary<string, ModData>();
	public List<ModData> activeMod = new List<ModData> ();
}
