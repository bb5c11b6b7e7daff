// Stand-in for InControl's Utility: the angle of a stick's direction.
using UnityEngine;

namespace InControl
{
    public static class Utility
    {
        // Degrees clockwise from up: (0, 1) is 0, (1, 0) is 90; a centred stick is 0.
        public static float VectorToAngle(Vector2 vector)
        {
            if (vector == Vector2.zero) return 0f;
            return Mathf.Atan2(vector.x, vector.y) * Mathf.Rad2Deg;
        }
    }
}
