/*
 * Unlockable song entry. Its serialized private fields are exposed through properties, and the
 * save-data flag and DLC version are read-only. Unlock chooses its path at runtime. With a game
 * manager present, it hands this song to the music app's playlist UI. Otherwise it records the
 * song by name in profile data.
 */
using UnityEngine;

[System.Serializable]
[CreateAssetMenu(fileName = "MusicSongApp", menuName = "Scriptable Objects/Music/New MusicSongApp", order = 4)]
public class TG_ScriptableMusicSongApp : TG_UnlockableSOBase
{
    [SerializeField]
    private string artistName;
    [SerializeField]
    private string songName;
    [SerializeField]
    private string albumName;
    [SerializeField]
    private AudioClip musicFile;
    [SerializeField]
    private Sprite coverImage;
    [SerializeField]
    private bool checkSaveData;

    [SerializeField]
    private int dlcEnableVersion ;

    public string ArtistName
    {
        get => artistName;
        set => artistName = value;
    }
    
    public string SongName { 
        get => songName;
        set => songName = value;
    }

    public AudioClip MusicFile
    {
        get => musicFile;
        set => musicFile = value;
    }

    public Sprite CoverImage
    {
        get => coverImage;
        set => coverImage = value;
    }
    
    public string AlbumName
    {
        get => albumName;
        set => albumName = value;
    }

    /// <summary>
    /// The property name differs from the backing field checkSaveData.
    /// </summary>
    public bool CheckUnlockSaveData => checkSaveData;
    
    public int DlcEnableVersion => dlcEnableVersion;

    public override void Unlock()
    {
        var instance = TG_GameManager.Instance;
        
        // With no game manager, for example outside gameplay scenes, the song is written straight
        // to profile data instead of the phone UI.
        if (instance)
        {
            ((TG_MusicApp)instance.smartPhoneManager.musicScreenPanel).musicAppPlaylistUI.UnlockNewSong(new TG_ScriptableMusicSongApp[]{this});
        }
        else
        {
            // Skipped when profileData is null. It records by SongName, so the name is what
            // identifies the unlock.
            TG_Static.profileData?.AddUnlockSong(this.SongName);
        }
    
    }
}
