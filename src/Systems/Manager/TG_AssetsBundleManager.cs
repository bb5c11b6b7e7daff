/*
 * Singleton that starts asynchronous AssetBundle loads from file paths. Each path is recorded
 * before its load starts, so a repeated path only yields null instead of loading again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TG_AssetsBundleManager : TG_GenericSingelton<TG_AssetsBundleManager>
{
    public List<string> assetsBundleLoaded = new List<string>();
    public IEnumerator LoadAsssetsBudnle(string assetsBudnlePath)
    {
        if(!assetsBundleLoaded.Contains(assetsBudnlePath))
        {
            assetsBundleLoaded.Add(assetsBudnlePath);
            var myLoadedAssetBundle = AssetBundle.LoadFromFileAsync(assetsBudnlePath);
            yield return myLoadedAssetBundle;
        }
        else
        {
            yield return null;
        }
    }


}
