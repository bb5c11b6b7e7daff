// Stand-in for OSA's custom params (Com.TheFallenGames.OSA.CustomParams): the params that hold the item prefab.
using System;
using Com.TheFallenGames.OSA.Core;
using UnityEngine;

namespace Com.TheFallenGames.OSA.CustomParams
{
    [Serializable]
    public class BaseParamsWithPrefab : BaseParams
    {
        public RectTransform ItemPrefab;
    }
}

namespace Com.TheFallenGames.OSA.Util
{
    // The game names this namespace in a using line and takes nothing from it.
    internal static class Placeholder
    {
    }
}
