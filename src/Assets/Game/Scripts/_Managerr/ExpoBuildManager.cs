/*
 * Runs idle detection for exhibition builds. Awake reads the active flag after CheckDefineSymbols
 * has cleared it, so as shown it destroys the object. When Init runs, it can read mode, timers and
 * languages from an ini file in StreamingAssets, then installs the per-frame handler for the
 * chosen mode. In Expo mode, key presses and mouse movement reset an idle countdown. On the main
 * menu, the countdown running out plays the expo video scene; in non-exception scenes, it raises a
 * notice that counts down to a return to the main menu unless input resumes play. Demo mode
 * installs no handler.
 */
using UnityEngine;
using InControl;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Collections.Generic;
using System;

public class TG_ExpoBuildManager : TG_GenericSingelton<TG_ExpoBuildManager>
{
    [Header("Build Setting")]
    [SerializeField]
    private bool activeExpoBuildManager = true;
    [SerializeField] bool loadSettingFromFile;
    [SerializeField] BuildMode buildModeType;
    #region Expo Setting
    string expoIniFileName = "exposetting";
    /// <summary>
    /// Scene names where the idle notice is not shown; filled by ExceptionSceneInit.
    /// </summary>
    List<string> exceptionVideoExpoCheckSceneList = new List<string>();
    public List<string> languageListFromIniFile = new List<string>();
    [Header("Timer Setting")]
    public float idleTime = 60;
    public float notifTime = 5;
    #endregion

    #region Expo UI
    [Header("UI")]
    [SerializeField]
    public GameObject notifCanvas;
    [SerializeField]
    Text notifText;
    [HideInInspector]
    public UpdateFunction updateFunction;
    #endregion

    #region Timer
    /// <summary>
    /// Idle countdown in seconds, refilled to idleTime on input.
    /// </summary>
    float idleTimer;
    /// <summary>
    /// Notice countdown in seconds, refilled to notifTime by Resumegame.
    /// </summary>
    float notifTimer;
    #endregion
    /// <summary>
    /// Mouse position from the previous frame, so movement is detected by comparing frames.
    /// </summary>
    Vector2 lastMousePosition = Vector2.zero;
    public bool ActiveExpoBuildManager { get => activeExpoBuildManager; set => activeExpoBuildManager = value; }
    public bool LoadSettingFromFile { get => loadSettingFromFile; set => loadSettingFromFile = value; }
    public BuildMode BuildModeType { get => buildModeType; set => buildModeType = value; }

    public delegate void UpdateFunction(float elapsedTime);

    public override void Awake()
    {
        base.Awake();
        CheckDefineSymbols();
        if (ActiveExpoBuildManager)
        {
            Init();
        }
        else
        {
            DestroyImmediate(gameObject);
        }
    }

    public void Init()
    {
        if (LoadSettingFromFile)
        {
            LoadSettingFromIniFile();
        }
        SetBuildMode(BuildModeType);
    }

    /// <summary>
    /// A missing file is written out with defaults and Expo mode. A value that does not parse as a
    /// number makes Parse throw, and the remaining settings are then not read.
    /// </summary>
    public void LoadSettingFromIniFile()
    {
        IniParser iniParser = new IniParser();
        if (iniParser.DoesExist(Application.streamingAssetsPath, expoIniFileName))
        {
            iniParser.Load(Application.streamingAssetsPath, expoIniFileName);
            // The integer is cast without a range check: 1 gives Expo, and any other value behaves
            // as Demo in SetBuildMode.
            buildModeType = (BuildMode)Int32.Parse(iniParser.Get("Mode"));
            idleTime = float.Parse(iniParser.Get("ExpoSetting", "IdleTime"));
            notifTime = float.Parse(iniParser.Get("ExpoSetting", "NotifTime"));
            languageListFromIniFile = ParserLanguage(iniParser.Get("ExpoSetting", "Language"));

        }   
        else
        {
            iniParser = CreateDefaultIniFile();
            iniParser.Save(IniFiles.exposetting, Application.streamingAssetsPath);
            buildModeType = BuildMode.Expo;
            idleTime = 60;
            notifTime = 10;
        }
        idleTimer = idleTime;
        notifTimer = notifTime;
    }

    /// <summary>
    /// Splits on commas without trimming, so "A, B" yields "A" and " B".
    /// </summary>
    public List<string> ParserLanguage(string languageString)
    {
        List<string> list = new List<string>(languageString.Split(','));
        return list;
    }

    public IniParser CreateDefaultIniFile()
    {
        IniParser iniParser = new IniParser();
        iniParser.Set("BuildSetting", "Mode", "1");
        iniParser.Set("ExpoSetting", "IdleTime", "60");
        iniParser.Set("ExpoSetting", "NotifTime", "10");
        string langaugeStr = "";
        int langCount = TG_Languages.availableLanguageList.Count;
        // Joins the names with commas and no trailing comma: three languages A, B, C give "A,B,C".
        for(int i = 0; i < langCount; i++)
        {
            if(i < langCount - 1)
            {
                langaugeStr += TG_Languages.availableLanguageList[i] + ",";
            }
            else
            {
                langaugeStr += TG_Languages.availableLanguageList[i];
            }
        }
        iniParser.Set("ExpoSetting", "Language", langaugeStr);
        return iniParser;
    }

    public void SetBuildMode(BuildMode buildMode)
    {
        notifCanvas.SetActive(false);
        updateFunction = null;
        // Each Expo call appends the exception names again; Contains still matches, and the list
        // just grows.
        if (buildMode == BuildMode.Expo)
        {
            Debug.Log("Expo");
            updateFunction = ExpoBuildUpdate;
            ExceptionSceneInit();
            // Seeding the position keeps the first frame from counting as movement.
            lastMousePosition = InputUtils.GetMousePosition();
        }
        else
        {
            Debug.Log("Demo");
        }
    }

    void ExpoBuildUpdate(float elapsedTime)
    {
        // In exception scenes, idle time only counts on the main menu, where running out plays the
        // expo video; the other exception scenes do nothing here.
        if (exceptionVideoExpoCheckSceneList.Contains(SceneManager.GetActiveScene().name))
        {
            if (TG_Static.currentScene == TG_Static.SCENE_MAIN_MENU)
            {
                // Input is ignored while the notice is up, so that ShowNotif, not this reset,
                // decides whether to resume.
                if ((InputUtils.anyKey || InputUtils.GetMousePosition() != lastMousePosition) && !notifCanvas.activeSelf)
                {
                    idleTimer = idleTime;
                }
                else
                {
                    if (idleTimer <= 0)
                    {
                        LoadExpoVideoScene();
                    }
                    else
                        idleTimer -= elapsedTime;
                }
            }
        }
        else
        {
            if ((InputUtils.anyKey || InputUtils.GetMousePosition() != lastMousePosition) && !notifCanvas.activeSelf)
            {
                idleTimer = idleTime;
            }
            else
            {
                if (idleTimer <= 0)
                {
                    // Runs every frame while idle stays at or below zero, driving the notice's own
                    // countdown.
                    ShowNotif();
                }
                else
                    idleTimer -= elapsedTime;
            }
        }
        // Recorded after ShowNotif, so its movement check compares against the previous frame.
        lastMousePosition = InputUtils.GetMousePosition();
    }

    void Update()
    {
        if (updateFunction != null)
            updateFunction(Time.deltaTime);
    }

    void ExceptionSceneInit()
    {
        exceptionVideoExpoCheckSceneList.Add(TG_Static.SCENE_MAIN_MENU);
        exceptionVideoExpoCheckSceneList.Add("ExpoVideoScene");
        exceptionVideoExpoCheckSceneList.Add("SplashScene");
        exceptionVideoExpoCheckSceneList.Add("InitScene");
    }

    public void ShowNotif()
    {
        if (!notifCanvas.activeInHierarchy)
        {
            notifCanvas.SetActive(true);
        }
        if (notifCanvas.activeSelf)
        {
            // Returns once the countdown reaches 1: with notifTime 10, the notice lasts about 9
            // seconds of idle frames.
            if(notifTimer <= 1)
            {
                BackToMainMeu();
            }
            else if (InputUtils.anyKey || InputUtils.GetMousePosition() != lastMousePosition)
            {
                Resumegame();
            }
            else
            {
                // Uses Time.deltaTime directly because ShowNotif takes no elapsed-time argument.
                notifTimer -= Time.deltaTime;
                UpdateNotifText(notifTimer);
            }
        }
    }

    public void Resumegame()
    {
        idleTimer = idleTime;
        notifTimer = notifTime;
        notifCanvas.SetActive(false);
    }

    public void UpdateNotifText(float timer)
    {
        // {0:0} rounds to whole seconds, so 4.6 shows as 5.
        string numText = string.Format("{0:0}", timer);
        notifText.text = "Are you still with us?\n Returning to Main Menu in\n" + numText;
    }

    public void LoadExpoVideoScene()
    {
        // Both timers are refilled before leaving, so the next idle period starts full.
        idleTimer = idleTime;
        notifTimer = notifTime;
        TG_GenericSingelton<TG_ChangeScreen>.Instance.ChangeScreen("ExpoVideoScene", false, false, false, true, 0.6f, 0.3f, 0.5f);
    }

    public void BackToMainMeu()
    {
        Resumegame();
        // Clears the splash flag before loading the main menu; TG_ExpoVideoManager sets it to true
        // on its own return.
        TG_Static.fromSplashScreen = false;
        TG_GenericSingelton<TG_ChangeScreen>.Instance.ChangeScreen(TG_Static.SCENE_MAIN_MENU, false, false, false, true, 0.6f, 0.3f, 0.5f);
    }

    /// <summary>
    /// Clears the active flag unconditionally; Awake tests it right after.
    /// </summary>
    void CheckDefineSymbols()
    {
        activeExpoBuildManager = false;
    }
    #region Define and Extension
    public enum BuildMode
    {
        Demo = 0,
        Expo = 1,
    }
    #endregion
}
