/*
 * Waits briefly, initializes Addressables and marks TG_Static as first-initialized. It then
 * replaces the current scene with the referenced addressable scene, which is released when
 * unloaded.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.ResourceManagement.ResourceProviders;
using UnityEngine.SceneManagement;

public class ConsolStart : MonoBehaviour
{
    [SerializeField]
    private AssetReference assetReferenceScene;

    private void Start()
    {
        StartCoroutine(DOInit(0.01f));
    }

    private IEnumerator DOInit(float wait)
    {
        yield return new WaitForSeconds(wait);
        // Yielding on the init operation resumes the coroutine only once Addressables is ready.
        yield return Addressables.InitializeAsync();

        TG_Static.haveBeenFirstInitialized = true;

        Addressables.LoadSceneAsync(assetReferenceScene, LoadSceneMode.Single, true, 100, SceneReleaseMode.ReleaseSceneWhenSceneUnloaded);
    }
}
