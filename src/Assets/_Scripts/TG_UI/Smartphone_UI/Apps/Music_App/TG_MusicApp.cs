/*
 * Runs the phone's music player by tying a home panel, a playlist panel and an optional
 * home-screen panel to the audio manager's background-music playback. It keeps one current song
 * index into the song array that the base class fills. Init must run first: it sets songCount,
 * builds the playlist song buttons and wires the panels' buttons to the handlers here. Taps,
 * controller input and next/previous requests all lead into PlaylistSongButtonClick, which starts
 * a new song or pauses or resumes the current one. After that, the play/pause sprite and song
 * details are refreshed on every panel, and the next/previous order comes from the playlist panel,
 * shuffled or sorted.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class TG_MusicApp : TG_MusicAppGeneral
{
    /// <summary>
    /// Carries the song name, artist and cover to each panel's SetMusicInformation; empty strings
    /// plus the default cover are used to blank the display.
    /// </summary>
    [System.Serializable]
    public class MusicInformation
    {
        public string songName;
        public string artistName;
        public Sprite coverImage;

        public MusicInformation(string songName, string artistName, Sprite coverImage)
        {
            this.songName = songName;
            this.artistName = artistName;
            this.coverImage = coverImage;
        }
    }

    #region variables

    [Header("UI")]
    [SerializeField]
    private TG_MusicAppHomeUI musicAppHomeUI;

    [SerializeField]
    public TG_MusicAppPlaylistUI musicAppPlaylistUI;
    /// <summary>
    /// Every use of this panel goes through the null-conditional operator, unlike the other two
    /// panels.
    /// </summary>
    [SerializeField]
    private TG_MusicAppHomeUI HomeScreenMusicPanel;

    /// <summary>
    /// While this object is active, opening the playlist, song clicks, next/previous and button
    /// input all return early; SetAppMaintenance switches it.
    /// </summary>
    public GameObject underMaintenanceGameObject;

    [Header("Album Playlist")]
    [SerializeField]
    List<TG_MusicLibrarySO> scriptableMusicSongAppsLibrarySO_Album;
    /// <summary>
    /// Holds the playlist name last written into the title, so the title is rewritten only when the
    /// playlist panel reports a different name.
    /// </summary>
    string lastPlaylistName = "";
    /// <summary>
    /// Set on the first SetCurrentSong, so the index is read from the audio manager's current clip
    /// only once; later opens keep the index this class tracks.
    /// </summary>
    bool alreadyOpenApps = false;

    string NOWPLAYING_LOCALIZATION_KEY = "appsUI/nowPlayingMusic";
    string nowPlayingLocalizationName = null;

    /// <summary>
    /// Looked up lazily; the lookup is retried on every read while the cached value is still null
    /// or whitespace.
    /// </summary>
    public string NowPlayingLocalizationName
    {
        get
        {
            if (string.IsNullOrWhiteSpace(nowPlayingLocalizationName))
            {
                nowPlayingLocalizationName = TG_Static.localizer.DirectLocalization(NOWPLAYING_LOCALIZATION_KEY);
            }
            return nowPlayingLocalizationName;
        }
    }
    #endregion

    #region event & init

    /// <summary>
    /// Subscribing here and unsubscribing in OnDisable means a disabled app ignores playlist song
    /// clicks, and re-enabling does not add a second handler.
    /// </summary>
    private void OnEnable()
    {
        musicAppPlaylistUI.ClickSongButtonEvent += MusicAppPlaylistUI_OnClickSongButtonEvent;
    }

    private void OnDisable()
    {
        musicAppPlaylistUI.ClickSongButtonEvent -= MusicAppPlaylistUI_OnClickSongButtonEvent;
    }

    private void MusicAppPlaylistUI_OnClickSongButtonEvent(int songIndex)
    {
        PlaylistSongButtonClick(songIndex);
    }

    /// <summary>
    /// base.Init fills scriptableMusicSongAppsArray, which songCount and InitButton read, so it has
    /// to come first; the playlist panel then gets its albums before its buttons are built.
    /// </summary>
    public override void Init()
    {
        base.Init();

        // Index 0 stands until SetCurrentSong, on the first open, replaces it with the index of
        // the clip actually playing.
        currentPlaySongIndex = 0;
        currentSong = null;

        musicAppHomeUI.gameObject.SetActive(true);
        musicAppPlaylistUI.gameObject.SetActive(false);

        songCount = scriptableMusicSongAppsArray.Length;

        musicAppPlaylistUI.PreInit(scriptableMusicSongAppsLibrarySO_Album);
        InitButton();
        SetAppMaintenance(false);
        musicAppPlaylistUI.Init();

        lastPlaylistName = musicAppPlaylistUI.GetCurrentPlaylistName();
        // The title is the "now playing" text and the playlist name on a second line.
        musicAppHomeUI.SetCurrentPlaylistName(NowPlayingLocalizationName + "\n" + lastPlaylistName);

        CheckNotification();
    }

    /// <summary>
    /// The playlist panel writes the count into the inherited newNotificationCounter through the
    /// out parameter; the flag and count are then pushed to both notification displays.
    /// </summary>
    public override bool CheckNotification()
    {
        bool musicNotification = musicAppPlaylistUI.CheckNotification(out newNotificationCounter);

        SetNotification(musicNotification);
        SetNotificationMusic(musicNotification, newNotificationCounter);

        return musicNotification;
    }

    /// <summary>
    /// Both panels share play/pause, but they differ on next/previous: the home panel's handlers
    /// follow shuffleActive, while the playlist panel's always step in sorted order and move its
    /// cursor.
    /// </summary>
    public void InitButton()
    {
        musicAppHomeUI.InitPlayPauseButton(() => { PlaylistSongButtonClick(currentPlaySongIndex); });
        musicAppPlaylistUI.InitPlayPauseButton(() => { PlaylistSongButtonClick(currentPlaySongIndex); });

        musicAppHomeUI.InitNextButton(NextButtonClick);
        musicAppPlaylistUI.InitNextButton(NextIndexButtonClick);

        musicAppHomeUI.InitPreviousButton(PreviousButtonClick);
        musicAppPlaylistUI.InitPreviousButton(PrevIndexButtonClick);

        musicAppPlaylistUI.InitBackButton(BackButton);
        musicAppHomeUI.InitOpenPlaylistButton(OpenPlaylist);

        // The playlist panel is switched on while its song buttons are created and switched off
        // again at the end of this method.
        musicAppPlaylistUI.gameObject.SetActive(true);


        // Each album's songs are copied into an array, so its first entry's AlbumName can stand
        // for the whole album below.
        List<TG_ScriptableMusicSongApp[]> listOfAlbum = new List<TG_ScriptableMusicSongApp[]>();
        {
            foreach (var songSA in scriptableMusicSongAppsLibrarySO_Album)
            {
                listOfAlbum.Add(songSA.DataList.ToArray());
            }
        }

        for (int i = 0; i < songCount; i++)
        {
            // This copy gives each lambda its own index; capturing the shared loop variable i
            // would make every button play index songCount.
            int index = i;
            TG_ScriptableMusicSongApp songSA = scriptableMusicSongAppsArray[i];
            // Every song gets an "All Songs" button. It gets one more for each album whose first
            // entry has the same AlbumName and that lists a song with the same SongName, so a song
            // found in its album gets two buttons.
            musicAppPlaylistUI.InitPlaylistSongButton(index, songSA, () => { PlaylistSongButtonClick(index); }, "All Songs");

            for (int j = 0; j < listOfAlbum.Count; j++)
            {
                if (listOfAlbum[j][0].AlbumName != songSA.AlbumName)      // same album
                    continue;
                for (int k = 0; k < listOfAlbum[j].Length; k++)
                {
                    if (listOfAlbum[j][k].SongName != songSA.SongName)
                        continue;

                    musicAppPlaylistUI.InitPlaylistSongButton(index, songSA, () => { PlaylistSongButtonClick(index); }, songSA.AlbumName);
                }
            }
        }

        musicAppPlaylistUI.gameObject.SetActive(false);
    }

    public void OpenPlaylist()
    {
        if (underMaintenanceGameObject.activeSelf == true)
            return;

        OpenItem(musicAppPlaylistUI.gameObject, TG_GameStateManager.State.PHONE_MUSIC);
        // The playlist panel opens positioned at the song now playing.
        musicAppPlaylistUI.Open(currentPlaySongIndex);
    }

    public void SetAppMaintenance(bool active)
    {
        if (underMaintenanceGameObject != null)
        {
            underMaintenanceGameObject.SetActive(active);
        }
    }

    #endregion

    #region inputKey

    /// <summary>
    /// Invoking the home panel's play/pause listeners makes controller input take the same
    /// PlaylistSongButtonClick(currentPlaySongIndex) path as a tap.
    /// </summary>
    public void PlayPauseController()
    {
        musicAppHomeUI.playPauseButton.onClick.Invoke();
    }

    #endregion

    #region open-close

    public override void Open(TG_GameStateManager.State state, Action onComplete = null)
    {
        base.Open(state, onComplete);

        // Syncs the index and the panels with the current playback each time the app opens.
        SetCurrentSong();
    }

    public override bool UpdateFunction(float elapsedTime)
    {
        if (TG_GenericSingelton<TG_GameStateManager>.Instance.currentState == TG_GameStateManager.State.PHONE_MUSIC)
        {
            // Scroll adjustment runs only on the music screen and only while the controller type
            // is joystick.
            if (TG_GenericSingelton<TG_ControllerInputManager>.Instance.CurrentTypeControllerState == TG_ControllerInputManager.ControllerType.JOYSTICK)//scrolling
            {
                musicAppPlaylistUI.ScrollerAdjuster();
            }
        }

        return base.UpdateFunction(elapsedTime);
    }

    /// <summary>
    /// Searches the first songCount songs for the clip. With no match it returns 0 (the first song)
    /// when safeReturn is true, or -1 otherwise, so callers can tell a foreign clip from the first
    /// song.
    /// </summary>
    int FindCurrentSongIndex(AudioClip audio, bool safeReturn = true)
    {
        for (int i = 0; i < songCount; i++)
        {
            if (scriptableMusicSongAppsArray[i].MusicFile == audio)
                return i;
        }

        if (!safeReturn)
            return -1;

        return 0;   //default song
    }

    public void SetCurrentSong()
    {
        if (!alreadyOpenApps)
        {
            var audio = TG_GenericSingelton<TG_AudioManager>.Instance.currentBGMAudioClip;
            currentPlaySongIndex = FindCurrentSongIndex(audio, true);
            alreadyOpenApps = true;
        }

        // Chooses the play or pause display from the BGM source's state rather than assuming it is
        // playing.
        UpdateUI(currentPlaySongIndex);
    }

    /// <summary>
    /// Tracks playback started elsewhere. A clip outside the song list leaves the index and the UI
    /// untouched, and the second search returns the same match as the first.
    /// </summary>
    public void UpdateIndexPlayAudioCommand(AudioClip clip)
    {
        if (FindCurrentSongIndex(clip, false) >= 0)
        {
            currentPlaySongIndex = FindCurrentSongIndex(clip, true); //sets the current song screen in the playlist
            UpdateUI(currentPlaySongIndex);
        }
    }

    #endregion

    #region playSong

    /// <summary>
    /// A different index starts that song. The same index toggles pause and resume, unless
    /// pauseSong is false, where nothing happens; next/previous pass false so that landing on the
    /// current song, as in a one-song playlist, does not pause it.
    /// </summary>
    protected override void PlaylistSongButtonClick(int index, bool pauseSong = true)
    {
        if (underMaintenanceGameObject.activeSelf == true)
            return;

        // Indexes at or above songCount are ignored.
        if (index >= songCount)
            return;

        if (currentPlaySongIndex != index)
        {
            PlaySong(index);
        }
        else
        {
            if (!pauseSong)
                return;

            AudioSource audioSource = TG_GenericSingelton<TG_AudioManager>.Instance.currentBGMAudioSource;
            if (audioSource)
            {
                if (audioSource.isPlaying)
                {
                    PauseSong(index);
                }
                else
                {
                    ResumeSong(index);
                }
            }
            else
            {
                Debug.LogWarning("PauseSong ResumeSong null");
            }
        }
    }

    #region change audio

    void PlaySong(int index)
    {
        // The panels switch to the new song before playback starts; the index and clip are
        // recorded afterwards.
        UpdateUIPlay(index);

        TG_ScriptableMusicSongApp musicSongSA = scriptableMusicSongAppsArray[index];

        // Smooth music transition
        TG_GenericSingelton<TG_AudioManager>.Instance.PlayMenuBgm(
            new List<AudioClip>() { musicSongSA.MusicFile }, 1.2f);

        currentPlaySongIndex = index;
        currentSong = musicSongSA.MusicFile;

        // The save's playing BGM key is set only when a game manager instance exists.
        if (TG_GenericSingelton<TG_GameManager>.Instance)
            TG_GenericSingelton<TG_GameManager>.Instance.saveLoadInGameManager.playingBgmKey = musicSongSA.SongName;

        TG_Static.profileData.AddPlayedMusic(musicSongSA.SongName);

        // Restarts the game manager's shuffled player with the default wait argument.
        this.PlayShuffledMusicPlayer();
    }

    void PauseSong(int index)
    {
        UpdateUIPause(index);

        TG_GenericSingelton<TG_AudioManager>.Instance.PauseCurrentBGM();

        // Pausing goes together with stopping the shuffled player, and ResumeSong starts it again.
        this.StopShuffledMusicPlayer();
    }

    void ResumeSong(int index)
    {
        UpdateUIPlay(index);

        AudioSource audioSource = TG_GenericSingelton<TG_AudioManager>.Instance.currentBGMAudioSource;
        // The playback position in seconds is the share of samples played times the clip length;
        // the double cast keeps the int division from giving 0. For example, 441000 of 2646000
        // samples in a 60 s clip gives 10 s. It is read before unpausing.
        float waitTime = audioSource ? (float)((double)audioSource.timeSamples / audioSource.clip.samples * audioSource.clip.length) : 0f;
        TG_GenericSingelton<TG_AudioManager>.Instance.UnpauseCurrentBGM();

        if (audioSource)
        {
            // The shuffled player gets the clip length plus the position read above.
            this.PlayShuffledMusicPlayer(audioSource.clip.length + waitTime);
        }
        else
        {
            Debug.LogWarning("PlayShuffledMusicPlayer null");
        }
    }

    public override void PauseCurrentSong()
    {
        // initialized is set only at the end of the base Init, so calls made before Init do
        // nothing.
        if (initialized)
            PauseSong(currentPlaySongIndex);
    }

    public override void ResumeCurrentSong()
    {
        if (initialized)
            ResumeSong(currentPlaySongIndex);
    }
    #endregion

    #region next and previous button

    public override void PreviousButtonClick()
    {
        if (underMaintenanceGameObject.activeSelf == true)
            return;

        int prevSongIndex = 0;
        // With shuffle on, the previous song comes from the panel's shuffle order; with it off,
        // from the sorted order relative to the current song.
        if (shuffleActive)
            prevSongIndex = musicAppPlaylistUI.GetCurrentPlaylistPrevShuffleSongIndex();
        else
            prevSongIndex = musicAppPlaylistUI.GetCurrentPlaylistPrevShortedSongIndex(currentPlaySongIndex);

        PlaylistSongButtonClick(prevSongIndex, false);
        // The shuffled player is restarted here even when the target was the current song and
        // PlaySong was skipped.
        this.PlayShuffledMusicPlayer();
    }

    public override void NextButtonClick()
    {
        if (underMaintenanceGameObject.activeSelf == true)
            return;

        int nextSongIndex = 0;
        if (shuffleActive)
            nextSongIndex = musicAppPlaylistUI.GetCurrentPlaylistNextShuffleSongIndex();
        else
            nextSongIndex = musicAppPlaylistUI.GetCurrentPlaylistNextShortedSongIndex(currentPlaySongIndex);

        PlaylistSongButtonClick(nextSongIndex, false);
        this.PlayShuffledMusicPlayer();
    }

    public void PrevIndexButtonClick()
    {
        if (underMaintenanceGameObject.activeSelf == true)
            return;

        int prevSongIndex = 0;
        // The playlist panel always steps through the sorted order, whatever shuffleActive is.
        prevSongIndex = musicAppPlaylistUI.GetCurrentPlaylistPrevShortedSongIndex(currentPlaySongIndex);

        PlaylistSongButtonClick(prevSongIndex, false);
        this.PlayShuffledMusicPlayer();
        // The cursor moves to the new current song after it has been switched.
        musicAppPlaylistUI.SetCursorNavigation(currentPlaySongIndex);
    }

    public void NextIndexButtonClick()
    {
        if (underMaintenanceGameObject.activeSelf == true)
            return;

        int nextSongIndex = 0;
        nextSongIndex = musicAppPlaylistUI.GetCurrentPlaylistNextShortedSongIndex(currentPlaySongIndex);
        PlaylistSongButtonClick(nextSongIndex, false);
        this.PlayShuffledMusicPlayer();
        musicAppPlaylistUI.SetCursorNavigation(currentPlaySongIndex);
    }

    public void PrevButtonController()
    {
        // Controller next/previous goes to the playlist panel's sorted handlers while that panel
        // is shown, and to the home handlers otherwise.
        if (musicAppPlaylistUI.gameObject.activeSelf)
        {
            PrevIndexButtonClick();
            return;
        }

        PreviousButtonClick();
    }

    public void NextButtonController()
    {
        if (musicAppPlaylistUI.gameObject.activeSelf)
        {
            NextIndexButtonClick();
            return;
        }

        NextButtonClick();
    }

    #endregion

    #endregion

    #region display UI

    /// <summary>
    /// Keeps the play/pause sprite the same on every panel.
    /// </summary>
    void ChangePlayPauseButtonImage(Sprite sprite)
    {
        musicAppPlaylistUI.ChangePlayPauseImage(sprite);
        musicAppHomeUI.ChangePlayPauseImage(sprite);
        HomeScreenMusicPanel?.ChangePlayPauseImage(sprite);
    }

    #region input buttons

    public override void ButtonInput(bool isUp = false)
    {
        if (underMaintenanceGameObject.activeSelf == true)
            return;

        // Button input reaches the playlist panel only while the music screen is the current
        // state.
        if (TG_GenericSingelton<TG_GameStateManager>.Instance.currentState == TG_GameStateManager.State.PHONE_MUSIC)
        {
            musicAppPlaylistUI.ButtonInput(isUp, currentPlaySongIndex);
        }
    }

    #endregion

    /// <summary>
    /// Blanks the song details on all panels and shows the play sprite.
    /// </summary>
    public void ResetInformationMusicUI()
    {
        MusicInformation defaultMusicInformation = new MusicInformation("", "", defaultCoverSprite);

        musicAppHomeUI.SetMusicInformation(defaultMusicInformation);
        HomeScreenMusicPanel?.SetMusicInformation(defaultMusicInformation);
        musicAppPlaylistUI.SetMusicInformation(defaultMusicInformation);

        ChangePlayPauseButtonImage(playButtonSprite);
    }

    public void SetInformationMusicUI(TG_ScriptableMusicSongApp scriptableMusicSongApp)
    {
        MusicInformation sSongSetInformation = new MusicInformation(scriptableMusicSongApp.SongName, scriptableMusicSongApp.ArtistName, scriptableMusicSongApp.CoverImage);

        // A song with no cover shows the default cover.
        if (sSongSetInformation.coverImage == null)
        {
            sSongSetInformation.coverImage = defaultCoverSprite;
        }

        musicAppHomeUI.SetMusicInformation(sSongSetInformation);
        HomeScreenMusicPanel?.SetMusicInformation(sSongSetInformation);
        musicAppPlaylistUI.SetMusicInformation(sSongSetInformation);
    }

    public bool SettingCurrentPlaySongAlbum()
    {
        return musicAppPlaylistUI.SettingCurrentPlaySongAlbum(currentPlaySongIndex);
    }

    public override void SwitchToPhone()
    {
        base.SwitchToPhone();

        // When the music screen is the current state, the playlist cursor is put back on the
        // current song after switching to the phone.
        if (TG_GenericSingelton<TG_GameStateManager>.Instance.currentState == TG_GameStateManager.State.PHONE_MUSIC)
        {
            musicAppPlaylistUI.SetCursorNavigation(currentPlaySongIndex);
        }
    }

    #endregion

    #region shuffleMusicPlayer

    public void PlayShuffledMusicPlayer(float waitTime = -1f)
    {
        // Both shuffled-player wrappers do nothing when there is no game manager instance.
        if (TG_GenericSingelton<TG_GameManager>.Instance)
            TG_GenericSingelton<TG_GameManager>.Instance.PlayShuffledMusicPlayer(waitTime);
    }

    public void StopShuffledMusicPlayer()
    {
        if (TG_GenericSingelton<TG_GameManager>.Instance)
            TG_GenericSingelton<TG_GameManager>.Instance.StopShuffledMusicPlayer();
    }

    #endregion

    #region play first song in current playlist

    public void PlayFirstMusicShufflePlaylist()
    {
        // pauseSong is false, so if the first shuffle song is already playing, it keeps playing.
        PlaylistSongButtonClick(musicAppPlaylistUI.GetCurrentPlaylistFirstShuffleSongIndex(), false);
    }

    #endregion

    public override void PlayPauseCurrentSong()
    {
        PlaylistSongButtonClick(currentPlaySongIndex);
    }

    #region update ui

    void UpdateUI(int index)
    {
        // The play branch also refreshes the song details and the playing mark; the pause branch
        // changes only the sprite.
        AudioSource bgmAudioSource = TG_GenericSingelton<TG_AudioManager>.Instance.currentBGMAudioSource;
        if (bgmAudioSource)
        {
            if (bgmAudioSource.isPlaying)
            {
                UpdateUIPlay(index);
            }
            else
            {
                UpdateUIPause(index);
            }
        }
        else
        {
            Debug.LogWarning("UpdateUIPlay UpdateUIPause null");
        }
    }

    void UpdateUIPlay(int index)
    {
        // Marks from any earlier song are cleared before the new song is marked as playing.
        musicAppPlaylistUI.ResetPlayImage();
        musicAppPlaylistUI.MarkSongUIAsPlaying(index);
        // While the song plays, the button offers pause, so it shows the pause sprite.
        ChangePlayPauseButtonImage(pauseButtonSprite);
        UpdateSongInformationUI(index);
    }

    void UpdateUIPause(int index)
    {
        // The index is not used; only the sprite changes.
        ChangePlayPauseButtonImage(playButtonSprite);
    }

    #endregion

    //update current song information
    void UpdateSongInformationUI(int index)
    {
        TG_ScriptableMusicSongApp musicSongSA = scriptableMusicSongAppsArray[index];

        SetInformationMusicUI(musicSongSA);

        // The title is rewritten only when the playlist name has changed since the last update.
        if (lastPlaylistName == musicAppPlaylistUI.GetCurrentPlaylistName())
            return;

        lastPlaylistName = musicAppPlaylistUI.GetCurrentPlaylistName();
        musicAppHomeUI.SetCurrentPlaylistName(NowPlayingLocalizationName + "\n" + lastPlaylistName);
        HomeScreenMusicPanel?.SetCurrentPlaylistName(NowPlayingLocalizationName + "\n" + lastPlaylistName);
    }
}
