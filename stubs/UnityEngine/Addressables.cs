// Stand-in for Unity's Addressables and ResourceManagement: scenes load from the player's scene table, assets from the data folder.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.ResourceManagement.AsyncOperations;
using UnityEngine.ResourceManagement.ResourceProviders;
using UnityEngine.SceneManagement;

namespace UnityEngine.ResourceManagement.AsyncOperations
{
    public enum AsyncOperationStatus { None, Succeeded, Failed }

    /// <summary>Yields until done, as Unity's handle does.</summary>
    public struct AsyncOperationHandle<T> : IEnumerator
    {
        readonly Func<bool> done;
        readonly Func<T> result;
        internal AsyncOperationHandle(Func<bool> done, Func<T> result) { this.done = done; this.result = result; }
        public bool IsDone => done();
        /// <summary>
        /// Stays at a fixed 0.9 until done, not Unity's measured progress.
        /// </summary>
        public float PercentComplete => IsDone ? 1f : 0.9f;
        public AsyncOperationStatus Status => IsDone ? AsyncOperationStatus.Succeeded : AsyncOperationStatus.None;
        public T Result => result();
        public object Current => null;
        public bool MoveNext() => !IsDone;
        public void Reset() { }
    }
}

namespace UnityEngine.ResourceManagement.ResourceProviders
{
    public enum SceneReleaseMode { ReleaseSceneWhenSceneUnloaded, OnlyReleaseSceneOnHandleRelease }

    public struct SceneInstance
    {
        internal AsyncOperation operation;
        public Scene Scene => SceneManager.GetActiveScene();
        public AsyncOperation ActivateAsync() { operation.allowSceneActivation = true; return operation; }
    }
}

namespace UnityEngine.AddressableAssets
{
    [Serializable]
    public class AssetReference
    {
        [SerializeField] string m_AssetGUID;
        public AssetReference() { }
        public AssetReference(string guid) { m_AssetGUID = guid; }
        public virtual object RuntimeKey => m_AssetGUID;
    }

    [Serializable]
    public class AssetLabelReference
    {
        public string labelString;
    }

    public static class Addressables
    {
        public static AsyncOperationHandle<object> InitializeAsync() => new AsyncOperationHandle<object>(() => true, () => null);

        public static AsyncOperationHandle<SceneInstance> LoadSceneAsync(object key, LoadSceneMode loadMode = LoadSceneMode.Single, bool activateOnLoad = true, int priority = 100, SceneReleaseMode releaseMode = SceneReleaseMode.ReleaseSceneWhenSceneUnloaded)
        {
            // The key goes to SceneManager as a scene name or path, so the scene must be in the
            // build's scene list, which Addressables scenes need not be.
            var op = SceneManager.LoadSceneAsync(key is AssetReference r ? (string)r.RuntimeKey : key.ToString(), loadMode);
            op.allowSceneActivation = activateOnLoad;
            var instance = new SceneInstance { operation = op };
            return new AsyncOperationHandle<SceneInstance>(() => op.isDone || !op.allowSceneActivation && op.progress >= 0.9f, () => instance);
        }

        /// <summary>Assets under a key: the blank clips named in Assets/Data/Addressables/&lt;key&gt;.txt, one name a line.</summary>
        public static AsyncOperationHandle<IList<T>> LoadAssetsAsync<T>(object key, Action<T> callback) where T : Object
        {
            var list = new List<T>();
            var file = System.IO.Path.Combine(Application.dataPath, "Data", "Addressables", key + ".txt");
            if (System.IO.File.Exists(file))
                foreach (var n in System.IO.File.ReadAllLines(file))
                    if (n.Trim().Length > 0) { var a = DataAssets.Load<T>(n.Trim()); list.Add(a); callback?.Invoke(a); }
            // Done at once, because the assets are loaded before the handle returns.
            return new AsyncOperationHandle<IList<T>>(() => true, () => list);
        }
    }
}
