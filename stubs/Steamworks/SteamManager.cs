// Stand-in for Steamworks.NET's SteamManager sample: Steam counts as started while a SteamManager is awake.
using UnityEngine;

[DisallowMultipleComponent]
public class SteamManager : MonoBehaviour
{
    public static bool Initialized { get; private set; }

    protected virtual void Awake()
    {
        Initialized = true;
    }

    protected virtual void OnDestroy()
    {
        Initialized = false;
    }
}
