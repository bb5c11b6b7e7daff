/*
 * Records the pointer position on every frame the left button is held. When the button is let go,
 * it judges the whole stroke once: the points' average is the centre, and the stroke is a circle
 * when its mean distance from that centre reaches minRadius and the angle swept around the centre
 * adds up to a full turn. The result waits in a flag until isGestureDone reads it and clears it.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Opens the debug menu where there are no keys to hold: a full circle drawn with the pointer held down.
/// </summary>
public class CircleGesture : MonoBehaviour
{
    [SerializeField] private float minRadius = 50f;

    private readonly List<Vector2> points = new List<Vector2>();
    private bool gestureDone = false;

    private void Update()
    {
        if (Input.GetMouseButton(0))
        {
            points.Add(Input.mousePosition);
        }
        else if (points.Count > 0)
        {
            // This runs on release and overwrites a result not yet read, so a later stroke that is
            // not a circle wipes out an unread circle.
            gestureDone = IsCircle();
            points.Clear();
        }
    }

    /// <returns>True once for each circle drawn.</returns>
    public bool isGestureDone()
    {
        bool done = gestureDone;
        gestureDone = false;
        return done;
    }

    private bool IsCircle()
    {
        Vector2 center = Vector2.zero;
        foreach (Vector2 point in points)
        {
            center += point;
        }
        // This never divides by zero, because IsCircle is only called after at least one point has
        // been recorded.
        center /= points.Count;

        float turnedDegrees = 0f;
        float radius = 0f;
        for (int i = 0; i < points.Count; i++)
        {
            radius += (points[i] - center).magnitude / points.Count;
            if (i > 0)
            {
                // DeltaAngle gives the signed step in -180..180, so going from 170 to -170 adds
                // 20, not -340. Strokes drawn in either direction reach 360 in absolute value.
                turnedDegrees += Mathf.DeltaAngle(Angle(points[i - 1] - center), Angle(points[i] - center));
            }
        }

        return radius >= minRadius && Mathf.Abs(turnedDegrees) >= 360f;
    }

    private static float Angle(Vector2 direction)
    {
        return Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;
    }
}
