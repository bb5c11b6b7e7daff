using Com.TheFallenGames.OSA.CustomParams;
using UnityEngine;
using UnityEngine.UI;

namespace _TorroVia.CoffeeTalk2
{
    /// <summary>
    /// An extension of <see cref="BaseParamsWithPrefab"/> with some additional params needed by the adapter
    /// <para>When serialized within Unity, those fields are shown in the inspector</para>
    /// </summary>
    [System.Serializable]
    public class StoriesAdapterParams : BaseParamsWithPrefab
    {
        [Header("Button State Sprite")]
        [SerializeField]
        Sprite _likedSprite;
        [SerializeField]
        Sprite _unlikedSprite;

        [Header("Like Button State")]
        [SerializeField]
        SpriteState _likeButtonState;

        [Header("Unlike Button State")]
        [SerializeField]
        SpriteState _unLikeButtonState;

        public Sprite LikedSprite { get => _likedSprite; }
        public Sprite UnlikedSprite { get => _unlikedSprite; }

        public SpriteState LikeButtonState { get => _likeButtonState; }
        public SpriteState UnLikeButtonState { get => _unLikeButtonState; }
    }
}
