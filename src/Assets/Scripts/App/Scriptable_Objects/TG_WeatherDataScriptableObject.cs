/*
 * Weather settings asset holding a small rain emission from 0 to 1, a rain mist toggle with its
 * emission count, and a moon sprite.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "WeatherData", menuName = "Scriptable Objects/Day Data/New Weather Data", order = 5)]
public class TG_WeatherDataScriptableObject : ScriptableObject
{
    //Small Rain
    [Header("Small Rain Param")]
    [Range(0f, 1f)]
    public float smallRainEmission;

    //Rain Mist
    [Header("Rain Mist Param")]
    public bool activeMist;
    public int mistEmission;

    [Header("Moon Data")]
    public Sprite moonSprite;
}
