/*
 * Performs one-time game startup. Awake acts only when TG_Static.CheckFirstInitialized returns
 * true: it sets vsync and 60 fps and starts DoInit. If the shared initialized flag is not yet set,
 * DoInit selects the game content data, builds the database library, then initializes lists and
 * settings, localization and debug mode one frame apart. It then sets the flag and hands control
 * to the init screen. The flag both prevents repeat initialization and releases TG_InitScreen's
 * splash coroutine, which waits on it.
 */
using DG.Tweening;
using Steamworks;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TG_SaveData;
using UnityEngine;
using UnityEngine.UI;

public class TG_Initialize : MonoBehaviour{
    #region Var
    [SerializeField]
    private TG_DatabaseLibraryManager _databaseLibraryManager;
    [SerializeField]
    private bool activeSaveLoadFeature = false;
    [SerializeField]
    private TG_InitScreen initScreen;
    #endregion
    #region Method

    private void Awake() {
        if(TG_Static.CheckFirstInitialized()) {
            QualitySettings.vSyncCount = 1;
            Application.targetFrameRate = 60;

            // Falls back to the singleton when no library manager is assigned in the inspector.
            if (_databaseLibraryManager == null) {
                _databaseLibraryManager = TG_DatabaseLibraryManager.Instance;
            }
            StartCoroutine(DoInit());
        }
    }

    private IEnumerator DoInit() {
        if(!TG_Static.haveBeenInitialized) {
            // Game content data is set before the library coroutine runs, and the initialized flag
            // is set last, after debug mode.
            SetDefaultGameContentData();
            yield return StartCoroutine(_databaseLibraryManager.InitializeInGameLibrary());

            InitListSetting();
            yield return null;

            InitLocalization();
            yield return null;

            InitDebugMode();
            TG_Static.haveBeenInitialized = true;
            yield return null;

            initScreen.InitScreenStart();
        }
    }



    /// <summary>
    /// Initialize lists and preset data.
    /// </summary>
    public void InitListSetting() {
        TG_Static.activeSaveLoadFeature = this.activeSaveLoadFeature;
        //init from library
        TG_AchievementManager.achievementDataList = _databaseLibraryManager.achievementLibrarySO.DataList.ToArray();

        // Achievement data must be copied from the library before InitAchievement runs.
        TG_AchievementManager.InitAchievement();
        TG_SaveLoadManager.InitSaveDirectory();
        InitResolutionList();
        InitLanguage();
        // LoadSetting runs before the volumes are set and before InitLocalization reads the
        // current language from userSettingsData.
        TG_SaveLoadManager.LoadSetting();
        TG_AudioManager.Instance.SetAllVolumeFromSettingData();
        TG_SaveLoadManager.CreateDefaultTemporaryProfileData();
    }

    public void InitLocalization() {
        string lastLanguage = TG_Static.userSettingsData.CurrentLanguage;
        TG_Static.localizer = new TG_Localizer();
        TG_Static.localizer.ChangeLanguage(lastLanguage);

        TG_ModsManager.Instance.LoadUILocalization();
    }

    public void InitLanguage() {
        TG_ModsManager.Instance.LoadLocalizationSetting();
    }

    public void InitResolutionList() {
        // Copying only width and height drops refresh rates, so Distinct collapses modes that
        // differ only in rate; for example, 1920x1080 at 60 and at 144 Hz become one entry.
        TG_Static.resolutionList = Screen.resolutions
                                    .Select(resolution => new Resolution { width = resolution.width, height = resolution.height })
                                    .Distinct().ToList();
    }

    public void InitDebugMode() {
        TG_DebugMode.Instance.DestroyDebugMode();
    }

    private void SetDefaultGameContentData() {
        // Expo builds register and use only the demo content data. Other builds register the main
        // content plus each DLC entry whose key is not already present, skipping duplicates.
        if(TG_ExpoBuildManager.Instance && TG_ExpoBuildManager.Instance.ActiveExpoBuildManager) {
            var gameContentDataScriptableObject = _databaseLibraryManager.gameContentDataDemo;
            if (!TG_Static.gameContentDatas.ContainsKey(gameContentDataScriptableObject.key)) {
                TG_Static.gameContentDatas.Add(gameContentDataScriptableObject.key, gameContentDataScriptableObject);
            }
            TG_Static.mainGameContentData = gameContentDataScriptableObject;
            TG_Static.SetGameContentData(gameContentDataScriptableObject);
        } else {
            var gameContentDataScriptableObject = _databaseLibraryManager.gameContentData;
            if (!TG_Static.gameContentDatas.ContainsKey(gameContentDataScriptableObject.key)) {
                TG_Static.gameContentDatas.Add(gameContentDataScriptableObject.key, gameContentDataScriptableObject);
            }

            for (int i = 0; i < _databaseLibraryManager.gameContentDataLibrary.dlcGameContentData.Length; i++) {
                if (!TG_Static.gameContentDatas.ContainsKey(_databaseLibraryManager.gameContentDataLibrary.dlcGameContentData[i].key)) {
                    TG_Static.gameContentDatas.Add(_databaseLibraryManager.gameContentDataLibrary.dlcGameContentData[i].key, _databaseLibraryManager.gameContentDataLibrary.dlcGameContentData[i]);
                }
            }

            // NO_DLC is always enabled on this path; the intro story DLC is enabled only on Steam
            // when that app ID reports as installed.
            TG_Static.EnableDLCGameContent(TG_Static.DLCName.NO_DLC);
            if (TG_PlatformManager.Instance.pcPlatform == TG_Static.PCPlatform.STEAM && SteamApps.BIsDlcInstalled(new AppId_t(4676450))) {
                TG_Static.EnableDLCGameContent(TG_Static.DLCName.INTRO_STORY_1616040);
            }

            TG_Static.mainGameContentData = gameContentDataScriptableObject;
            TG_Static.SetGameContentData(gameContentDataScriptableObject);
        }
    }
    #endregion
}
