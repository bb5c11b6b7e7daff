/*
 * On Awake, this singleton sets the platform, resets drmFreeLoad and currentManager, and for Steam
 * initializes the Steam manager prefab. The result is kept in the static currentManager.
 */
using jalrora.platform;
using UnityEngine;

public class TG_PlatformManager : TG_GenericSingelton<TG_PlatformManager>
{
    [Header("Platform Manager Prefab")]
    [SerializeField]
    private TG_PlatformBaseManager _steamManagerPrefab;
    [SerializeField]
    private TG_PlatformBaseManager _gogManagerPrefab;
    public TG_Static.PCPlatform pcPlatform;
    public static TG_PlatformBaseManager currentManager;

    public override void Awake()
    {
        base.Awake();
        InitPLatform();

        var platform = TG_Static.currentPlatform;
        TG_Static.drmFreeLoad = false;
        currentManager = null;

        switch (platform)
        {
            case TG_Static.Platform.STEAM:
            {
                pcPlatform = TG_Static.PCPlatform.STEAM;
                currentManager = _steamManagerPrefab;
                // Init gets this transform and writes the manager to use back through the out
                // parameter, replacing the prefab reference; ?. skips the call when no prefab is
                // assigned.
                currentManager?.Init(this.transform, out currentManager);
            }
            break;
        }
    }

    public void InitPLatform()
    {
        TG_Static.currentPlatform = TG_Static.Platform.DEKSTOP;       
    }

}
