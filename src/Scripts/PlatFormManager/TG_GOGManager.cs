/*
 * Platform manager whose Init always hands back null through its out parameter.
 */
using UnityEngine;

public class TG_GogManager : TG_PlatformBaseManager
{
    [SerializeField] private GogGalaxyManager _gogManager;

    public override void Init(Transform parentTransform, out TG_PlatformBaseManager platformBaseManager)
    {
        platformBaseManager = null;
    }
}
