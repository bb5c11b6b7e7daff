/*
 * Keeps one named music playlist as a name-keyed SortedDictionary for lookup and duplicate checks,
 * a sorted list for in-order playback and a shuffled copy for random playback, each with its own
 * cursor. InitPlaylist or RefreshList sets songCount and builds the shuffle, then NextX/PreviousX
 * move a cursor with wrap-around and return the song's SongIndex. Add and remove rebuild the
 * sorted list from the dictionary and keep songCount in step. songCount must match the list
 * lengths, because the shuffle and cursor code index up to songCount - 1.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace _TorroVia.CoffeeTalk2
{
    [Serializable]
    public class MusicAppPlaylistData_OSA
    {
        private string playlistName = null;
        /// <summary>
        /// Keyed by SongName, so two songs with the same name can never both be in the playlist.
        /// </summary>
        private SortedDictionary<string, PlaylistItemModel> sortedSongDictionary = new SortedDictionary<string, PlaylistItemModel>();
        private List<PlaylistItemModel> sortedSongList = new List<PlaylistItemModel>();
        /// <summary>
        /// Cached count used as the bound for shuffling and for wrapping cursors, instead of
        /// reading list lengths.
        /// </summary>
        private int songCount = 0;

        /// <summary>
        /// -1 means no song is selected yet; GetCurrentItemModel returns null for it.
        /// </summary>
        private int currentSortedIndex = -1;
        private List<PlaylistItemModel> shuffleSongList = new List<PlaylistItemModel>();
        private int currentShuffleIndex = -1;

        public string PlaylistName { get => playlistName; set => playlistName = value; }
        public SortedDictionary<string, PlaylistItemModel> SortedSongUIDictionary { get => sortedSongDictionary; set => sortedSongDictionary = value; }
        public List<PlaylistItemModel> SortedSongList => sortedSongList;
        public int CurrentSortedIndex
        {
            get
            {
                // Clamps lazily, so after the list shrinks from 3 songs to 2 a stored cursor of 2
                // reads back as 1.
                if (currentSortedIndex >= songCount) currentSortedIndex = songCount - 1;
                return currentSortedIndex;
            }
        }
        public List<PlaylistItemModel> ShuffleSongList => shuffleSongList;
        public int CurrentShuffleIndex
        {
            get
            {
                if (currentShuffleIndex >= songCount) currentShuffleIndex = songCount - 1;
                return currentShuffleIndex;
            }
        }
        public int SongCount { get => songCount; set => songCount = value; }

        public MusicAppPlaylistData_OSA(string playlistName)
        {
            this.playlistName = playlistName;
        }

        // 完整資訊載入
        public void InitPlaylist(List<PlaylistItemModel> playlistSongList)
        {
            // Keeps the input order and drops later songs whose name is already present;
            // sortedSongList follows name order only after Add or Remove rebuilds it.
            for (int i = 0; i < playlistSongList.Count; i++)
            {
                PlaylistItemModel song = playlistSongList[i];
                string songName = song.SongName;

                if (!sortedSongDictionary.ContainsKey(songName))
                {
                    sortedSongDictionary.Add(songName, song);
                    sortedSongList.Add(song);
                }
            }

            songCount = sortedSongList.Count;
            ShufflePlaylist();
        }

        // 只有載入名字和歌曲數量
        public void InitPlaylist(string playlistName = "")
        {
            if (!string.IsNullOrWhiteSpace(playlistName))
            {
                SetPlaylistName(playlistName);
            }

            // Only the count is refreshed here, so sortedSongList must already hold that many
            // songs or the shuffle will index past its end.
            songCount = sortedSongDictionary.Count;
            ShufflePlaylist();
        }

        public void SetPlaylistName(string playlistName)
        {
            this.playlistName = playlistName;
        }

        /// <summary>
        /// 打亂歌單
        /// </summary>
        public void ShufflePlaylist(PlaylistItemModel currentPlaySong = null)
        {
            shuffleSongList.Clear();
            shuffleSongList.AddRange(sortedSongList);

            // 若目前有在播放歌曲則把該歌曲放在第一位
            var i = 0;
            // Pinning the playing song at slot 0 lets RefreshList set the shuffle cursor to 0 and
            // still point at that song; the loop below then starts at 1 so slot 0 is never
            // swapped.
            if (currentPlaySong != null)
            {
                i = 1;
                int songIndex = shuffleSongList.IndexOf(currentPlaySong);
                if (songIndex >= 0)
                {
                    shuffleSongList.RemoveAt(songIndex);
                }
                shuffleSongList.Insert(0, currentPlaySong);
            }

            // Each slot from i onward is swapped with a random slot in [i, songCount); Range's int
            // maximum is exclusive, so with songCount 4 and a pinned song the indices drawn are 1
            // to 3.
            for (var j = i; j < songCount; j++)
            {
                int randomIndex = UnityEngine.Random.Range(i, songCount);
                var temp = shuffleSongList[j];
                shuffleSongList[j] = shuffleSongList[randomIndex];
                shuffleSongList[randomIndex] = temp;
            }
        }

        /// <summary>
        /// 加入新歌至歌單
        /// </summary>
        public void AddSongToPlaylist(PlaylistItemModel song, bool shuffledPlaylist = false)
        {
            string songName = song.SongName;
            if (sortedSongDictionary.ContainsKey(songName))
            {
                return;
            }

            sortedSongDictionary.Add(songName, song);
            // Rebuilt from the dictionary, so the list comes back in key order, not insertion
            // order; currentSortedIndex is not moved and may now point at a different song.
            sortedSongList = sortedSongDictionary.Values.ToList();
            songCount++;

            if (shuffledPlaylist)
            {
                ShufflePlaylist(song);
            }
            else
            {
                // Without a reshuffle the new song goes to the end of the shuffle, so the current
                // shuffle order and cursor stay valid.
                shuffleSongList.Add(song);
            }
        }

        /// <summary>
        /// 從歌單移除歌曲
        /// </summary>
        public void RemoveSongFromPlaylist(PlaylistItemModel song)
        {
            string songName = song.SongName;
            if (!sortedSongDictionary.ContainsKey(songName))
            {
                return;
            }

            sortedSongDictionary.Remove(songName);
            sortedSongList = sortedSongDictionary.Values.ToList();
            songCount--;

            // 調整 Index
            if (currentShuffleIndex >= songCount)
            {
                currentShuffleIndex = songCount - 1;
            }

            if (currentSortedIndex >= songCount)
            {
                currentSortedIndex = songCount - 1;
            }

            // The shuffle is rebuilt with no pinned song, so the kept shuffle cursor now points
            // into a new order.
            ShufflePlaylist();
        }

        /// <summary>
        /// 取得下一首隨機歌曲
        /// </summary>
        public int NextShuffleSong()
        {
            // Wraps to 0 from the last song, and also from -1 when nothing was selected; with 3
            // songs a cursor of 2 becomes 0. The playlist needs at least one song.
            if (currentShuffleIndex >= 0 && currentShuffleIndex + 1 < songCount)
            {
                currentShuffleIndex++;
            }
            else
            {
                currentShuffleIndex = 0;
            }

            return shuffleSongList[currentShuffleIndex].SongIndex;
        }

        /// <summary>
        /// 取得下一首依序歌曲
        /// </summary>
        public int NextSortedSong(int nowSongIndex)
        {
            // If nowSongIndex is not found, the previous sorted cursor is used unchanged.
            SetSortedIndex(nowSongIndex);
            if (currentSortedIndex >= 0 && currentSortedIndex + 1 < songCount)
            {
                currentSortedIndex++;
            }
            else
            {
                currentSortedIndex = 0;
            }

            return sortedSongList[currentSortedIndex].SongIndex;
        }

        /// <summary>
        /// 取得上一首隨機歌曲
        /// </summary>
        public int PreviousShuffleSong()
        {
            // From slot 0, or from -1, this wraps to the last song; with 3 songs it gives index 2.
            if (currentShuffleIndex - 1 >= 0 && currentShuffleIndex < songCount)
            {
                currentShuffleIndex--;
            }
            else
            {
                currentShuffleIndex = songCount - 1;
            }

            return shuffleSongList[currentShuffleIndex].SongIndex;
        }

        /// <summary>
        /// 取得上一首依序歌曲
        /// </summary>
        public int PreviousSortedSong(int nowSongIndex)
        {
            SetSortedIndex(nowSongIndex);
            if (currentSortedIndex - 1 >= 0 && currentSortedIndex < songCount)
            {
                currentSortedIndex--;
            }
            else
            {
                currentSortedIndex = songCount - 1;
            }

            return sortedSongList[currentSortedIndex].SongIndex;
        }

        // 刷新所有清單
        public void RefreshList(PlaylistItemModel currentPlaySong = null)
        {
            // Reset to 0 because ShufflePlaylist puts currentPlaySong at slot 0 when one is given.
            currentShuffleIndex = 0;
            songCount = sortedSongList.Count;
            ShufflePlaylist(currentPlaySong);
        }

        #region SongIndex

        // 設定依序歌單的編號
        public bool SetSortedIndex(int nowSongIndex)
        {
            // Linear search by SongIndex, not by list position; returns false and leaves the
            // cursor alone on no match.
            for (int i = 0; i < sortedSongList.Count; i++)
            {
                if (sortedSongList[i].SongIndex == nowSongIndex)
                {
                    currentSortedIndex = i;
                    return true;
                }
            }

            return false;
        }

        // 取得第一個依序歌曲的編號
        public int GetFirstSortedIndex()
        {
            currentSortedIndex = 0;
            // Needs a non-empty list.
            return sortedSongList[0].SongIndex;
        }

        // 取得第一首隨機歌曲的編號
        public int GetFirstShuffleSongIndex()
        {
            currentShuffleIndex = 0;
            return shuffleSongList[0].SongIndex;
        }

        public PlaylistItemModel GetCurrentItemModel(bool isShuffle)
        {
            var findIndex = -1;
            if (isShuffle)
            {
                // Read through the clamping property so a cursor left past the end after removals
                // still lands inside the list.
                findIndex = CurrentShuffleIndex;
                if (findIndex < 0)
                {
                    return null;
                }

                return shuffleSongList[findIndex];
            }
            else
            {
                findIndex = CurrentSortedIndex;
                if (findIndex < 0)
                {
                    return null;
                }

                return sortedSongList[findIndex];
            }
        }
        #endregion
    }
}
