/*
 * Holds the Inspector-editable styling for playlist rows: background and text colors for playing
 * and idle rows, the speaker and play icons, and the liked and disliked favorite icons. The views
 * holder reads these through the read-only properties each time it restyles a row.
 */
using System;
using Com.TheFallenGames.OSA.CustomParams;
using UnityEngine;

namespace _TorroVia.CoffeeTalk2
{
    [Serializable]
    public class MusicPlaylistAdapterParams : BaseParamsWithPrefab
    {
        public Color PlayBgColor => _playBgColor;
        public Color StopBgColor => _stopBgColor;
        public Color PlayTextColor => _playTextColor;
        public Color StopTextColor => _stopTextColor;
        public Sprite SpeakerPlayIcon => _speakerPlayIcon;
        public Sprite PlayIcon => _playIcon;
        public Sprite LikedIcon => _likedIcon;
        public Sprite DislikedIcon => _dislikedIcon;

        /// <summary>
        /// These defaults apply until they are overridden in the Inspector; Color32 converts
        /// implicitly to Color.
        /// </summary>
        [SerializeField]
        private Color _playBgColor = new Color32(44,44,44,255);
        [SerializeField]
        private Color _stopBgColor = new Color32(26, 26, 26, 255);
        [SerializeField]
        private Color _playTextColor = new Color32(109, 200, 64, 255);
        [SerializeField]
        private Color _stopTextColor = new Color(1, 1, 1, 1);
        [SerializeField]
        private Sprite _speakerPlayIcon;
        [SerializeField]
        private Sprite _playIcon;
        [SerializeField]
        private Sprite _likedIcon;
        [SerializeField]
        private Sprite _dislikedIcon;
    }
}
