/*
 * Runs at startup as a coroutine. It waits for Addressables to initialize, sets the
 * first-initialized flag, and then loads the referenced scene in Single mode, activating it on
 * load and releasing it when it unloads.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.ResourceManagement.ResourceProviders;
using UnityEngine.SceneManagement;

public class TG_InitAddressabele : MonoBehaviour {
    [SerializeField]
    private AssetReference assetReferenceScene;

    private void Start() {
        StartCoroutine(DOInit());
    }

    private IEnumerator DOInit() {
        yield return Addressables.InitializeAsync();
        TG_Static.haveBeenFirstInitialized = true;
        Addressables.LoadSceneAsync(assetReferenceScene, LoadSceneMode.Single, true, 100, SceneReleaseMode.ReleaseSceneWhenSceneUnloaded);
    }
}
