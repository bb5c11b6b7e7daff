// Stand-in for the frame8 extensions that come with OSA (frame8.Logic.Misc.Other.Extensions).
using UnityEngine;

namespace frame8.Logic.Misc.Other.Extensions
{
    public static class TransformExtensions
    {
        public static T GetComponentAtPath<T>(this Transform transform, string path, out T foundComponent) where T : Component
        {
            Transform child = transform.Find(path);
            foundComponent = child ? child.GetComponent<T>() : null;
            return foundComponent;
        }

        // Sets the size along the axis of the edge (height for Top and Bottom); nothing is laid out, so the edge itself stays.
        public static void SetSizeFromParentEdgeWithCurrentAnchors(this RectTransform child, RectTransform parentHint, RectTransform.Edge fixedEdge, float newSize)
        {
            bool vertical = fixedEdge == RectTransform.Edge.Top || fixedEdge == RectTransform.Edge.Bottom;
            child.sizeDelta = vertical ? new Vector2(child.sizeDelta.x, newSize) : new Vector2(newSize, child.sizeDelta.y);
        }
    }
}
