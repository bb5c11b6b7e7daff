/*
 * Fungus command that passes rain intensity (0 to 1), mist emission (0 to 1000) and the mist
 * toggle to the game manager's rain particle manager, then continues.
 */
using Fungus;
using UnityEngine;

[CommandInfo("Custom", "Set Weather", "")]
public class TG_SetWeatherCommand : Command
{
    [Range(0f, 1f)] [SerializeField] public float rainIntensity;
    [Range(0, 1000)] [SerializeField] public int mistEmission;
    [SerializeField] public bool mistEffect;
    public override void OnEnter()
    {
        TG_GenericSingelton<TG_GameManager>.Instance?.rainParticleManager.ApplyRainData(rainIntensity, mistEmission,
            mistEffect);
        Continue();
    }

    public override string GetSummary()
    {
        return "Set Weather";
    }
}
