// Stand-in for UnityEngine.SceneManagement and AsyncOperation: scenes are built from the player's scene table.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        internal Action onTick;
        internal int framesLeft = 1;
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
        public int priority { get; set; }
        public event Action<AsyncOperation> completed;
        internal AsyncOperation() { }
        internal void Tick() => onTick?.Invoke();
        internal void Finish() { isDone = true; progress = 1f; Engine.LoadDone(this); completed?.Invoke(this); }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene : IEquatable<Scene>
    {
        internal int handle;
        internal Scene(int handle) { this.handle = handle; }
        public string name => SceneManager.names.TryGetValue(handle, out var n) ? n : "";
        public static bool operator ==(Scene a, Scene b) => a.handle == b.handle;
        public static bool operator !=(Scene a, Scene b) => a.handle != b.handle;
        public bool Equals(Scene o) => handle == o.handle;
        public override bool Equals(object o) => o is Scene s && Equals(s);
        public override int GetHashCode() => handle;
    }

    public static class SceneManager
    {
        internal static readonly Dictionary<int, string> names = new Dictionary<int, string>();
        internal static readonly List<Scene> loaded = new List<Scene>();
        internal static readonly Scene DontDestroyScene = new Scene(-1);
        static Scene active;
        static int nextHandle = 1;

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
        public static Scene GetActiveScene() => active;

        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) => LoadSceneAsync(sceneName, mode);
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            var op = new AsyncOperation();
            op.onTick = () =>
            {
                // Progress jumps straight to 0.9 at the first tick, where Unity raises it by
                // degrees. As in Unity, activation then waits while allowSceneActivation is false.
                op.progress = 0.9f;
                if (!op.allowSceneActivation || op.framesLeft-- > 0) return;
                Engine.LoadScene(sceneName, mode);
                op.Finish();
            };
            Engine.QueueLoad(op);
            return op;
        }

        internal static void Reset() { names.Clear(); loaded.Clear(); active = default; sceneLoaded = null; names[-1] = "DontDestroyOnLoad"; }
        internal static Scene Add(string name)
        {
            var s = new Scene(nextHandle++);
            names[s.handle] = name;
            loaded.Add(s);
            active = s;
            return s;
        }
        internal static void Loaded(Scene s, LoadSceneMode mode) => sceneLoaded?.Invoke(s, mode);
        internal static void Unloaded(Scene s) => loaded.Remove(s);
    }
}
