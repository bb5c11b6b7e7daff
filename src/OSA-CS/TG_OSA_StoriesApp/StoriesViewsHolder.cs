/*
 * Caches references to a story item's child components once, in CollectViews, and then copies a
 * StoriesModel onto them in UpdateView. The profile photo, name, text, optional story image, like
 * state and notification badge all come from the model, while the liked and unliked sprites come
 * from StoriesAdapterParams. Select and deselect events from the root's TG_Button show or hide a
 * controller icon. The ContentSizeFitter stays disabled except between MarkForRebuild and
 * UnmarkForRebuild, and UpdateView sets HasPendingSizeChange on the model so the next layout pass
 * resizes the item. CollectViews must run before any update method, because those methods use the
 * cached fields without null checks.
 */
using Com.TheFallenGames.OSA.Core;
using frame8.Logic.Misc.Other.Extensions;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace _TorroVia.CoffeeTalk2
{
    /// <summary>
    /// This class keeps references to an item's sub-views.<para/>
    /// Getting those references by <see cref="GameObject.GetComponent{T}"/> or <see cref="Transform.Find(string)"/> (or similar) is slow so it's done only once in the 
    /// <see cref="CollectViews"/> override and then cached here.<para/>
    /// This class also has some update methods which are called by the adapter when the corresponding "data model" item is changed.
    /// </summary>
    public class StoriesViewsHolder : BaseItemViewsHolder
    {
        private Button _mainButton;
        private Image _photoProfile;
        private Text _profileNameText;
        private TextMeshProUGUI _storiesText;
        private Transform _storiesImageContainer;
        private Image _storiesImage;
        private Button _likeButton;
        private Text _likeDescription;
        private Image _notificationImage;

        /// <summary>
        /// The TG_Button on the root; its SelectEvent and DeselectEvent are the only things that
        /// toggle the controller icon.
        /// </summary>
        private TG_Button _buttonScriptComp;

        /// <summary>
        /// An icon under the like button that is enabled only while the root's TG_Button is
        /// selected.
        /// </summary>
        private Image _controllerIconImage;
        public Image ControllerIconImage
        {
            get => _controllerIconImage;
            set => _controllerIconImage = value;
        }

        public TG_Button ButtonScriptComp { get => _buttonScriptComp; set => _buttonScriptComp = value; }

        private ContentSizeFitter _contentSizeFitter;

        #region Properties

        public Button MainButton { get => _mainButton; }
        public Image PhotoProfile { get => _photoProfile; }

        public Text ProfileNameText { get => _profileNameText; }

        public TextMeshProUGUI StoriesText { get => _storiesText; }

        public Transform StoriesImageContainer { get => _storiesImageContainer; }

        public Image StoriesImage { get => _storiesImage; }

        public Button LikeButton { get => _likeButton; }

        public Text LikeDescription { get => _likeDescription; }

        public Image NotificationImage { get => _notificationImage; }

        public ContentSizeFitter ContentSizeFitter { get => _contentSizeFitter; }


        #endregion

        #region ViewsHolder implementation

        public override void CollectViews()
        {
            base.CollectViews();

            // The main button and the TG_Button are read from the root itself, while every other
            // view is found by a path relative to the root.
            _mainButton = root.GetComponent<Button>();

            _buttonScriptComp = root.GetComponent<TG_Button>();

            root.GetComponentAtPath("PhotoProfilePanel/Photo", out _photoProfile);
            root.GetComponentAtPath("Panel/ProfileName", out _profileNameText);
            root.GetComponentAtPath("Panel/StatusText", out _storiesText);
            root.GetComponentAtPath("Panel/StoriesImageContainer", out _storiesImageContainer);
            root.GetComponentAtPath("Panel/StoriesImageContainer/StoriesImage", out _storiesImage);
            root.GetComponentAtPath("Panel/SubPanel/LikeButton", out _likeButton);
            root.GetComponentAtPath("Panel/SubPanel/LikeDescriptionText", out _likeDescription);
            root.GetComponentAtPath("NotificationImage", out _notificationImage);
            root.GetComponentAtPath("Panel/SubPanel/LikeButton/ControllerIconImage", out _controllerIconImage);



            // The fitter starts disabled, so the item is measured only while MarkForRebuild has it
            // enabled.
            _contentSizeFitter = root.GetComponent<ContentSizeFitter>();
            _contentSizeFitter.enabled = false;

            // The icon starts hidden, in the deselected state, before any selection event can
            // arrive.
            OnDeselect();
            // Each handler is removed before it is added, so running CollectViews again on the
            // same holder still leaves one subscription per event.
            _buttonScriptComp.SelectEvent -= OnSelect;
            _buttonScriptComp.SelectEvent += OnSelect;
            _buttonScriptComp.DeselectEvent -= OnDeselect;
            _buttonScriptComp.DeselectEvent += OnDeselect;
        }

        void OnSelect()
        {
            _controllerIconImage.enabled = true;
        }

        void OnDeselect()
        {
            _controllerIconImage.enabled = false;
        }



        #region State modification
        /// <seealso cref="ContentSizeFitterEnabler"/>
        public override void MarkForRebuild()
        {
            base.MarkForRebuild();
            // Enabling the fitter lets the next layout pass size the item to its current content.
            if (_contentSizeFitter)
                _contentSizeFitter.enabled = true;
        }


        public override void UnmarkForRebuild()
        {
            // The fitter is switched off again before the base handling, so later layout passes
            // don't recompute the size.
            if (_contentSizeFitter)
                _contentSizeFitter.enabled = false;

            base.UnmarkForRebuild();
        }
        #endregion

        #endregion

        #region Views update

        public void UpdateView(StoriesModel model, StoriesAdapterParams storiesAdapterParams)
        {
            _photoProfile.sprite = model.PhotoSprite;
            _profileNameText.text = model.ProfileName;
            _storiesText.text = model.Stories;
            // The sprite converts to bool through Unity's object check, so the image container is
            // shown only when the model has a story sprite.
            _storiesImageContainer.gameObject.SetActive(model.StoriesSprite);
            _storiesImage.sprite = model.StoriesSprite;

            // UpdateLikeStatus and UpdateNotification are public, so they can refresh only those
            // parts without rebinding the whole item.
            UpdateLikeStatus(model, storiesAdapterParams);

            _likeDescription.text = model.LikeDesc;

            UpdateNotification(model);

            // We changed the model data.
            // Let the ContentSizeFitter set *this* item's size correctly in the next layout pass
            model.HasPendingSizeChange = true;
        }

        public void UpdateLikeStatus(StoriesModel model, StoriesAdapterParams storiesAdapterParams)
        {
            // Any value other than false picks the liked pair. Both the sprite and the SpriteState
            // are swapped so that the pressed and highlighted sprites match the current state.
            if (model.LikeStatus != false)
            {
                _likeButton.image.sprite = storiesAdapterParams.LikedSprite;
                _likeButton.spriteState = storiesAdapterParams.LikeButtonState;
            }
            else
            {
                _likeButton.image.sprite = storiesAdapterParams.UnlikedSprite;
                _likeButton.spriteState = storiesAdapterParams.UnLikeButtonState;
            }
        }
        public void UpdateNotification(StoriesModel model)
        {
            // The badge's GameObject follows the model flag directly.
            _notificationImage.gameObject.SetActive(model.IsNotificationActive);
        }



        #endregion
    }
}
