/*
 * Holds one social-media story entry for display: profile name and photo, story text and sprite,
 * like text and status, a notification flag, and hashtags with a callback. Changing the story text
 * or sprite raises HasPendingSizeChange, since either can change the displayed item's size. A new
 * model starts with the flag raised, so it is sized the first time it is shown.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace _TorroVia.CoffeeTalk2
{
    public class StoriesModel
    {
        public string StoriesKey
        {
            get { return _storiesKey; }
            set { _storiesKey = value; }
        }
        
        public Sprite PhotoSprite
        {
            get { return _photoSprite; }
            set { _photoSprite = value; }
        }
        
        public string ProfileName
        {
            get { return _profileName; }
            set { _profileName = value; }
        }

        /// <summary>
        /// Setting the text marks the size as pending, even when the new value equals the old one.
        /// </summary>
        public string Stories
        {
            get { return _stories; }
            set
            {
                _stories = value;
                _hasPendingSizeChange = true;
            }
        }
        
        public Sprite StoriesSprite
        {
            get { return _storiesSprite; }
            set
            {
                _storiesSprite = value;
                _hasPendingSizeChange = true;
            }
        }

        public string LikeDesc
        {
            get { return _likeDesc; }
            set { _likeDesc = value; }
        }
        
        public bool IsNotificationActive
        {
            get { return _isNotificationActive; }
            set { _isNotificationActive = value; }
        }
        
        public bool LikeStatus
        {
            get { return _likeStatus; }
            set { _likeStatus = value; }
        }
        
        /// <summary>
        /// Nothing in this class clears the flag; it can be cleared through this setter.
        /// </summary>
        public bool HasPendingSizeChange
        {
            get { return _hasPendingSizeChange; }
            set { _hasPendingSizeChange = value; }
        }

        /// <summary>
        /// Unlike the other members, these are public fields with no property wrapper and no change
        /// tracking.
        /// </summary>
        public TG_SocialMediaStoriesDataSO storiesDataSo;
        
        public List<string> hashtags;
        public Action<string> hashtagAction;

        private string _storiesKey;
        private Sprite _photoSprite;
        private string _profileName;
        private string _stories;
        private Sprite _storiesSprite;
        private string _likeDesc;
        private bool _isNotificationActive;
        private bool _likeStatus;
        private bool _hasPendingSizeChange;

        public StoriesModel()
        {
            _hasPendingSizeChange = true; // to be filled to item size
        }

        /// <summary>
        /// The finalizer nulls every reference field when the garbage collector finalizes the
        /// instance; the boolean flags are left as they are.
        /// </summary>
        ~StoriesModel()
        {
            _storiesKey = null;
            _photoSprite = null;
            _profileName = null;
            _stories = null;
            _storiesSprite = null;
            _likeDesc = null;
            storiesDataSo = null;
            hashtags = null;
            hashtagAction = null;
        }
    }
}
