// Stand-in for GOG Galaxy's GogGalaxyManager: the game only holds a reference to it.
using UnityEngine;

/// <summary>
/// Empty here: nothing starts the GOG Galaxy SDK.
/// </summary>
public class GogGalaxyManager : MonoBehaviour
{
}
