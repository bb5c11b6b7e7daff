// Stand-in for UnityEngine.UI's scroll view, layout and raycaster: ScrollRect keeps its normalized position, layout groups lay nothing out.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class ScrollRect : UIBehaviour
    {
        [SerializeField] RectTransform m_Content, m_Viewport;
        [SerializeField] Scrollbar m_HorizontalScrollbar, m_VerticalScrollbar;
        [SerializeField] float m_VerticalNormalizedPosition = 1;

        public RectTransform content { get => m_Content; set => m_Content = value; }
        public RectTransform viewport { get => m_Viewport; set => m_Viewport = value; }
        public Scrollbar horizontalScrollbar { get => m_HorizontalScrollbar; set => m_HorizontalScrollbar = value; }
        public Scrollbar verticalScrollbar { get => m_VerticalScrollbar; set => m_VerticalScrollbar = value; }

        /// <summary>0 at the bottom, 1 at the top; kept in step with the vertical scrollbar both ways.</summary>
        public float verticalNormalizedPosition
        {
            get => m_VerticalNormalizedPosition;
            // Only the stored value and the scrollbar change here. Unity's ScrollRect also moves
            // its content to match.
            set { m_VerticalNormalizedPosition = Mathf.Clamp01(value); if (m_VerticalScrollbar != null) m_VerticalScrollbar.Set(m_VerticalNormalizedPosition); }
        }

        protected override void OnEnable()
        {
            if (m_VerticalScrollbar != null) m_VerticalScrollbar.onValueChanged.AddListener(SetVertical);
        }
        protected override void OnDisable()
        {
            if (m_VerticalScrollbar != null) m_VerticalScrollbar.onValueChanged.RemoveListener(SetVertical);
        }
        void SetVertical(float value) => m_VerticalNormalizedPosition = value;
    }

    public abstract class LayoutGroup : UIBehaviour
    {
        [SerializeField] protected RectOffset m_Padding = new RectOffset();
        [SerializeField] protected TextAnchor m_ChildAlignment;
        public RectOffset padding { get => m_Padding; set => m_Padding = value; }
        public TextAnchor childAlignment { get => m_ChildAlignment; set => m_ChildAlignment = value; }
    }

    public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup { }
    /// <summary>
    /// Children are not arranged here; Unity's HorizontalLayoutGroup places them in a row.
    /// </summary>
    public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup { }

    public class GridLayoutGroup : LayoutGroup
    {
        [SerializeField] Vector2 m_CellSize = new Vector2(100, 100);
        [SerializeField] int m_ConstraintCount = 2;
        public Vector2 cellSize { get => m_CellSize; set => m_CellSize = value; }
        public int constraintCount { get => m_ConstraintCount; set => m_ConstraintCount = value; }
    }

    public class ContentSizeFitter : UIBehaviour { }

    public static class LayoutRebuilder
    {
        /// <summary>Nothing is laid out, so there is nothing to rebuild.</summary>
        public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot) { }
    }

    public class GraphicRaycaster : BaseRaycaster
    {
        /// <summary>The graphics under the canvas that take raycasts and hold the point in their rect, topmost first.</summary>
        public virtual void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList)
        {
            foreach (var g in GetComponentsInChildren<Graphic>().Reverse())
                if (g.raycastTarget && PlayerInput.Reachable(g.gameObject) && RectTransformUtility.RectangleContainsScreenPoint(g.rectTransform, eventData.position))
                    resultAppendList.Add(new RaycastResult { gameObject = g.gameObject });
        }
    }
}

namespace UnityEngine
{
    public enum RenderMode { ScreenSpaceOverlay = 0, ScreenSpaceCamera = 1, WorldSpace = 2 }
    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

    /// <summary>Draws nothing; a disabled canvas hides its objects from the player's clicks and `show`.</summary>
    public sealed class Canvas : Behaviour
    {
        public RenderMode renderMode { get; set; }
        public int sortingOrder { get; set; }
        public Camera worldCamera { get; set; }
        public float scaleFactor { get; set; } = 1f;
    }

    /// <summary>Alpha, interactable (read by Selectable) and blocksRaycasts (read by the player's clicks) for the objects under it.</summary>
    public sealed class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
        public bool interactable { get; set; } = true;
        public bool blocksRaycasts { get; set; } = true;
    }

    [System.Serializable]
    public class RectOffset
    {
        public int left, right, top, bottom;
    }
}
