/*
 * Drives the music app's playlist screen in one of two modes chosen by useOsa: a list run through
 * osaAdapter with item models, or a ScrollRect of instantiated TG_PlaylistSongUI rows. Callers run
 * PreInit with the album libraries, then Init, then InitPlaylistSongButton once per song, which
 * fills the all-songs, album and favorite playlist objects that the next, previous and shuffle
 * queries read through currentPlaylist or currentPlaylist_OSA. The change-playlist button steps
 * through all songs, each kept album, then favorites. The add-favorite button toggles a mode in
 * which a click flips a song's favorite flag, and leaving that mode saves the favorite names to
 * the profile. The cursor is tracked in idxSongSelected and moved by ButtonInput and
 * SetCursorNavigation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class TG_MusicAppPlaylistUI : MonoBehaviour
{
    #region UI Controller
    
    #region OSA Controller
    [Header("UI Settings")]
    [SerializeField] private bool useOsa;
    [SerializeField] private _TorroVia.CoffeeTalk2.MusicPlaylistAdapter osaAdapter;
    
    /// <summary>
    /// Runs in the editor when inspector values change and keeps one list path active. With useOsa
    /// the adapter is enabled, and the LayoutGroup and ContentSizeFitter on its content plus the
    /// ScrollRect are disabled. Otherwise the adapter is disabled and the ScrollRect with its
    /// content's layout components is re-enabled.
    /// </summary>
    private void OnValidate()
    {
        if (useOsa)
        {
            if (osaAdapter)
            {
                osaAdapter.enabled = true;
                if (osaAdapter.Content.TryGetComponent(out LayoutGroup layoutGroup))
                {
                    layoutGroup.enabled = false;
                }
                if (osaAdapter.Content.TryGetComponent(out ContentSizeFitter contentSizeFitter))
                {
                    contentSizeFitter.enabled = false;
                }
            }
            if (myScrollRect)
            {
                myScrollRect.enabled = false;
            }
        }
        else
        {
            if (osaAdapter)
            {
                osaAdapter.enabled = false;
            }
            // Without a ScrollRect there is nothing left to re-enable, so the layout components
            // are left as they are.
            if (!myScrollRect)
                return;
            myScrollRect.enabled = true;
            if (myScrollRect.content.TryGetComponent(out LayoutGroup layoutGroup))
            {
                layoutGroup.enabled = true;
            }
            if (myScrollRect.content.TryGetComponent(out ContentSizeFitter contentSizeFitter))
            {
                contentSizeFitter.enabled = true;
            }
        }
    }

    /// <summary>
    /// Subscribes only in OSA mode, so osaAdapter must be assigned whenever useOsa is set;
    /// OnDisable removes the same handler so re-enabling does not stack subscriptions.
    /// </summary>
    private void OnEnable()
    {
        if (!useOsa) return;
        osaAdapter.MainButtonClickEvent += OsaAdapter_OnMainButtonClickEvent;
    }

    private void OnDisable()
    {
        if (!useOsa) return;
        osaAdapter.MainButtonClickEvent -= OsaAdapter_OnMainButtonClickEvent;
    }

    /// <summary>
    /// Handles a row click coming from the adapter. In add-favorite mode it only toggles the
    /// favorite. Otherwise indexSongsPlaylist picks the playlist for the field: 0 means all songs
    /// and n above 0 means album n-1, so index 2 selects the second entry of
    /// albumSongPlaylist_OSA_list. In the favorites view the favorite list is refreshed with the
    /// clicked model before it becomes current.
    /// </summary>
    private void OsaAdapter_OnMainButtonClickEvent(_TorroVia.CoffeeTalk2.PlaylistItemViewsHolder itemViewsHolder, _TorroVia.CoffeeTalk2.PlaylistItemModel itemModel)
    {
        if (isAddFavSongModeActive)
        {
            AddToFavoritePlaylistSong(itemViewsHolder, itemModel);
        }
        else
        {
            if (isSongsPlaylist)
            {
                currentPlaylist_OSA = allSongPlaylist_OSA;
                if (indexSongsPlaylist > 0)
                {
                    currentPlaylist_OSA = albumSongPlaylist_OSA_list[indexSongsPlaylist - 1];
                }
            }
            else
            {
                favoritePlaylist_OSA.RefreshList(itemModel);
                currentPlaylist_OSA = favoritePlaylist_OSA;
            }
            // The earlier playing marker is reset before the clicked song is marked, and only then
            // is ClickSongButtonEvent raised with the song index.
            osaAdapter.ResetLastPlaying();
            osaAdapter.SetAsPlayingBySongIndex(itemModel.SongIndex);
            ClickSongButtonEvent?.Invoke(itemModel.SongIndex);
            // Clearing IsNewSong stops CheckNotification from counting this song among the
            // adapter's data.
            itemModel.IsNewSong = false;
            itemViewsHolder.ShowNotifIcon(false);
        }
    }
    #endregion

    [SerializeField] private ScrollRect myScrollRect;
    [SerializeField] private GameObject playlistSongPrefab;
    [SerializeField] private RectTransform playlistContentContainer;
    /// <summary>
    /// Rows in creation order. In non-OSA mode a song index is used directly as a position in this
    /// list (SetCursorNavigation, MarkSongUIAsPlaying), so songs must be added with an index equal
    /// to their position.
    /// </summary>
    [SerializeField] private List<TG_PlaylistSongUI> playlistSongUIList = new List<TG_PlaylistSongUI>();
    /// <summary>
    /// Non-OSA cursor state written by SetCursorNavigation and ButtonInput and read by
    /// ScrollerAdjuster.
    /// </summary>
    private GameObject selectedButton;
    private TG_PlaylistSongUI selectedUI;
    
    [Header("Song Information")]
    [SerializeField] private Text songNameText;
    [SerializeField] private Text artistNameText;
    [SerializeField] private Image coverAlbumImage;

    [Header("Playlist Information")]
    [SerializeField] private Text playlistNameText;
    /// <summary>
    /// Playlists for the non-OSA path; currentPlaylist is the one the navigation queries read.
    /// </summary>
    private TG_MusicAppPlaylistData currentPlaylist;
    private TG_MusicAppPlaylistData favoritePlaylist = new TG_MusicAppPlaylistData("Fav. Playlist");
    private TG_MusicAppPlaylistData allSongPlaylist = new TG_MusicAppPlaylistData("All Songs");
    
    /// <summary>
    /// Playlists for the OSA path. The field currentPlaylist_OSA is what the shuffle and sorted
    /// queries read, and it changes only on a row click or in SettingCurrentPlaySongAlbum.
    /// </summary>
    private _TorroVia.CoffeeTalk2.MusicAppPlaylistData_OSA currentPlaylist_OSA;
    private _TorroVia.CoffeeTalk2.MusicAppPlaylistData_OSA favoritePlaylist_OSA = new ("Fav. Playlist");
    private _TorroVia.CoffeeTalk2.MusicAppPlaylistData_OSA allSongPlaylist_OSA = new ("All Songs");
    /// <summary>
    /// One entry per album kept by PreInit; entry i matches indexSongsPlaylist i + 1.
    /// </summary>
    private List<_TorroVia.CoffeeTalk2.MusicAppPlaylistData_OSA> albumSongPlaylist_OSA_list = new ();

    /// <summary>
    /// Looked up in Init so the all-songs and favorite titles follow the current language.
    /// </summary>
    private const string allSongPlaylistLocalizerKey = "appsUI/allsongsMusic";
    private const string favoritePlaylistLocalizerKey = "appsUI/favoritePlaylistMusic";

    /// <summary>
    /// True while all songs or an album is shown, false for favorites; together with
    /// indexSongsPlaylist it chooses the visible playlist.
    /// </summary>
    [SerializeField] private bool isSongsPlaylist = true;
    /// <summary>
    /// -1 in OSA mode; in non-OSA mode the row count at the moment Init ran, which bounds the loops
    /// in SetFavoriteSongUI and HideAllPlaylistUI.
    /// </summary>
    private int playlistSongUICount;
    /// <summary>
    /// Set when all-songs content changes (UnlockNewSong) or by CheckAndRefreshAllSongUI while
    /// favorites are shown; cleared by SetAllSongUI, so the all-songs view is rebuilt lazily.
    /// </summary>
    private bool allPlaylistChangedFlag;

    [Header("Player Buttons")]
    [SerializeField] private Button playPauseButton;
    [SerializeField] private Button previousButton;
    [SerializeField] private Button nextButton;

    [Header("Playlist Control")]
    [SerializeField] private Button changePlaylistButton;
    [SerializeField] private Sprite favoritePlaylistIcon;
    [SerializeField] private Sprite allSongPlaylistIcon;
    [SerializeField] private Button addFavSongModeButton;
    [SerializeField] private bool isAddFavSongModeActive;
    
    
    /// <summary>
    /// 0 for all songs, n for album n-1; briefly -1 inside SettingCurrentPlaySongAlbum while the
    /// album is not yet found.
    /// </summary>
    [SerializeField] private int indexSongsPlaylist;
    
    #endregion
    
    #region Public Function

    /// <summary>
    /// Raised with the song index on an OSA row click; non-OSA rows call the onClickButton passed
    /// for that song instead.
    /// </summary>
    public event Action<int> ClickSongButtonEvent;
    /// <summary>
    /// The song index under the cursor, not the adapter position, in both modes.
    /// </summary>
    private int idxSongSelected;

    #region PREINIT

    [Header("Other")]
    [SerializeField] private Button backButton;

    /// <summary>
    /// Builds one empty OSA playlist per album library, named after the ScriptableObject, and keeps
    /// it only if at least one song's DlcEnableVersion is at or below TG_Static.PRODUCT_DLC_VER.
    /// With version 2, an album needing 3 and 4 is dropped while one needing 1 and 3 is kept. Acts
    /// only in OSA mode and skips a null list; it must run before Init, which initialises these
    /// playlists, and before InitPlaylistSongButton, which fills them by album name.
    /// </summary>
    public void PreInit(List<TG_MusicLibrarySO> scriptableMusicSongAppsLibrarySO_Album)
    {
        if (useOsa)
        {
            if (scriptableMusicSongAppsLibrarySO_Album != null)
            {
                foreach (var scriptableObject in scriptableMusicSongAppsLibrarySO_Album)
                {
                    var playlistData_OSA = new _TorroVia.CoffeeTalk2.MusicAppPlaylistData_OSA(scriptableObject.name);
                    var unlockFlag = false;
                    foreach (var musicAppScriptableObject in scriptableObject.DataList )
                    {
                        if (TG_Static.PRODUCT_DLC_VER >= musicAppScriptableObject.DlcEnableVersion)
                        {
                            unlockFlag = true;
                        }
                    }

                    if (unlockFlag)
                    {
                        albumSongPlaylist_OSA_list.Add(playlistData_OSA);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Clears the song texts, localises the two fixed titles, initialises the playlists of the
    /// active mode with all songs as current, shows that playlist and hooks the add-favorite and
    /// change-playlist buttons. Each call adds another listener to those buttons.
    /// </summary>
    public void Init()
    {
        ResetMusicInformation();
        var allsongPlaylistTranslated = TG_Static.localizer.DirectLocalization(allSongPlaylistLocalizerKey);
        var favoritePlaylistTranslated = TG_Static.localizer.DirectLocalization(favoritePlaylistLocalizerKey);
        if (useOsa)
        {
            // -1 marks OSA mode for the row loops, which then do nothing.
            playlistSongUICount = -1;
            allSongPlaylist_OSA.InitPlaylist(allsongPlaylistTranslated);
            favoritePlaylist_OSA.InitPlaylist(favoritePlaylistTranslated);
            currentPlaylist_OSA = allSongPlaylist_OSA;

            foreach (var albumPlaylist_OSA in albumSongPlaylist_OSA_list)
            {
                // Album playlists keep their library name rather than a localised one, because
                // InitPlaylistSongButton matches them by that name.
                albumPlaylist_OSA.InitPlaylist(albumPlaylist_OSA.PlaylistName);
            }
        }
        else
        {
            playlistSongUICount = playlistSongUIList.Count;
            allSongPlaylist.InitPlaylist(allsongPlaylistTranslated);
            favoritePlaylist.InitPlaylist(favoritePlaylistTranslated);
            currentPlaylist = allSongPlaylist;
        }
        // Receives the OSA all-songs playlist in both modes; the non-OSA branch of
        // SetCurrentPlaylistUI ignores the argument and reads allSongPlaylist.
        SetCurrentPlaylistUI(allSongPlaylist_OSA);

        if (addFavSongModeButton)
        {
            addFavSongModeButton.onClick.AddListener(ChangeToAddFavSongMode);
        }

        if (changePlaylistButton)
        {
            changePlaylistButton.onClick.AddListener(TogglePlaylistButton);
        }
    }

    /// <summary>
    /// Each of these wiring methods adds one more listener that invokes the given action on click;
    /// the action must be non-null or the click throws.
    /// </summary>
    public void InitPreviousButton(System.Action action)
    {
        previousButton.onClick.AddListener(() => { action.Invoke();  }); 
    }
    
    public void InitBackButton(System.Action action)
    {
        backButton.onClick.AddListener(() => { action.Invoke();  }); 
    }

    
    public void InitNextButton(System.Action action)
    {
        nextButton.onClick.AddListener(() => { action.Invoke(); });  
    }
    
    public void InitPlayPauseButton(System.Action action)
    {
        playPauseButton.onClick.AddListener(() => { action.Invoke(); });  
    }

    /// <summary>
    /// Registers one song. In OSA mode an item model is built and sent to the adapter only for the
    /// "All Songs" call; for an album name it goes only into the album playlist with a matching
    /// PlaylistName. In non-OSA mode a row is instantiated under playlistContentContainer and its
    /// click is routed to favorite toggling or playback.
    /// </summary>
    public void InitPlaylistSongButton(int index, TG_ScriptableMusicSongApp scriptableMusicSongApp, Action onClickButton, string albumName = "All Songs")
    {
        if (useOsa)
        {
            var itemModel = new _TorroVia.CoffeeTalk2.PlaylistItemModel();
            itemModel.SongIndex = index;
            itemModel.ArtistName = scriptableMusicSongApp.ArtistName;
            itemModel.SongName = scriptableMusicSongApp.SongName;
            itemModel.IsPlaying = false;
            itemModel.IsFavorite = TG_Static.profileData.FavoriteSongPlaylist.Contains(scriptableMusicSongApp.SongName);
            itemModel.InFavoriteMode = false;
            itemModel.IsNewSong = false;
            itemModel.IsLocked = false;

            // A song is locked when the product version is below its DlcEnableVersion, or when
            // CheckUnlockSaveData is set and its name is missing from SongUnlockedList. With
            // version 2, a song needing 1 with CheckUnlockSaveData set and no saved unlock is
            // locked; the same song with CheckUnlockSaveData clear skips this block.
            if (TG_Static.PRODUCT_DLC_VER < scriptableMusicSongApp.DlcEnableVersion || scriptableMusicSongApp.CheckUnlockSaveData)
            {
                if (TG_Static.PRODUCT_DLC_VER < scriptableMusicSongApp.DlcEnableVersion || !TG_Static.profileData.SongUnlockedList.Contains(scriptableMusicSongApp.SongName))
                {
                    itemModel.IsLocked = true;
                    // Compared with the literal "All Songs", the parameter's default, not the
                    // localised title.
                    if (albumName == "All Songs")
                    {
                        // Locked songs still reach the adapter so they appear in the list, but
                        // they are removed from the all-songs playlist that playback navigates.
                        osaAdapter.AddItemModel(itemModel);
                        allSongPlaylist_OSA.RemoveSongFromPlaylist(itemModel);
                    }
                    else
                    {
                        foreach (var albumPlaylist_OSA in albumSongPlaylist_OSA_list)
                        {
                            if (albumPlaylist_OSA.PlaylistName == albumName)
                            {
                                albumPlaylist_OSA.RemoveSongFromPlaylist(itemModel);
                            }
                        }
                    }
                    // Locked songs return here, so they are never added to favorites even when the
                    // profile lists them.
                    return;
                }
            }

            if (albumName == "All Songs")
            {
                osaAdapter.AddItemModel(itemModel);
                allSongPlaylist_OSA.AddSongToPlaylist(itemModel, false);   
            }
            else
            {
                foreach (var albumPlaylist_OSA in albumSongPlaylist_OSA_list)
                {
                    if (albumPlaylist_OSA.PlaylistName == albumName)
                    {
                        albumPlaylist_OSA.AddSongToPlaylist(itemModel, false);
                    }
                }
            }

            // Profile favorites join the favorite playlist from whichever call registers the song,
            // all songs or album.
            if (TG_Static.profileData.FavoriteSongPlaylist.Contains(scriptableMusicSongApp.SongName))
            {
                itemModel.IsFavorite = true;
                favoritePlaylist_OSA.AddSongToPlaylist(itemModel, false);
            }
        }
        else
        {
            TG_PlaylistSongUI playlistSongUI = Instantiate(playlistSongPrefab, playlistContentContainer).GetComponent<TG_PlaylistSongUI>();
            playlistSongUI.gameObject.name = scriptableMusicSongApp.SongName;
            playlistSongUI.MusicSongAppsScriptableObject = scriptableMusicSongApp;
            playlistSongUI.index = index;
            playlistSongUI.FavoriteSong = false;
            playlistSongUI.ArtistNameText.text = scriptableMusicSongApp.ArtistName;
            playlistSongUI.SongNameText.text = scriptableMusicSongApp.SongName;
            playlistSongUI.PlayImage.gameObject.SetActive(false);
            // The closure captures this row and onClickButton and reads the mode flags when
            // clicked, so the behaviour follows the mode at click time, not at creation.
            playlistSongUI.PlaylistSongButton.onClick.AddListener(() =>
            {
                if(isAddFavSongModeActive)
                {
                    AddToFavoritePlaylistSong(playlistSongUI);
                }
                else
                {
                    if(isSongsPlaylist)
                    {
                        currentPlaylist = allSongPlaylist;
                    }
                    else
                    {
                        favoritePlaylist.RefreshList(playlistSongUI);
                        currentPlaylist = favoritePlaylist;
                    }

                    onClickButton.Invoke();

                    if (playlistSongUI.GetActiveNotification())
                    {
                        playlistSongUI.SetActiveNotification(false);
                    }
                }
            });
        
            playlistSongUIList.Add(playlistSongUI);
            // The non-OSA lock test checks only CheckUnlockSaveData and SongUnlockedList, not the
            // DLC version; locked rows are hidden and left out of all songs.
            if(playlistSongUI.MusicSongAppsScriptableObject.CheckUnlockSaveData && 
               !TG_Static.profileData.SongUnlockedList.Contains(scriptableMusicSongApp.SongName))
            {
                allSongPlaylist.RemoveSongFromPlaylist(playlistSongUI);
                playlistSongUI.gameObject.SetActive(false);
            }   
            else
            {
                allSongPlaylist.AddSongToPlaylist(playlistSongUI, false);

                if(TG_Static.profileData.FavoriteSongPlaylist.Contains(scriptableMusicSongApp.SongName))
                {
                    // The row's FavoriteSong was set false above, so this toggle always adds it to
                    // favorites, and SetFavoriteSongUI updates its look.
                    AddToFavoritePlaylistSong(playlistSongUI);
                    playlistSongUI.SetFavoriteSongUI();
                }
            }
        }
    }
    
    public string GetCurrentPlaylistName()
    {
        if (useOsa)
        {
            return currentPlaylist_OSA.PlaylistName;
        }
        return currentPlaylist.PlaylistName;
    }

    /// <summary>
    /// These queries forward to the playlist object that the active mode currently holds in
    /// currentPlaylist or currentPlaylist_OSA.
    /// </summary>
    public int GetCurrentPlaylistFirstShuffleSongIndex()
    {
        if (useOsa)
        {
            return currentPlaylist_OSA.GetFirstShuffleSongIndex();
        }
        return currentPlaylist.GetFirstShuffleSongIndex();
    }
    
    public int GetCurrentPlaylistPrevShuffleSongIndex()
    {
        if (useOsa)
        {
            return currentPlaylist_OSA.PreviousShuffleSong();
        }
        return currentPlaylist.PreviousShuffleSong();
    }
    
    public int GetCurrentPlaylistPrevShortedSongIndex(int nowCurrentPlaySongIndex)
    {
        if (useOsa)
        {
            return currentPlaylist_OSA.PreviousSortedSong(nowCurrentPlaySongIndex);
        }
        return currentPlaylist.PreviousSortedSong(nowCurrentPlaySongIndex);
    }
    
    public int GetCurrentPlaylistNextShuffleSongIndex()
    {
        if (useOsa)
        {
            return currentPlaylist_OSA.NextShuffleSong();
        }
        return currentPlaylist.NextShuffleSong();
    }
    
    public int GetCurrentPlaylistNextShortedSongIndex(int nowCurrentPlaySongIndex)
    {
        if (useOsa)
        {
            return currentPlaylist_OSA.NextSortedSong(nowCurrentPlaySongIndex);
        }
        return currentPlaylist.NextSortedSong(nowCurrentPlaySongIndex);
    }

    #endregion

    #region OnOpen

    /// <summary>
    /// Moves the cursor to songIndex, then rebuilds the all-songs view if it is showing and has
    /// changed since it was last built.
    /// </summary>
    public void Open(int songIndex)
    {
        SetCursorNavigation(songIndex);
        CheckAndRefreshAllSongUI();
    }

    #endregion

    #region DuringPlaylist

    /// <summary>
    /// The local currentPlaylist_OSA shadows the field, so it only decides what
    /// SetCurrentPlaylistUI shows; the field read by playback changes on the next row click. With
    /// two albums, presses go index 0 to 1 (first album), 2 (second album), then 3 exceeds the
    /// count, so favorites show with the index reset to 0, and the next press returns to all songs.
    /// In non-OSA mode the album list is empty, so the button alternates between all songs and
    /// favorites.
    /// </summary>
    public void TogglePlaylistButton()
    {
        var currentPlaylist_OSA = allSongPlaylist_OSA;
        if (isSongsPlaylist)
        {
            indexSongsPlaylist++;
            if (indexSongsPlaylist > albumSongPlaylist_OSA_list.Count)
            {
                isSongsPlaylist = false;
                indexSongsPlaylist = 0;
            }
            
            if (useOsa)
            {
                if (indexSongsPlaylist == 0)
                {
                    osaAdapter.SetIsItemLockedFilter(false);
                    currentPlaylist_OSA = allSongPlaylist_OSA;
                }
                else
                {
                    // The adapter's locked filter is turned on for album views, and the album's
                    // songs then get IsItemLocked cleared by looking each one up by name.
                    osaAdapter.SetIsItemLockedFilter(true);
                    currentPlaylist_OSA = albumSongPlaylist_OSA_list[indexSongsPlaylist - 1];

                    foreach (var songName in currentPlaylist_OSA.SortedSongUIDictionary.Keys.ToList())
                    {
                        var songPlaylist = osaAdapter.GetItemModel(songName);
                        songPlaylist.IsItemLocked = false;
                    }
                }
            }
            
        }
        else
        {
            // From favorites this always flips back to the song lists, and because
            // indexSongsPlaylist is already 0 that means all songs.
            isSongsPlaylist = !isSongsPlaylist;
        }
        
        SetCurrentPlaylistUI(currentPlaylist_OSA);
    }

    /// <summary>
    /// OSA only. Leaves favorites and scans albums in order for songIndex, clearing IsItemLocked on
    /// each visited album's songs. The first album that contains the song becomes both the shown
    /// playlist and the field, sets indexSongsPlaylist to its position plus 1 and returns true; if
    /// none contains it, all songs is shown and it returns false.
    /// </summary>
    public bool SettingCurrentPlaySongAlbum(int songIndex)
    {
        if (!useOsa)
        {
            return false;
        }
        
        var currentPlaylist_OSA = allSongPlaylist_OSA;
        isSongsPlaylist = true;
        // -1 means not found; the loop checks it after each album, so the first album with a match
        // wins.
        indexSongsPlaylist = -1;
        for (var i = 0; i < albumSongPlaylist_OSA_list.Count; i++)
        {
            osaAdapter.SetIsItemLockedFilter(true);
            var albumPlaylist_OSA = albumSongPlaylist_OSA_list[i];
            foreach (var songName in albumPlaylist_OSA.SortedSongUIDictionary.Keys.ToList())
            {
                var songPlaylist = osaAdapter.GetItemModel(songName);
                songPlaylist.IsItemLocked = false;
                if (songPlaylist.SongIndex == songIndex)
                {
                    currentPlaylist_OSA = albumPlaylist_OSA;
                    indexSongsPlaylist = i + 1;
                }
            }

            if (indexSongsPlaylist != -1)
            {
                SetCurrentPlaylistUI(currentPlaylist_OSA);
                this.currentPlaylist_OSA = currentPlaylist_OSA;
                return true;
            }
        }
        indexSongsPlaylist = 0;
        osaAdapter.SetIsItemLockedFilter(false);
        // Only the local is reassigned here, so on this path the field keeps its previous playlist
        // while all songs is displayed.
        currentPlaylist_OSA = allSongPlaylist_OSA;
        SetCurrentPlaylistUI(currentPlaylist_OSA);
        return false;
    }
    
    /// <summary>
    /// Toggles add-favorite mode. Entering it switches the adapter or every row into favorite mode.
    /// Leaving it refreshes the favorite playlist, writes its song names (the dictionary keys) into
    /// the profile and saves, so favorite changes are stored only when the mode is left.
    /// </summary>
    public void ChangeToAddFavSongMode()
    {
        isAddFavSongModeActive = !isAddFavSongModeActive;
        if (useOsa)
        {
            if (isAddFavSongModeActive)
            {
                osaAdapter.SetInFavoriteMode(true);
            }
            else
            {
                favoritePlaylist_OSA.RefreshList(null);
                TG_Static.profileData.AddFavoriteSongPlaylist(favoritePlaylist_OSA.SortedSongUIDictionary.Keys.ToList());
                TG_SaveLoadManager.SaveProfileData();
                osaAdapter.SetInFavoriteMode(false);
            }
        }
        else
        {
            if(isAddFavSongModeActive)
            {
                for(int i = 0; i < playlistSongUIList.Count; i++)
                {
                    playlistSongUIList[i].ActiveFavoriteMode();
                }
            }
            else
            {
                favoritePlaylist.RefreshList(null);
                TG_Static.profileData.AddFavoriteSongPlaylist(favoritePlaylist.SortedSongUIDictionary.Keys.ToList());
                TG_SaveLoadManager.SaveProfileData();
                for(int i = 0; i < playlistSongUIList.Count; i++)
                {
                    playlistSongUIList[i].DeactiveFavoriteMode();
                }
            }
        }
    }

    #endregion

    #region OutsidePlaylist

    public void SetMusicInformation(TG_MusicApp.MusicInformation musicInformation)
    {
        coverAlbumImage.sprite = musicInformation.coverImage;
        songNameText.text = musicInformation.songName;
        artistNameText.text = musicInformation.artistName;
    }

    /// <summary>
    /// Assumes the play/pause button carries an Image component.
    /// </summary>
    public void ChangePlayPauseImage(Sprite sprite)
    {
        playPauseButton.GetComponent<Image>().sprite = sprite;
    }
    
    /// <summary>
    /// Unlocks each given song. OSA mode finds the model by song name, clears its lock, flags it
    /// new and adds it to all songs; non-OSA mode finds the row by song name, skips it if absent,
    /// adds and shows it and turns on its notification. Every song is recorded in the profile, the
    /// profile is saved once after the loop, and the all-songs view is rebuilt now if it is showing
    /// or flagged for later.
    /// </summary>
    public void UnlockNewSong(params TG_ScriptableMusicSongApp[] unlockMusicSongApp)
    {
        for (int i = 0; i < unlockMusicSongApp.Length; i++)
        {
            var songUnlockedSO = unlockMusicSongApp[i];
            var songName = songUnlockedSO.SongName;
            if (useOsa)
            {
                var item = osaAdapter.GetItemModel(songName);
                item.IsLocked = false;
                item.IsNewSong = true;
                allSongPlaylist_OSA.AddSongToPlaylist(item, true);
            }
            else
            {
                var songUnlocked = GetPlaylistSongUIFromSO(songUnlockedSO);
                if (!songUnlocked) continue;
                allSongPlaylist.AddSongToPlaylist(songUnlocked, true);
                songUnlocked.gameObject.SetActive(true);
                songUnlocked.SetActiveNotification(true);
            }
            TG_Static.profileData.AddUnlockSong(songName);
        }
        TG_SaveLoadManager.SaveProfileData();
        allPlaylistChangedFlag = true;
        CheckAndRefreshAllSongUI();
    }

    /// <summary>
    /// OSA mode stores the song index and scrolls the adapter to that song's position; a negative
    /// position, for a song not present or filtered out, leaves the view unscrolled. Non-OSA mode
    /// selects the row at songIndex, or the first row for a negative index, sets the button
    /// selection when a joystick is in use and then adjusts the scroll.
    /// </summary>
    public void SetCursorNavigation(int songIndex)
    {
        if (useOsa)
        {
            idxSongSelected = songIndex;
            var osaIndex = osaAdapter.GetItemIndex(songIndex);
            if (osaIndex < 0)
                return;
            osaAdapter.ScrollTo(osaIndex, 0.5f, 0.5f);
            return;
        }
        
        if (songIndex < 0)
        {
            selectedUI = playlistSongUIList[0];
            selectedButton = selectedUI.gameObject;
            idxSongSelected = 0;
        }
        else
        {
            selectedUI = playlistSongUIList[songIndex];
            selectedButton = selectedUI.gameObject;
            idxSongSelected = songIndex;
        }

        if(TG_GenericSingelton<TG_ControllerInputManager>.Instance.CurrentTypeControllerState == 
           TG_ControllerInputManager.ControllerType.JOYSTICK)
        {
            // The EventSystem selection is cleared before the row's button is selected.
            EventSystem.current.SetSelectedGameObject(null);
            selectedUI.PlaylistSongButton.Select();
        }

        ScrollerAdjuster();
    }

    /// <summary>
    /// Non-OSA only. Works in world-space y with the viewport and content bounds inset by 10 units,
    /// and does nothing if the selected button's screen point lies outside the content rect. When
    /// the button sticks out below or above the viewport, the gap is measured as a fraction of
    /// content height from the top; the top case wins if both apply.
    /// </summary>
    public void ScrollerAdjuster()
    {
        if (useOsa) return;
        
        if (!myScrollRect || selectedButton == null)
            return;
            
        RectTransform target = selectedButton.transform as RectTransform;
        var buttonMaxPoint = target.TransformPoint(0, target.rect.yMax, 0).y;
        var buttonMinPoint = target.TransformPoint(0, target.rect.yMin, 0).y;
        var viewportMaxPoint = myScrollRect.viewport.TransformPoint(0, myScrollRect.viewport.rect.yMax - 10f, 0).y;
        var viewportMinPoint = myScrollRect.viewport.TransformPoint(0, myScrollRect.viewport.rect.yMin + 10f, 0).y;
        var contentMaxPoint = myScrollRect.content.TransformPoint(0, myScrollRect.content.rect.yMax - 10f, 0).y;
        var contentMinPoint = myScrollRect.content.TransformPoint(0, myScrollRect.content.rect.yMin + 10f, 0).y;

        var offset = 0f;
        var normalizedPosition = myScrollRect.verticalNormalizedPosition;

        if (!RectTransformUtility.RectangleContainsScreenPoint(myScrollRect.content,
            RectTransformUtility.WorldToScreenPoint(null, target.position)))
        {
            return;
        }

        if (buttonMinPoint < viewportMinPoint)
        {
            // Example: content from 1000 down to 0 and viewport bottom at 600, button bottom at
            // 500: 1 - 0.5 minus 1 - 0.4 gives an offset of -0.1.
            offset = (1f - Mathf.InverseLerp(contentMaxPoint, contentMinPoint, buttonMinPoint)) -
                     (1f - Mathf.InverseLerp(contentMaxPoint, contentMinPoint, viewportMinPoint));
        }

        if (buttonMaxPoint > viewportMaxPoint)
        {
            offset = (1f - Mathf.InverseLerp(contentMaxPoint, contentMinPoint, buttonMaxPoint)) -
                     (1f - Mathf.InverseLerp(contentMaxPoint, contentMinPoint, viewportMaxPoint));
        }

        // The scrollable fraction of the content: a viewport 250 high in content 1000 high gives
        // 0.75, which turns a content fraction into a normalized scroll change, so the -0.1 above
        // becomes about -0.133.
        var topPosScrollOffset = 1f - (viewportMaxPoint - viewportMinPoint) / (contentMaxPoint - contentMinPoint);

        normalizedPosition += offset / topPosScrollOffset;
        // Moves only 40% of the way to the target each call, so in the example the position drops
        // by about 0.053 and repeated calls ease in.
        myScrollRect.verticalNormalizedPosition += (normalizedPosition - myScrollRect.verticalNormalizedPosition) * .4f;
    }

    /// <summary>
    /// Counts new songs, adapter items with IsNewSong in OSA mode or rows with an active
    /// notification otherwise, and returns true exactly when the count is above zero.
    /// </summary>
    public bool CheckNotification(out int notifCounter)
    {
        var flag = false;
        notifCounter = 0;
        if (useOsa)
        {
            foreach (var songData in osaAdapter.Data)
            {
                if (songData.IsNewSong)
                {
                    notifCounter++;
                    flag = true;
                }
            }
        }
        else
        {
            for (var i = 0; i < playlistSongUIList.Count; i++)
            {
                if (playlistSongUIList[i].GetActiveNotification())
                {
                    notifCounter++;
                    flag = true;
                }
            }
        }
        return flag;
    }

    /// <summary>
    /// Updates the title, applies the all-songs or favorite view and places the cursor. In the OSA
    /// song view the title comes from the argument, and the cursor goes to the last playing item if
    /// there is one, otherwise to the previously selected song. In favorites it goes to the playing
    /// item if that item is in the current list, else to the first sorted favorite; with no
    /// favorites the cursor is left alone.
    /// </summary>
    private void SetCurrentPlaylistUI(_TorroVia.CoffeeTalk2.MusicAppPlaylistData_OSA now_osa)
    {
        if (useOsa)
        {
            if (isSongsPlaylist)
            {
                playlistNameText.text = now_osa.PlaylistName;
                SetAllSongUI();
                if (osaAdapter.LastItemPlaying != null)
                {
                    SetCursorNavigation(osaAdapter.LastItemPlaying.SongIndex);    
                }
                else
                {
                    SetCursorNavigation(idxSongSelected);    
                }
            }
            else
            {
                playlistNameText.text = favoritePlaylist_OSA.PlaylistName;
                SetFavoriteSongUI();
                if (osaAdapter.IsPlayingItemInCurrentList())
                {
                    SetCursorNavigation(osaAdapter.LastItemPlaying.SongIndex);
                }
                else if (favoritePlaylist_OSA.SongCount > 0)
                {
                    SetCursorNavigation(favoritePlaylist_OSA.GetFirstSortedIndex());
                }
            }
        }
        else
        {
            if (isSongsPlaylist)
            {
                playlistNameText.text = allSongPlaylist.PlaylistName;
                SetAllSongUI();
                SetCursorNavigation(idxSongSelected);
            }
            else
            {
                playlistNameText.text = favoritePlaylist.PlaylistName;
                SetFavoriteSongUI();
                // A row stays active in the favorite view only if it is a favorite, so the cursor
                // keeps its song when that song is a favorite and otherwise moves to the first
                // sorted favorite.
                if (playlistSongUIList[idxSongSelected].gameObject.activeSelf)
                {
                    SetCursorNavigation(idxSongSelected);
                }
                else
                {
                    if (favoritePlaylist.SongCount > 0)
                    {
                        SetCursorNavigation(favoritePlaylist.GetFirstSortedIndex());
                    }
                }
            }
        }
    }

    public void ResetUI()
    {
        ResetMusicInformation();
        ResetPlayImage();
    }

    /// <summary>
    /// Non-OSA only; in OSA mode the playing marker is cleared by ResetLastPlaying inside
    /// MarkSongUIAsPlaying.
    /// </summary>
    public void ResetPlayImage()
    {
        if (useOsa) return;
        
        foreach (var songUI in playlistSongUIList)
        {
            songUI.SetUnplayUISong();
        }
    }

    /// <summary>
    /// OSA mode clears the earlier playing item before marking; non-OSA mode marks only the row at
    /// songIndex, and clearing other rows is left to ResetPlayImage.
    /// </summary>
    public void MarkSongUIAsPlaying(int songIndex)
    {
        if (useOsa)
        {
            osaAdapter.ResetLastPlaying();
            osaAdapter.SetAsPlayingBySongIndex(songIndex);
        }
        else
        {
            playlistSongUIList[songIndex].SetPlayUISong();
        }
    }

    #endregion

    #endregion

    #region Private Function

    #region PlaylistController

    /// <summary>
    /// Shows the all-songs icon, then either removes the adapter's favorite filter or shows
    /// all-songs rows and rebuilds their wrap-around navigation, and clears the changed flag.
    /// </summary>
    private void SetAllSongUI()
    {
        changePlaylistButton.image.sprite = allSongPlaylistIcon;
        if (useOsa)
        {
            osaAdapter.SetFavoriteFilter(false);
        }
        else
        {
            allSongPlaylist.ShowAllPlaylistUI();
            SetNavigation(allSongPlaylist);
        }
        allPlaylistChangedFlag = false;
    }
    
    /// <summary>
    /// Toggles a row's favorite state and keeps the favorite playlist in step; used by clicks in
    /// add-favorite mode and by InitPlaylistSongButton for profile favorites.
    /// </summary>
    private void AddToFavoritePlaylistSong(TG_PlaylistSongUI playlistSongUI)
    {
        if (playlistSongUI.FavoriteSong)
        {
            playlistSongUI.UnSetFavoriteSong();
            favoritePlaylist.RemoveSongFromPlaylist(playlistSongUI);
        }
        else
        {
            playlistSongUI.SetFavoriteSong();
            favoritePlaylist.AddSongToPlaylist(playlistSongUI, false);
        }
    }
    
    /// <summary>
    /// The OSA counterpart, updating the model flag, its view and the favorite playlist together.
    /// </summary>
    private void AddToFavoritePlaylistSong(_TorroVia.CoffeeTalk2.PlaylistItemViewsHolder itemViews, _TorroVia.CoffeeTalk2.PlaylistItemModel itemModel)
    {
        if (itemModel.IsFavorite)
        {
            itemModel.IsFavorite = false;
            itemViews.SetFavorite(false);
            favoritePlaylist_OSA.RemoveSongFromPlaylist(itemModel);
        }
        else
        {
            itemModel.IsFavorite = true;
            itemViews.SetFavorite(true);
            favoritePlaylist_OSA.AddSongToPlaylist(itemModel, false);
        }
    }

    /// <summary>
    /// In non-OSA mode only rows that existed at Init are shown or hidden by their FavoriteSong
    /// flag, then navigation is rebuilt over the favorite playlist.
    /// </summary>
    private void SetFavoriteSongUI()
    {
        changePlaylistButton.image.sprite = favoritePlaylistIcon;
        if (useOsa)
        {
            osaAdapter.SetFavoriteFilter(true);
        }
        else
        {
            for(var i = 0; i < playlistSongUICount; i++)
            {
                var playlistSongUI = playlistSongUIList[i];
                playlistSongUI.gameObject.SetActive(playlistSongUI.FavoriteSong);
            }
            SetNavigation(favoritePlaylist);
        }
    }

    /// <summary>
    /// Links each button in SortedSongList order with explicit up and down targets that wrap: for
    /// rows A, B, C, A goes up to C and down to B, and C goes down to A. A single row links to
    /// itself, and an empty list sets nothing.
    /// </summary>
    private void SetNavigation(TG_MusicAppPlaylistData playlistData)
    {
        var sorterList = playlistData.SortedSongList;
        var count = sorterList.Count;

        for(var i = 0; i < count; i++)
        {
            var index = i - 1;
            var index2 = i + 1;

            var nav = new Navigation();
            nav.mode = Navigation.Mode.Explicit;

            if (index >= 0)
            {
                nav.selectOnUp = sorterList[index].PlaylistSongButton;
            }
            else
            {
                nav.selectOnUp = sorterList[count - 1].PlaylistSongButton;
            }

            if (index2 < count)
            {
                nav.selectOnDown = sorterList[index2].PlaylistSongButton;
            }
            else
            {
                nav.selectOnDown = sorterList[0].PlaylistSongButton;
            }

            TG_PlaylistSongUI songUI = sorterList[i];
            songUI.PlaylistSongButton.navigation = nav;
        }
    }

    #endregion

    /// <summary>
    /// Clears the song and artist texts; the cover image is left unchanged.
    /// </summary>
    private void ResetMusicInformation()
    {
        songNameText.text = "";
        artistNameText.text = "";
    }

    /// <summary>
    /// Moves the cursor one step up or down. OSA mode starts from the adapter's LastItemIndex when
    /// it lies inside Data, else from the current song's position, steps with wrap-around, scrolls
    /// there and stores that item's song index. With 5 items, up from 0 gives 4 and down from 4
    /// gives 0.
    /// </summary>
    public void ButtonInput(bool isUp, int currentSongIndex)
    {
        if (useOsa)
        {
            var osaIndex = osaAdapter.LastItemIndex;
            if (osaAdapter.LastItemIndex < 0 || osaAdapter.LastItemIndex >= osaAdapter.Data.Count)
            {
                osaIndex = osaAdapter.GetItemIndex(currentSongIndex);
            }

            if (osaIndex == -1) //e.g. playing song but user hasn't re-open playlist and its attached to cursor, because the playlist current could be trimmed off because of filter
            {
                if (osaAdapter.Data.Count > 0)
                {
                    osaIndex = 0; //defaultback to 0th index
                }
                else
                {
                    return;
                }
            }
            
            
            if (isUp)
            {
                osaIndex--;
                if (osaIndex < 0)
                {
                    osaIndex = osaAdapter.Data.Count - 1;
                }

                osaAdapter.ScrollTo(osaIndex, 0.5f, 0.5f);
            }    
            else
            {
                osaIndex++;
                if (osaIndex == osaAdapter.Data.Count)
                {
                    osaIndex= 0;
                }
                osaAdapter.ScrollTo(osaIndex, 0.5f, 0.5f);
            }

            idxSongSelected = osaAdapter.Data[osaIndex].SongIndex;
            return;
        }

        // Non-OSA mode starts from the EventSystem selection, falling back to the current song's
        // row and selecting it; a selection that is not a song row ends the method.
        selectedButton = EventSystem.current.currentSelectedGameObject;
        if (selectedButton == null)
        {
            selectedButton = playlistSongUIList[currentSongIndex].PlaylistSongButton.gameObject;
            EventSystem.current.SetSelectedGameObject(selectedButton);
        }

        selectedUI = selectedButton.GetComponent<TG_PlaylistSongUI>();

        if (selectedUI == null) return;

        idxSongSelected = playlistSongUIList.IndexOf(selectedUI);

        Navigation selectedNavigation = selectedUI.PlaylistSongButton.navigation;
        // selectedButton becomes the navigation neighbour in the chosen direction, not the current
        // row, so ScrollerAdjuster, which reads selectedButton, targets that neighbour.
        selectedButton = isUp ? selectedNavigation.selectOnUp.gameObject : selectedNavigation.selectOnDown.gameObject;
    }

    /// <summary>
    /// Hides only the rows counted at Init.
    /// </summary>
    private void HideAllPlaylistUI()
    {
        for (var i = 0; i < playlistSongUICount; i++)
        {
            playlistSongUIList[i].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Rebuilds all songs right away when it is showing and flagged as changed; while favorites
    /// show it sets the flag, so the next call made while all songs is showing rebuilds.
    /// </summary>
    private void CheckAndRefreshAllSongUI()
    {
        if(isSongsPlaylist)
        {
            if(allPlaylistChangedFlag)
            {
                SetAllSongUI();
            }
        }
        else
        {
            allPlaylistChangedFlag = true;
        }
    }
    
    /// <summary>
    /// Linear search by SongName that returns the first matching row or null, which UnlockNewSong
    /// skips.
    /// </summary>
    private TG_PlaylistSongUI GetPlaylistSongUIFromSO(TG_ScriptableMusicSongApp scriptableMusicSongApp)
    {
        foreach(var songUI in playlistSongUIList)
        {
            if(songUI.MusicSongAppsScriptableObject.SongName == scriptableMusicSongApp.SongName)
            {
                return songUI;
            }
        }

        return null;
    }

    private TG_PlaylistSongUI GetPlaylistSongUIFromIndex(int index)
    {
        if (playlistSongUICount <= 0)
        {
            return playlistSongUIList[index];
        }
        return null;
    }

    #endregion
}
