using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shared base for music apps. It owns the song list, the sprites and the current index, and Init
/// decides which song list is used.
/// </summary>
public abstract class TG_MusicAppGeneral : TG_SmartPhoneApps
{
    #region variables
    [SerializeField]
    protected TG_MusicLibrarySO scriptableMusicSongAppsLibrarySO; //Contain info of all songs and music
    [SerializeField]
    protected TG_MusicLibrarySO scriptableDlcMusicSongAppsLibrarySO; //Contain info of all songs and music

    [SerializeField]
    protected TG_ScriptableMusicSongApp[] scriptableMusicSongAppsArray;

    [SerializeField]
    protected Sprite defaultCoverSprite;
    [SerializeField]
    protected Sprite playButtonSprite;
    [SerializeField]
    protected Sprite pauseButtonSprite;

    protected int currentPlaySongIndex = -1;
    public bool shuffleActive = true;

    protected int songCount;
    protected AudioClip currentSong;

    protected bool initialized;
    #endregion

    #region UI
    public abstract void PreviousButtonClick();
    public abstract void NextButtonClick();
    public abstract void ButtonInput(bool isUp = false);
    protected abstract void PlaylistSongButtonClick(int index, bool pauseSong = true);

    public abstract void PlayPauseCurrentSong();

    public abstract void PauseCurrentSong();
    public abstract void ResumeCurrentSong();
    #endregion

    /// <summary>
    /// After Init, scriptableMusicSongAppsArray is the DLC library whenever one is assigned,
    /// whether or not it was bought. Only the list registered with TG_Static depends on
    /// PRODUCT_DLC_VER.
    /// </summary>
    public override void Init()
    {
        TG_ScriptableMusicSongApp[] scriptableMusicSongAppInGameArray;

        if (scriptableMusicSongAppsLibrarySO)
            scriptableMusicSongAppsArray = scriptableMusicSongAppsLibrarySO.DataList.ToArray(); //the data is stored in this array.

        if (scriptableDlcMusicSongAppsLibrarySO)//if to the scriptableObject exists
        {
            scriptableMusicSongAppInGameArray = scriptableDlcMusicSongAppsLibrarySO.DataList.ToArray();

            if (TG_Static.PRODUCT_DLC_VER > 0) //buy game
            {
                TG_Static.AddMusicSongSOToStatic(scriptableMusicSongAppInGameArray);
            }
            else //free
            {
                TG_Static.AddMusicSongSOToStatic(scriptableMusicSongAppsArray);
            }
            
            // Set after registration, so a non-DLC product registers the base songs while the app
            // lists the DLC library.
            scriptableMusicSongAppsArray = scriptableMusicSongAppInGameArray;//scriptableMusicSongAppsArray contain only the songs
        }
        else//If the DLC does not exist, TG_Static.cs only has the original songs
        {
            TG_Static.AddMusicSongSOToStatic(scriptableMusicSongAppsArray);
        }

        // The array is assigned before base.Init, and initialized is set only after both steps.
        base.Init();

        initialized = true;
    }

    /// <summary>
    /// Clears the serialized array so the song list only ever comes from Init.
    /// </summary>
    void Awake()
    {
        scriptableMusicSongAppsArray = null;   //set null to avoid an array with Bydefault added songs to be taken in the town
    }
}
