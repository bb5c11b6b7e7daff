// Stand-in for Fungus's characters and portraits: a character's name and state, portrait options and placement.
using System;
using UnityEngine;

namespace Fungus
{
    public enum DisplayType
    {
        None,
        Show,
        Hide,
        Replace,
        MoveToFront,
    }

    public class PortraitState
    {
        public bool onScreen;
        public RectTransform position;
    }

    /// <summary>One Spine animation of a character on stage: its track, its name and whether it loops.</summary>
    [Serializable]
    public class PortraitSpineAnimation
    {
        public int trackID;
        public string animationName;
        public bool loop;
    }

    public class Character : MonoBehaviour
    {
        [SerializeField] protected string nameText = "";
        [SerializeField] protected Color nameColor = Color.white;
        protected PortraitState portaitState = new PortraitState();

        public virtual string NameText { get => nameText; set => nameText = value; }
        public virtual Color NameColor { get => nameColor; set => nameColor = value; }
        public virtual PortraitState State => portaitState;
    }

    public class PortraitController : MonoBehaviour
    {
        /// <summary>Places the target exactly where the other rect transform is.</summary>
        public static void SetRectTransform(RectTransform target, RectTransform from)
        {
            target.position = from.position;
            target.rotation = from.rotation;
            target.anchoredPosition = from.anchoredPosition;
            target.sizeDelta = from.sizeDelta;
            target.anchorMax = from.anchorMax;
            target.anchorMin = from.anchorMin;
            target.pivot = from.pivot;
            target.localScale = from.localScale;
        }
    }
}
