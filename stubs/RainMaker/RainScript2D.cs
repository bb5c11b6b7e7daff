// Stand-in for DigitalRuby.RainMaker: a renderer of rain, so it only keeps its intensity.
using UnityEngine;

namespace DigitalRuby.RainMaker
{
    public class RainScript2D : MonoBehaviour
    {
        public float RainIntensity;

        public void SetRainIntensity(float intensity)
        {
            RainIntensity = intensity;
        }
    }
}
