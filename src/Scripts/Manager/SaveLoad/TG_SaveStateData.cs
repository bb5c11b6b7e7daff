/*
 * Holds a serializable snapshot of a game in progress: the running flowchart, block and command
 * index, the day, game and camera state, music, weather, active background items, inventory and a
 * PNG preview image. Plain fields are written and read through matching properties. Weather,
 * background items, inventory and the preview go through dedicated methods that copy or convert
 * data on the way in and rebuild defaults or Unity objects on the way out.
 * TG_SaveLoadManager.ValidateQuickSaveData reads GameCleared, RunningFlowchartLocID,
 * RunningBlockName and CurrentDay to choose how to resume.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class TG_SaveStateData {

    /// <summary>
    /// ValidateQuickSaveData checks only the flowchart id and block name, not this index.
    /// </summary>
    [SerializeField] private int runningCommandIdx;
    public int RunningCommandIdx { get { return runningCommandIdx; } set { runningCommandIdx = value; } }

    [SerializeField] private string runningFlowchartLocID;
    public string RunningFlowchartLocID { get { return runningFlowchartLocID; } set { runningFlowchartLocID = value; } }

    [SerializeField] private string runningBlockName;
    public string RunningBlockName { get { return runningBlockName; } set { runningBlockName = value; } }

    [SerializeField] private int currentDay;
    public int CurrentDay { get { return currentDay; } set { currentDay = value; } }

    [SerializeField] private bool isGiveItemFlowchartRunning;
    public bool IsGiveItemFlowchartRunning { get { return isGiveItemFlowchartRunning; } set { isGiveItemFlowchartRunning = value; } }

    [SerializeField] private string currentResponseItemFlowchart;
    public string CurrentResponseItemFlowchart { get { return currentResponseItemFlowchart; } set { currentResponseItemFlowchart = value; } }

    [SerializeField] private string previousFlowchartName;
    public string PreviousFlowchartName { get { return previousFlowchartName; } set { previousFlowchartName = value; } }

    [SerializeField] private string targetFlowchartBlockAfterFinishResponse;
    public string TargetFlowchartBlockAfterFinishResponse { get { return targetFlowchartBlockAfterFinishResponse; } set { targetFlowchartBlockAfterFinishResponse = value; } }

    [SerializeField] private string targetCharacterResponseItem;
    public string TargetCharacterResponseItem { get { return targetCharacterResponseItem; } set { targetCharacterResponseItem = value; } }

    [SerializeField] private string lastGiveItemKey;
    public string LastGiveItemKey { get { return lastGiveItemKey; } set { lastGiveItemKey = value; } }

    /// <summary>
    /// FindStoriesSaveData searches this list, not StoriesKeyDic.
    /// </summary>
    [SerializeField] private List<TG_StoriesSaveData> storiesKeyList = new List<TG_StoriesSaveData>();
    public List<TG_StoriesSaveData> StoriesKeyList { get { return storiesKeyList; } set { storiesKeyList = value; } }

    [SerializeField] private Dictionary<string, TG_StoriesSaveData> storiesKeyDic = new Dictionary<string, TG_StoriesSaveData>();
    public Dictionary<string, TG_StoriesSaveData> StoriesKeyDic { get { return storiesKeyDic; } set { storiesKeyDic = value; } }

    [SerializeField] private bool isBrewingDrink;
    public bool IsBrewingDrink { get { return isBrewingDrink; } set { isBrewingDrink = value; } }

    [SerializeField] private List<TG_ChatLogManager.ChatLog> chatLog = new List<TG_ChatLogManager.ChatLog>();
    public List<TG_ChatLogManager.ChatLog> ChatLog { get { return chatLog; } set { chatLog = value; } }

    [SerializeField] private List<TG_CharacterSaveData> characterSaveDataList = new List<TG_CharacterSaveData>();
    public List<TG_CharacterSaveData> CharacterSaveDataList { get { return characterSaveDataList; } set { characterSaveDataList = value; } }

    [SerializeField] private TG_GameStateManager.State currentGameState;
    public TG_GameStateManager.State CurrentGameState { get { return currentGameState; } set { currentGameState = value; } }

    [SerializeField] private bool loopingBgm;
    [SerializeField] private string playingBgmKey;
    public string PlayingBgmKey { get { return playingBgmKey; } set { playingBgmKey = value; } }

    [SerializeField] private float cameraZoomSize;
    public float CameraZoomSize { get { return cameraZoomSize; } set { cameraZoomSize = value; } }

    [SerializeField] private Vector3 cameraPosition;
    public Vector3 CameraPosition { get { return cameraPosition; } set { cameraPosition = value; } }

    [SerializeField] private TG_CameraManager.CameraState cameraState;
    public TG_CameraManager.CameraState CameraState { get { return cameraState; } set { cameraState = value; } }

    [SerializeField] private float startZoomBeforeBrewing;
    public float StartZoomBeforeBrewing { get { return startZoomBeforeBrewing; } set { startZoomBeforeBrewing = value; } }

    [SerializeField] private string saveTime;
    public string SaveTime { get { return saveTime; } set { saveTime = value; } }

    [SerializeField] private TG_CharacterSmartPhoneReaction charaPhone;
    public TG_CharacterSmartPhoneReaction CharaPhone { get { return charaPhone; } set { charaPhone = value; } }

    [SerializeField] private int trashCount;
    public int TrashCount { get { return trashCount; } set { trashCount = value; } }

    /// <summary>
    /// No property exposes this field; SetWeatherData copies values into it, and GetWeatherData
    /// fills defaults when it is null.
    /// </summary>
    [SerializeField] private TG_WeatherSaveData weatherSaveData = new TG_WeatherSaveData();


    /// <summary>
    /// Entries have the form name#localX, written by SetBackgroundItemData.
    /// </summary>
    [SerializeField] private List<string> backgroundItemSaveData = new List<string>();

    [SerializeField] private List<TG_InventorySaveData> inventoryItemSaveDatas = new List<TG_InventorySaveData>();
    public List<TG_InventorySaveData> InventoryItemSaveDatas { get { return inventoryItemSaveDatas; } }

    [SerializeField] private string affectionCalculationBoundKey;
    public bool LoopingBgm {
        get { return loopingBgm; }
        set { loopingBgm = value; }
    }

    public string AffectionCalculationBoundKey { get { return affectionCalculationBoundKey; } set { affectionCalculationBoundKey = value; } }

    [SerializeField] private bool gameCleared;
    public bool GameCleared { set { gameCleared = value; } get { return gameCleared; } }

    /// <summary>
    /// Only the Base64 text is serialized; the sprite field is private and lacks SerializeField, so
    /// after loading it stays null until the getter rebuilds it.
    /// </summary>
    [SerializeField] string previewSaveStateBase64;
    Sprite previewSaveStateSprite;
    /// <summary>
    /// Null bytes leave both the stored text and the cached sprite unchanged; otherwise the PNG is
    /// stored as Base64 and decoded at once into the cached sprite.
    /// </summary>
    public void SetPreviewSaveStateSprite(byte[] pngBytes) {
        if (pngBytes != null) {
            previewSaveStateBase64 = System.Convert.ToBase64String(pngBytes);
            previewSaveStateSprite = previewSaveStateBase64.DecodeBase64()?.ToSprite(FilterMode.Point, 100f);
        }
    }
    public Sprite PreviewSaveStateSprite {
        get {            
            // Uses Unity object truthiness, so a null or destroyed sprite triggers a fresh decode
            // from the stored text; a failed decode caches null and is retried on the next get.
            if (previewSaveStateSprite) {
                return previewSaveStateSprite;                
            } else {
                var sprite = previewSaveStateBase64.DecodeBase64()?.ToSprite(FilterMode.Point, 100f);
                previewSaveStateSprite = sprite;
                return sprite; 
            }
        }
    }

    //Inventory
    public void SetInventoryItemStack(List<TG_InventorySaveData> inventorySaveDatas) {
        // Null becomes an empty list, and the list itself is copied so later adds or removes on
        // the caller's list do not alter this save.
        if(inventorySaveDatas == null) {
            inventorySaveDatas = new List<TG_InventorySaveData>();
        }
        this.inventoryItemSaveDatas = new List<TG_InventorySaveData>(inventorySaveDatas);        
    }

    // Weather Data
    public void SetWeatherData(TG_WeatherSaveData weatherData) {
        // Values are copied field by field instead of keeping weatherData itself, so later edits
        // to the caller's object do not reach this snapshot.
        if(weatherSaveData == null) {
            weatherSaveData = new TG_WeatherSaveData();
        }
        weatherSaveData.rainIntensity = weatherData.rainIntensity;
        weatherSaveData.mistEffect = weatherData.mistEffect;
        weatherSaveData.mistEmission = weatherData.mistEmission;
    }

    public TG_WeatherSaveData GetWeatherData() {
        CheckAndSetDefaultValueWeatherData();
        return weatherSaveData;
    }

    /// <summary>
    /// Runs only when the field is null. It takes rain, the mist flag and mist emission from the
    /// current day's weather data, or uses 0.3, false and 100 when there is none.
    /// </summary>
    private void CheckAndSetDefaultValueWeatherData() {
        if (weatherSaveData == null) {
            var scriptableData = TG_Static.CurrentDay?.weatherData;            
            if (scriptableData) {
                weatherSaveData = new TG_WeatherSaveData();
                weatherSaveData.rainIntensity = scriptableData.smallRainEmission;
                weatherSaveData.mistEffect = scriptableData.activeMist;
                weatherSaveData.mistEmission = scriptableData.mistEmission;
            } else {
                weatherSaveData = new TG_WeatherSaveData();
                weatherSaveData.rainIntensity = 0.3f;
                weatherSaveData.mistEffect = false;
                weatherSaveData.mistEmission = 100;
            }
        }
    }

    // Background Item Data
    public void SetBackgroundItemData(Transform[] bgitemTransforme) {
        // Cleared first so that each snapshot replaces the previous entries instead of appending
        // to them.
        backgroundItemSaveData.Clear();
        if (bgitemTransforme != null) {
            foreach (var item in bgitemTransforme) {
                if (item.gameObject.activeSelf) {
                    // Inactive items are skipped. The key joins the object name and its local X,
                    // so an object Lamp at x 1.5 gives "Lamp#1.5".
                    var key = item.gameObject.name + "#" + item.localPosition.x.ToString();
                    backgroundItemSaveData.Add(key);
                }
            }
        }
    }

    /// <summary>
    /// Passes each saved name and X position to background.SetResetBGitem, in saved order.
    /// </summary>
    public void GetAndSettingBackgroundItemData(TG_BackgroundAnimationManager background) {
        foreach (var item in backgroundItemSaveData) {
            var splitString = item.Split("#");
            float posX = 0f;
            // Without a "#" the split has one part and posX stays 0; an unparsable number also
            // gives 0.
            if (splitString.Length >= 2 && !float.TryParse(splitString[1], out posX)) {
                posX = 0f;
            }
            background.SetResetBGitem(splitString[0], posX);
        }
    }

    /// <summary>
    /// Returns the first list entry whose StoriesKey matches, or null; Exists walks the list once
    /// and Find walks it again.
    /// </summary>
    public TG_StoriesSaveData FindStoriesSaveData(string storiesKey) {
        if (storiesKeyList.Exists(s => s.StoriesKey == storiesKey)) {
            return storiesKeyList.Find(s => s.StoriesKey == storiesKey);
        }

        return null;
    }
}
