/*
 * Holds serializable per-song state for the playlist: identity and labels, plus the flags the
 * adapter filters on and the row views holder renders. Both the adapter's full list and its
 * filtered data hold the same instances, so a flag set through one list is seen through the other.
 */
using System;
using UnityEngine;

namespace _TorroVia.CoffeeTalk2
{
    [Serializable]
    public class PlaylistItemModel
    {
        /// <summary>
        /// The key the adapter uses to find a song's position in the filtered list and to mark the
        /// song as playing.
        /// </summary>
        public int SongIndex
        {
            get {return _songIndex;}
            set {_songIndex = value; } 
        }
        
        public string ArtistName
        {
            get {return _artistName;}
            set {_artistName = value; } 
        }
        
        public string SongName
        {
            get {return _songName; }
            set {_songName = value; } 
        }

        /// <summary>
        /// Read when a row is bound and by the hover and select handlers, which leave playing rows
        /// untouched.
        /// </summary>
        public bool IsPlaying
        {
            get {return _isPlaying;}
            set {_isPlaying = value; }
        }

        public bool IsFavorite
        {
            get {return _isFavorite;}
            set {_isFavorite = value; } 
        }

        public bool InFavoriteMode
        {
            get {return _inFavoriteMode;}
            set {_inFavoriteMode = value; } 
        }

        public bool IsNewSong
        {
            get {return _isNewSong;}
            set {_isNewSong = value; }
        }

        /// <summary>
        /// Filtering hides a song when either this flag or IsItemLocked is true.
        /// </summary>
        public bool IsLocked
        {
            get {return _isLocked;}
            set {_isLocked = value; }
        }

        /// <summary>
        /// The adapter's lock setter sets this on every song at once.
        /// </summary>
        public bool IsItemLocked
        {
            get {return _isItemLocked;}
            set {_isItemLocked = value; }
        }

        [SerializeField]
        private int _songIndex;
        [SerializeField]
        private string _artistName;
        [SerializeField]
        private string _songName;
        [SerializeField]
        private bool _isPlaying;
        [SerializeField]
        private bool _isFavorite;
        [SerializeField]
        private bool _inFavoriteMode;
        [SerializeField]
        private bool _isNewSong;
        [SerializeField]
        private bool _isLocked;
        [SerializeField]
        private bool _isItemLocked;

    }
}
