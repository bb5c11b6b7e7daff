/*
 * Keeps one playlist's song order: a dictionary keyed and sorted by song name, a list copy for
 * stepping in order, a shuffled copy of that list, and a cursor into each. Songs are deduplicated
 * by name, and next/previous calls move a cursor with wrap-around and return the button's index
 * field, the song's position in the app's song array. songCount has to follow the list sizes; the
 * Init, Refresh, Add and Remove methods update it and reshuffle.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class TG_MusicAppPlaylistData
{
    private string playlistName;
    /// <summary>
    /// Keyed by SongName, so each name keeps one button.
    /// </summary>
    private SortedDictionary<string, TG_PlaylistSongUI> sortedSongUIDictionary = new SortedDictionary<string, TG_PlaylistSongUI>();
    private List<TG_PlaylistSongUI> sortedSongList = new List<TG_PlaylistSongUI>();
    /// <summary>
    /// -1 means no position yet, and the next step then goes to slot 0.
    /// </summary>
    private int currentSortedIndex = -1;

    private List<TG_PlaylistSongUI> shuffleSongList = new List<TG_PlaylistSongUI>();
    private int currentShuffleIndex = -1;

    private int songCount;

    public string PlaylistName { get => playlistName; set => playlistName = value; }
    public SortedDictionary<string, TG_PlaylistSongUI> SortedSongUIDictionary { get => sortedSongUIDictionary; set => sortedSongUIDictionary = value; }

    public List<TG_PlaylistSongUI> SortedSongList { get => sortedSongList; }
    /// <summary>
    /// Clamps to songCount - 1 and stores the result; with songCount 0 this gives -1, which
    /// GetCurrentSongButtonUI treats as no song.
    /// </summary>
    public int CurrentSortedIndex
    {
        get
        {
            if (currentSortedIndex >= songCount)
                currentSortedIndex = songCount - 1;
            return currentSortedIndex;
        }
    }

    public List<TG_PlaylistSongUI> ShuffleSongList { get => shuffleSongList; }
    public int CurrentShuffleIndex
    {
        get
        {
            if (currentShuffleIndex >= songCount)
                currentShuffleIndex = songCount - 1;
            return currentShuffleIndex;
        }
    }

    public int SongCount { get => songCount; set => songCount = value; }

    public TG_MusicAppPlaylistData(string playlistName)
    {
        this.playlistName = playlistName;
    }

    #region init data

    /// <summary>
    /// Duplicate names keep their first button. This overload keeps the input order in
    /// sortedSongList, while Add and Remove rebuild it in dictionary name order.
    /// </summary>
    public void InitPlaylist(List<TG_PlaylistSongUI> playlistSongUIList)
    {
        for (int i = 0; i < playlistSongUIList.Count; i++)
        {
            TG_PlaylistSongUI playlistSongUI = playlistSongUIList[i];
            string songName = playlistSongUI.MusicSongAppsScriptableObject.SongName;

            if (!sortedSongUIDictionary.ContainsKey(songName))
            {
                sortedSongUIDictionary.Add(songName, playlistSongUI);
                sortedSongList.Add(playlistSongUI);
            }
        }

        songCount = sortedSongList.Count;
        ShufflePlaylist();
    }

    public void InitPlaylist(string playlistName = "")
    {
        if (!string.IsNullOrWhiteSpace(playlistName))
            SetPlaylistName(playlistName);

        // The count comes from the dictionary, not from sortedSongList.
        songCount = sortedSongUIDictionary.Count;
        ShufflePlaylist();
    }

    public void SetPlaylistName(string playlistName)
    {
        this.playlistName = playlistName;
    }

    /// <summary>
    /// Copies the list order, pins currentPlaySong at slot 0 if one is given, then swaps each slot
    /// from startIndex with a random slot in [startIndex, songCount); the int Random.Range excludes
    /// its upper bound. With songCount 4 and a pinned song, slots 1 to 3 trade places and slot 0
    /// stays.
    /// </summary>
    public void ShufflePlaylist(TG_PlaylistSongUI currentPlaySong = null)
    {
        //reset
        shuffleSongList.Clear();
        shuffleSongList.AddRange(sortedSongList);

        int startIndex = 0;
        if (currentPlaySong != null)
        {
            startIndex = 1;

            int index = shuffleSongList.IndexOf(currentPlaySong);
            if (index >= 0)
            {
                shuffleSongList.RemoveAt(index);
            }
            shuffleSongList.Insert(0, currentPlaySong);
        }

        for (int i = startIndex; i < songCount; i++)
        {
            // Generar un índice aleatorio entre startIndex y songCount
            int randomIndex = Random.Range(startIndex, songCount);
            // Intercambiar el elemento actual con el elemento en el índice aleatorio
            (shuffleSongList[i], shuffleSongList[randomIndex]) = (shuffleSongList[randomIndex], shuffleSongList[i]);
        }
    }

    /// <summary>
    /// A new name rebuilds the list in name order and raises songCount. Without shuffledSong, the
    /// song is appended to the end of the shuffle order; with it, the whole order is reshuffled
    /// with this song first, even when the name was already present.
    /// </summary>
    public void AddSongToPlaylist(TG_PlaylistSongUI song, bool shuffledSong = false)
    {
        string songName = song.MusicSongAppsScriptableObject.SongName;

        if (!sortedSongUIDictionary.ContainsKey(songName))
        {
            sortedSongUIDictionary.Add(songName, song);
            sortedSongList = sortedSongUIDictionary.Values.ToList();
            songCount++;
            if (!shuffledSong)
                shuffleSongList.Add(song);
        }

        if (shuffledSong)
            ShufflePlaylist(song);
    }

    /// <summary>
    /// The cursors are clamped to the new count, so emptying the playlist leaves both at -1; the
    /// order is reshuffled either way.
    /// </summary>
    public void RemoveSongFromPlaylist(TG_PlaylistSongUI song)
    {
        string songName = song.MusicSongAppsScriptableObject.SongName;

        if (sortedSongUIDictionary.ContainsKey(songName))
        {
            sortedSongUIDictionary.Remove(songName);
            sortedSongList = sortedSongUIDictionary.Values.ToList();

            songCount--;
            if (currentShuffleIndex >= songCount) currentShuffleIndex = songCount - 1;
            if (currentSortedIndex >= songCount) currentSortedIndex = songCount - 1;
        }

        ShufflePlaylist();
    }

    #endregion

    #region get next/previous song

    /// <summary>
    /// Wraps from -1 or the last slot to 0; with songCount 3 the steps go -1→0, 0→1, 1→2, 2→0.
    /// </summary>
    public int NextShuffleSong()
    {
        if (currentShuffleIndex < 0 || currentShuffleIndex + 1 >= songCount)
        {
            currentShuffleIndex = 0;
        }
        else
        {
            currentShuffleIndex++;
        }

        return shuffleSongList[currentShuffleIndex].index;
    }

    public int NextSortedSong(int nowSongIndex)
    {
        // If nowSongIndex is not in the list, the cursor stays where it was before stepping.
        SetSortedIndex(nowSongIndex);

        if (currentSortedIndex < 0 || currentSortedIndex + 1 >= songCount)
        {
            currentSortedIndex = 0;
        }
        else
        {
            currentSortedIndex++;
        }

        return sortedSongList[currentSortedIndex].index;
    }

    /// <summary>
    /// Wraps from 0 or -1 to the last slot; with songCount 3 the steps go 0→2, 2→1, 1→0.
    /// </summary>
    public int PreviousShuffleSong()
    {
        if (currentShuffleIndex - 1 < 0 || currentShuffleIndex >= songCount)
        {
            currentShuffleIndex = songCount - 1;
        }
        else
        {
            currentShuffleIndex--;
        }

        return shuffleSongList[currentShuffleIndex].index;
    }

    public int PreviousSortedSong(int nowSongIndex)
    {
        SetSortedIndex(nowSongIndex);

        if (currentSortedIndex - 1 < 0 || currentSortedIndex >= songCount)
        {
            currentSortedIndex = songCount - 1;
        }
        else
        {
            currentSortedIndex--;
        }

        return sortedSongList[currentSortedIndex].index;
    }

    #endregion

    public void RefreshList(TG_PlaylistSongUI currentPlaySong = null)
    {
        // Resets the shuffle cursor to 0 and recounts from sortedSongList before reshuffling.
        currentShuffleIndex = 0;
        songCount = sortedSongList.Count;
        ShufflePlaylist(currentPlaySong);
    }

    /// <summary>
    /// Finds the button whose index field matches; on a miss it returns false and leaves the cursor
    /// alone.
    /// </summary>
    public bool SetSortedIndex(int nowSongIndex)
    {
        for (int i = 0; i < sortedSongList.Count; i++)
        {
            if (sortedSongList[i].index == nowSongIndex)
            {
                currentSortedIndex = i;
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Both first-song getters also move their cursor to slot 0.
    /// </summary>
    public int GetFirstSortedIndex()
    {
        currentSortedIndex = 0;
        return sortedSongList[0].index;
    }

    public int GetFirstShuffleSongIndex()
    {
        currentShuffleIndex = 0;
        return shuffleSongList[0].index;
    }

    /// <summary>
    /// Reads through the clamping properties, so a cursor past the end after removals falls back to
    /// the last slot.
    /// </summary>
    public TG_PlaylistSongUI GetCurrentSongButtonUI(bool isShuffle)
    {
        int currentIndex = -1;

        if (isShuffle)
        {
            currentIndex = CurrentShuffleIndex;
            if (currentIndex < 0)
                return null;
            return shuffleSongList[currentIndex];
        }

        currentIndex = CurrentSortedIndex;
        if (currentIndex < 0)
            return null;
        return sortedSongList[currentIndex];

    }

    /// <summary>
    /// Activates the game object of each button in the sorted list.
    /// </summary>
    public void ShowAllPlaylistUI()
    {
        for (int i = 0; i < sortedSongList.Count; i++)
        {
            sortedSongList[i].gameObject.SetActive(true);
        }
    }
}
