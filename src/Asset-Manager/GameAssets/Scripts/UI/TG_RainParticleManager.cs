/*
 * Drives rain visuals from three weather values: small rain intensity through RainScript2D, a mist
 * particle system, the big rain particle system and the street sprites. Every ApplyRainData
 * overload ends in the float, int, bool version. The scriptable-object and save-data forms do
 * nothing when given null. The last applied values are copied into _weatherSaveData, which
 * GetWeatherData returns.
 */
using DigitalRuby.RainMaker;
using UnityEngine;

public class TG_RainParticleManager : MonoBehaviour
{
    [SerializeField] public ParticleSystem bigRainPS;
    
    [SerializeField] public ParticleSystem bigRainMistPS;
    
    [SerializeField] public RainScript2D smallRainScript;
    
    public SpriteRenderer[] rainStreetVFX = new SpriteRenderer[]{};
    
    /// <summary>
    /// Holds the most recently applied weather values, returned as-is by GetWeatherData.
    /// </summary>
    [SerializeField]
    private TG_WeatherSaveData _weatherSaveData = new TG_WeatherSaveData();
    
    [SerializeField]
    private int maxParticlesBigRainPS = 500;

    void Start()
    {
        if(!bigRainPS.isPlaying)
            bigRainPS.Play();
        
        if(!bigRainMistPS.isPlaying)
            bigRainMistPS.Play();
    }

    public void SetSmallRainEmission(float emission)
    {
        smallRainScript.SetRainIntensity(emission);
    }

    /// <summary>
    /// intensity is both the particle cap and, through integer division by 5, the emission rate.
    /// Example: 12 gives a cap of 12 and a rate of 2, and 4 gives a rate of 0.
    /// </summary>
    public void SetMist(bool activeMist, int intensity)
    {
        var main = bigRainMistPS.main;
        main.maxParticles = intensity;
        
        var emission = bigRainMistPS.emission;
        emission.enabled = activeMist;
        emission.rateOverTime = intensity / 5;
        
        bigRainMistPS.Play(true);
    }

    /// <summary>
    /// Uses the weather data of the current day in TG_Static.
    /// </summary>
    public void ApplyCurrentRainData()
    {
        ApplyRainData(TG_Static.CurrentDay.weatherData);
    }

    public void ApplyRainData(TG_WeatherDataScriptableObject weatherDataScriptableObject)
    {
        if(weatherDataScriptableObject)
        {
            ApplyRainData(weatherDataScriptableObject.smallRainEmission, weatherDataScriptableObject.mistEmission, weatherDataScriptableObject.activeMist);
        }
    }

    public void ApplyRainData(TG_WeatherSaveData weatherSaveData)
    {
        if (weatherSaveData != null)
        {
            ApplyRainData(weatherSaveData.rainIntensity, weatherSaveData.mistEmission, weatherSaveData.mistEffect);
        }
    }

    public void ApplyRainData(float rainIntensity, int mistEmission, bool activeMistEffect)
    {
        SetSmallRainEmission(rainIntensity);
        SetMist(activeMistEffect, mistEmission);
        
        SetWeatherData(rainIntensity, mistEmission, activeMistEffect);
        
        // Example: intensity 0 gives a big rain cap of 0 and disables all street sprites, while
        // mist still follows its own flag and emission.
        bool isRaining = rainIntensity > 0;
        
        var main = bigRainPS.main;
        main.maxParticles = isRaining ? maxParticlesBigRainPS : 0;
        
        bigRainPS.Play(true);

        for (int i = 0; i < rainStreetVFX.Length; i++)
        {
            rainStreetVFX[i].enabled = isRaining;
        }
    }
    
    private void SetWeatherData(float rainIntensity, int mistEmission, bool activeMistEffect)
    {
        _weatherSaveData.rainIntensity = rainIntensity;
        _weatherSaveData.mistEmission = mistEmission;
        _weatherSaveData.mistEffect = activeMistEffect;
    }
    
    public TG_WeatherSaveData GetWeatherData() { return _weatherSaveData; }
}
