using UnityEngine;

public static class RectTransformExtensions
{
    // Whether the first rect lies wholly inside the second, in world space.
    public static bool CheckInsideAnother(RectTransform inner, RectTransform outer)
    {
        var innerCorners = new Vector3[4];
        var outerCorners = new Vector3[4];
        inner.GetWorldCorners(innerCorners);
        outer.GetWorldCorners(outerCorners);
        return innerCorners[0].x >= outerCorners[0].x && innerCorners[0].y >= outerCorners[0].y
            && innerCorners[2].x <= outerCorners[2].x && innerCorners[2].y <= outerCorners[2].y;
    }
}
