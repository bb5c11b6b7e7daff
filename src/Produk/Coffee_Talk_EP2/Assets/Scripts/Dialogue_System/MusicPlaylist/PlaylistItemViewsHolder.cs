/*
 * Wraps one pooled playlist row: CollectViews finds the button, background and child images and
 * texts once, and UpdateView restyles them from a song model each time the row is bound.
 * UpdateView also stores the adapter's style params, which every color and icon setter reads, so
 * it must run before any of those setters are called. Playing state changes the background, the
 * text colors and the play icon. Favorite state is shown by scaling two images with short DOTween
 * animations, and a running tween is completed before another one starts.
 */
using Com.TheFallenGames.OSA.Core;
using frame8.Logic.Misc.Other.Extensions;
using UnityEngine;
using UnityEngine.UI;
using DG;
using DG.Tweening;

namespace _TorroVia.CoffeeTalk2
{
    public class PlaylistItemViewsHolder : BaseItemViewsHolder
    {
        public TG_Button MainButton => _mainButton;

        /// <summary>
        /// Child lookups use fixed paths under the row prefab, so renaming or moving those objects
        /// breaks them.
        /// </summary>
        public override void CollectViews()
        {
            base.CollectViews();

            _mainButton = root.GetComponent<TG_Button>();
            _backgroundImage = root.GetComponent<Image>();
            root.GetComponentAtPath("ContentGroup/TextGroup/SongTitle", out _songNameText);
            root.GetComponentAtPath("ContentGroup/TextGroup/SongArtist", out _artistNameText);
            root.GetComponentAtPath("ContentGroup/PlayImage", out _playImage);
            root.GetComponentAtPath("ContentGroup/FavoriteImage", out _favoriteImage);
            // The favorite image starts hidden at zero scale; ShowFavoriteImage grows it when
            // favorite mode is on.
            _favoriteImage.transform.localScale = VECTOR3_ZERO;
            root.GetComponentAtPath("ContentGroup/FavoriteFlagImage", out _favoriteFlagImage);
            root.GetComponentAtPath("NotificationImage", out _notification);
        }

        public void UpdateView(PlaylistItemModel model, MusicPlaylistAdapterParams adapterParams)
        {
            _adapterParams = adapterParams;
            _artistNameText.text = model.ArtistName;
            _songNameText.text = model.SongName;
            SetTextColor(model.IsPlaying);
            SetBackgroundColor(model.IsPlaying);
            ShowPlayImage(model.IsPlaying);
            SetPlayIcon(model.IsPlaying);
            // The flag is not animated on binding, so a reused row snaps to its new song's state
            // instead of animating from the previous song's.
            SetFavoriteMode(model.InFavoriteMode, model.IsFavorite, false);
            ShowNotifIcon(model.IsNewSong);
        }

        /// <summary>
        /// Restyles every element that depends on playing state together, unlike the hover
        /// handlers, which change only some of them.
        /// </summary>
        public void SetAsPlaying(bool value)
        {
            ShowPlayImage(value);
            SetPlayIcon(value);
            SetBackgroundColor(value);
            SetTextColor(value);
        }

        public void SetBackgroundColor(bool isPlaying)
        {
            _backgroundImage.color = isPlaying ? _adapterParams.PlayBgColor : _adapterParams.StopBgColor;
        }

        public void SetTextColor(bool isPlaying)
        {
            _artistNameText.color = isPlaying ? _adapterParams.PlayTextColor : _adapterParams.StopTextColor;
            _songNameText.color = isPlaying ? _adapterParams.PlayTextColor : _adapterParams.StopTextColor;
        }

        public void ShowPlayImage(bool show)
        {
            _playImage.gameObject.SetActive(show);
        }

        public void SetPlayIcon(bool isPlaying)
        {
            // Uses the speaker icon while playing and the play icon otherwise; preserveAspect
            // keeps the sprite's proportions inside the image rect.
            _playImage.sprite = isPlaying ? _adapterParams.SpeakerPlayIcon : _adapterParams.PlayIcon;
            _playImage.preserveAspect = true;
        }
        
        /// <summary>
        /// The flag shows only for a favorited song outside favorite mode: with inFavoriteMode
        /// false and isFavorite true, the favorite image is hidden and the flag is shown, and
        /// entering favorite mode swaps them.
        /// </summary>
        public void SetFavoriteMode(bool inFavoriteMode, bool isFavorite, bool withAnimation = true)
        {
            ShowFavoriteImage(inFavoriteMode);
            SetFavorite(isFavorite);
            SetFavoriteFlag(!inFavoriteMode & isFavorite, withAnimation);
        }

        public void ShowFavoriteImage(bool show)
        {
            var scale = show ? VECTOR3_ONE : VECTOR3_ZERO;
            
            // If the image is already at the target scale, no tween is started.
            if(_favoriteImage.transform.localScale == scale)
                return;
            
            // A running scale tween is jumped to its end, so the new tween starts from a settled
            // scale instead of competing with it.
            if(_favoriteTween != null && _favoriteTween.IsActive() && _favoriteTween.IsPlaying())
                _favoriteTween.Complete();

            // Scales over 0.3 seconds; auto-kill lets DOTween dispose of the tween once it
            // finishes.
            _favoriteTween = _favoriteImage.transform.DOScale(scale, .3f)
                .SetAutoKill();
        }

        public void SetFavorite(bool isFavorite)
        {
            _favoriteImage.sprite = isFavorite ? _adapterParams.LikedIcon : _adapterParams.DislikedIcon;
        }

        /// <summary>
        /// The parameter says whether the flag should be visible, not whether the song is a
        /// favorite.
        /// </summary>
        public void SetFavoriteFlag(bool isFavorite, bool withAnimation = true)
        {
            var scale = isFavorite ? VECTOR3_ONE : VECTOR3_ZERO;

            _favoriteFlagImage.sprite = isFavorite ? _adapterParams.LikedIcon : _adapterParams.DislikedIcon;
            
            if(_favoriteFlagTween != null && _favoriteFlagTween.IsActive() && _favoriteFlagTween.IsPlaying())
                _favoriteFlagTween.Complete();

            if (withAnimation)
            {
                // The animated path starts 0.05 seconds later and runs for 0.3 seconds.
                _favoriteFlagTween = _favoriteFlagImage.transform.DOScale(scale, .3f).SetDelay(0.05f)
                    .SetAutoKill();
            }
            else
            {
                // The instant path writes the scale only when it differs.
                if(_favoriteFlagImage.transform.localScale == scale)
                    return;
                    
                _favoriteFlagImage.transform.localScale = scale;
            }
        }

        public void ShowNotifIcon(bool show)
        {
            _notification.gameObject.SetActive(show);
        }
        
        private MusicPlaylistAdapterParams _adapterParams;

        private TG_Button _mainButton;
        /// <summary>
        /// Cached per instance and compared against localScale to tell whether a favorite image is
        /// already shown or hidden.
        /// </summary>
        private readonly Vector3 VECTOR3_ZERO = Vector3.zero;
        private readonly Vector3 VECTOR3_ONE = Vector3.one;
        private Image _backgroundImage;
        private Text _artistNameText;
        private Text _songNameText;
        private Image _playImage;
        private Image _favoriteImage;
        private Image _favoriteFlagImage;
        private Image _notification;
        
        /// <summary>
        /// Kept so a running animation can be completed before the next one begins.
        /// </summary>
        private Tween _favoriteTween;
        private Tween _favoriteFlagTween;
    }
}
