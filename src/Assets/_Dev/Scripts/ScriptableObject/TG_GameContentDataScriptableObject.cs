/*
 * Describes one playable content package. It holds an identifying key, a display name and sprite,
 * a flag for clearing earlier content data, and a background colour. It also holds the ordered
 * daily data assets plus a day used after the credits, extra and DLC character and gallery
 * libraries, and a story arc library. Main menu visuals and the scene names used for each stage of
 * play complete the package. The class holds data only.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "TG_GameContentDataScriptableObject", menuName = "Scriptable Objects/Game Content Data/New GameContentDataScriptableObject", order = 1)]
public class TG_GameContentDataScriptableObject : ScriptableObject
{
    [SerializeField]
    public string key;
    [SerializeField]
    public string contentName;
    [SerializeField]
    public Sprite contentSprite;
    [SerializeField]
    public bool clearPreviousContentData;
    
    /// <summary>
    /// The three-argument Color constructor sets alpha to 1, so the default is opaque black.
    /// </summary>
    public Color backgrounColor = new Color(0f,0f,0f);
    
    [Header("Game Data Atribute")]
    public TG_ScriptableDailyData[] scriptableDailyDatas;
    public TG_ScriptableDailyData scriptableDailyDataAfterCredits;
    public TG_CharacterDataLibrarySO additionalCharacterData;
    public TG_GalleryLibrarySO additionalGalleryData;
    public TG_StoryArcLibrarySO storyArcLibrarySO;
    
    [Header("DLC Game Data Atribute")]
    public TG_CharacterDataLibrarySO dlcCharacterData;
    public TG_GalleryLibrarySO dlcGalleryData;
    
    [Header("MainMenu Atribute")]
    public TG_MainMenuBackgroundUI menuBackgroundUIPrefab;
    public Sprite backgroundSprite;
    
    
    [Header("Scene Atribute")]
    [SerializeField]
    public string SCENE_MAIN_MENU = "MainMenuScene";
    [SerializeField]
    public string SCENE_OPENING_SCENE = "OpeningCutScene";
    [SerializeField]
    public string SCENE_DAILYCUTSCENE_SCENE = "DailyCutScene";
    [SerializeField]
    public string SCENE_INGAME = "InGameScene";
    [SerializeField]
    public string SCENE_ENDING = "EndingScene";

}
