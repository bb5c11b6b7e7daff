/*
 * Fungus command with two modes chosen by commandTarget. Null or "background" starts or stops
 * random car and walking-people spawning on the background animation manager. Any other string is
 * passed, with param, to that manager's background item setter.
 */
using Fungus;
using UnityEngine;

[CommandInfo("Custom", "SetBackgroundSpawnAnimation",
"Set Background Spawn Animation and BGitem control")]
public class TG_SetBackgroundSpawnAnimationCommand : Command
{
    public bool spawnWalkingPeople, spawnCar;
    public string commandTarget;
    public float param;
    public override void OnEnter()
    {
        var backgroundAnimationManager = TG_GenericSingelton<TG_GameManager>.Instance.backgroundAnimationManager;
        // An empty string is not treated as background; it goes to the item branch.
        if (commandTarget == null || commandTarget == "background")
        {
            // Each flag both starts and stops spawning: leaving spawnCar false actively stops car
            // spawning instead of leaving it unchanged.
            if (spawnCar)
            {
                backgroundAnimationManager.SpawnRandomCarObject();
            }
            else
            {
                backgroundAnimationManager.StopSpawnRandomCarObject();
            }

            if (spawnWalkingPeople)
            {
                backgroundAnimationManager.SpawnRandomWalkingAnimationObject();
            }
            else
            {
                backgroundAnimationManager.StopSpawnRandomWalkingAnimationObject();
            }
        }
        else
        {
            backgroundAnimationManager.SetResetBGitem(commandTarget, param);
        }

        Continue();
    }

    public override string GetSummary()
    {
        if (commandTarget == null || commandTarget == "background")
            return (spawnWalkingPeople ? "Spawn Walking People" : "No Walking People") + " " +
                   (spawnCar ? "Spawn Car" : "No Car");
        // Example: target "lamp" with param 0.5 reads "lamp param:0.5".
        return commandTarget + " param:" + param.ToString();
    }
    public override Color GetButtonColor()
    {
        return new Color32(200, 178, 97, 255);
    }
}
