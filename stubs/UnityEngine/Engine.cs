// Stand-in for Unity's player loop: lifecycle by reflection in Unity's order, coroutines, invokes, destroy, scenes and slots.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>What Unity's player does for the game: the frame loop, the scene table and the data assets.</summary>
    public static class Engine
    {
        /// <summary>
        /// Every object, behaviour, coroutine, invoke, pending destroy and load sits in static
        /// lists that Frame walks once per step, and scenes come from builder delegates in
        /// SceneTable rather than files. Start calls Reset first so no list keeps entries from a
        /// previous run. Run steps Frame at a fixed 1/60 s, so Run(1) gives 60 frames.
        /// </summary>
        public const float FrameTime = 1f / 60f;
        /// <summary>The scene table: each scene's builder creates its root objects and components, as its scene file would.</summary>
        public static readonly Dictionary<string, Action> SceneTable = new Dictionary<string, Action>();
        /// <summary>Which component types are the game's scene singletons (filled into slots from the scene, not made blank).</summary>
        public static Func<Type, bool> IsSceneSingleton = t => false;
        public static event Action<string> LogWritten;
        public static event Action<string> SceneBuilt;
        public static bool QuitRequested { get; internal set; }

        internal static readonly List<GameObject> gameObjects = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(MonoBehaviour owner, string method, float at, float repeat)> invokes = new List<(MonoBehaviour, string, float, float)>();
        static readonly List<(Object obj, float at)> toDestroy = new List<(Object, float)>();
        static readonly List<AsyncOperation> pendingLoads = new List<AsyncOperation>();
        static readonly HashSet<GameObject> assets = new HashSet<GameObject>();
        static int building, buildingAssets;

        internal static void Write(string line) { if (LogWritten != null) LogWritten(line); else Console.WriteLine(line); }

        /// <summary>Drops every object and scene: a fresh start for the next run.</summary>
        public static void Reset()
        {
            foreach (var go in gameObjects.Concat(assets)) { go.destroyed = true; foreach (var c in go.components) c.destroyed = true; }
            gameObjects.Clear(); behaviours.Clear(); coroutines.Clear(); invokes.Clear(); toDestroy.Clear(); pendingLoads.Clear(); assets.Clear();
            building = buildingAssets = 0; QuitRequested = false;
            SceneManager.Reset(); Time.Reset(); Input.Reset(); InControl.InputManager.Reset(); DataAssets.Clear();
        }

        /// <summary>Starts the game as Unity's player does: a fresh engine, then the first scene.</summary>
        public static void Start(string firstScene)
        {
            Reset();
            LoadScene(firstScene, LoadSceneMode.Single);
        }

        #region objects
        internal static void Register(GameObject go)
        {
            if (buildingAssets > 0) { assets.Add(go); return; }
            go.sceneValue = SceneManager.GetActiveScene();
            gameObjects.Add(go);
        }
        internal static bool IsAsset(GameObject go) => assets.Contains(go.transform.root.gameObject);
        internal static IEnumerable<GameObject> SceneObjects() => gameObjects.Where(g => !g.destroyed && !IsAsset(g)).ToList();
        internal static int RootIndex(Transform t) => gameObjects.Where(g => g.transform.parent == null && g.scene == t.gameObject.scene).ToList().IndexOf(t.gameObject);

        /// <summary>Builds objects as assets (prefabs): they live in no scene and get no lifecycle calls until instantiated.</summary>
        public static T Prefab<T>(Func<T> build) where T : Object
        {
            buildingAssets++;
            try { var p = build(); FillSlots(p is Component c ? c.gameObject : (GameObject)(object)p); return p; }
            finally { buildingAssets--; }
        }

        internal static void Reparent(Transform t, Transform p)
        {
            t.parentValue?.children.Remove(t);
            t.parentValue = p;
            p?.children.Add(t);
            var go = t.gameObject;
            if (p == null) { if (assets.Contains(go)) return; }
            var asset = p != null && IsAsset(p.gameObject);
            foreach (var d in t.SelfAndDescendants(true))
            {
                if (asset) gameObjects.Remove(d.gameObject);
                else { if (!gameObjects.Contains(d.gameObject)) gameObjects.Add(d.gameObject); d.gameObject.sceneValue = p != null ? p.gameObject.scene : SceneManager.GetActiveScene(); }
            }
            if (!asset) assets.Remove(go);
        }

        internal static IEnumerable<Object> FindObjects(Type type, bool includeInactive)
        {
            if (typeof(ScriptableObject).IsAssignableFrom(type)) return DataAssets.Loaded.Where(type.IsInstanceOfType);
            return SceneObjects().Where(g => includeInactive || g.activeInHierarchy)
                .SelectMany(g => type == typeof(GameObject) ? new Object[] { g } : g.components.Where(c => type.IsInstanceOfType(c) && !c.destroyed).Cast<Object>());
        }

        internal static void Added(Component c)
        {
            if (c is MonoBehaviour mb && !IsAsset(c.gameObject)) behaviours.Add(mb);
            if (building == 0) Refresh(c);
        }

        internal static void KeepOnLoad(Object target)
        {
            var go = target is Component c ? c.gameObject : target as GameObject;
            if (go == null) return;
            go = go.transform.root.gameObject;
            foreach (var t in go.transform.SelfAndDescendants(true)) t.gameObject.sceneValue = SceneManager.DontDestroyScene;
        }
        #endregion

        #region lifecycle
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static MethodInfo FindMethod(Type type, string name, int args = -1)
        {
            if (methods.TryGetValue((type, name + args), out var m)) return m;
            for (var t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && (args < 0 || x.GetParameters().Length == args));
            return methods[(type, name + args)] = m;
        }

        /// <summary>Calls a message method by name, as Unity does; an exception is logged, as Unity logs it.</summary>
        public static object Call(object target, string name, params object[] args)
        {
            var m = FindMethod(target.GetType(), name, args.Length) ?? (args.Length == 1 ? FindMethod(target.GetType(), name, 0) : null);
            if (m == null) return null;
            try { return m.Invoke(target, m.GetParameters().Length == 0 ? null : args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return null; }
        }

        internal static void Refresh(Component c) => Refresh(c.gameObject);
        /// <summary>Brings every behaviour under the object to its state: Awake on first activation, then OnEnable / OnDisable.</summary>
        internal static void Refresh(GameObject go)
        {
            if (building > 0 || go == null || IsAsset(go)) return;
            foreach (var t in go.transform.SelfAndDescendants(true).ToList())
                foreach (var mb in t.gameObject.components.OfType<MonoBehaviour>().ToList())
                {
                    if (mb.destroyed) continue;
                    if (!mb.awoken && mb.gameObject.activeInHierarchy) { mb.awoken = true; Call(mb, "Awake"); }
                    bool on = mb.isActiveAndEnabled && mb.awoken;
                    if (on && !mb.enabledCalled) { mb.enabledCalled = true; Call(mb, "OnEnable"); }
                    else if (!on && mb.enabledCalled) { mb.enabledCalled = false; Call(mb, "OnDisable"); }
                }
        }

        /// <summary>Runs one frame: Start, Update, coroutines and invokes, LateUpdate, end-of-frame, destroys, scene loads.</summary>
        public static void Frame()
        {
            Time.Advance();
            Input.BeginFrame();
            InControl.InputManager.Update();
            foreach (var mb in behaviours.ToList())
                if (mb.enabledCalled && !mb.started && !mb.destroyed)
                {
                    mb.started = true;
                    if (Call(mb, "Start") is IEnumerator e) StartCoroutine(mb, e);
                }
            Each("Update");
            foreach (var c in coroutines.ToList()) Resume(c, false);
            foreach (var inv in invokes.ToList()) if (Time.time >= inv.at) RunInvoke(inv);
            Each("LateUpdate");
            // OnGUI is called once per frame here; Unity calls it once per GUI event, at least for
            // layout and repaint, so several times a frame.
            Each("OnGUI");
            foreach (var c in coroutines.ToList()) Resume(c, true);
            foreach (var d in toDestroy.ToList()) if (Time.time >= d.at) { toDestroy.Remove(d); DestroyNow(d.obj); }
            foreach (var op in pendingLoads.ToList()) op.Tick();
            Input.EndFrame();
        }

        /// <summary>Runs frames for the given simulated seconds.</summary>
        public static void Run(float seconds)
        {
            for (int i = 0, n = Mathf.Max(1, Mathf.RoundToInt(seconds / FrameTime)); i < n && !QuitRequested; i++) Frame();
        }

        static void Each(string message)
        {
            foreach (var mb in behaviours.ToList())
                if (mb.started && mb.enabledCalled && !mb.destroyed) Call(mb, message);
        }
        #endregion

        #region coroutines and invokes
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) return null;
            if (!owner.gameObject.activeInHierarchy) { Debug.LogError($"Coroutine couldn't be started because the game object '{owner.name}' is inactive!"); return null; }
            var c = new Coroutine(owner, routine);
            coroutines.Add(c);
            c.Step();
            if (c.done) coroutines.Remove(c);
            return c;
        }

        static void Resume(Coroutine c, bool endOfFrame)
        {
            if (c.done || !coroutines.Contains(c)) return;
            if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) { c.done = true; coroutines.Remove(c); return; }
            if (!c.Ready(endOfFrame)) return;
            c.Step();
            if (c.done) coroutines.Remove(c);
        }

        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
        {
            foreach (var c in coroutines.Where(c => c.owner == owner && which(c)).ToList()) { c.done = true; coroutines.Remove(c); }
        }

        internal static void Invoke(MonoBehaviour owner, string method, float time, float repeat) => invokes.Add((owner, method, Time.time + time, repeat));
        internal static void CancelInvoke(MonoBehaviour owner, string method) => invokes.RemoveAll(i => i.owner == owner && (method == null || i.method == method));
        static void RunInvoke((MonoBehaviour owner, string method, float at, float repeat) inv)
        {
            invokes.Remove(inv);
            if (inv.owner.destroyed) return;
            if (inv.repeat > 0) invokes.Add((inv.owner, inv.method, inv.at + inv.repeat, inv.repeat));
            if (inv.owner.isActiveAndEnabled || inv.repeat < 0) Call(inv.owner, inv.method);
        }
        #endregion

        #region destroy and instantiate
        internal static void Destroy(Object obj, float t)
        {
            if (obj is null) return;
            toDestroy.Add((obj, Time.time + t));
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj == null) return;
            if (obj is Transform) obj = ((Transform)obj).gameObject;
            if (obj is GameObject go)
            {
                foreach (var t in go.transform.SelfAndDescendants(true).Reverse().ToList())
                {
                    foreach (var c in t.gameObject.components.ToList()) DestroyComponent(c);
                    t.gameObject.destroyed = true;
                    gameObjects.Remove(t.gameObject);
                }
                go.transform.parentValue?.children.Remove(go.transform);
            }
            else if (obj is Component c) { DestroyComponent(c); c.gameObject.components.Remove(c); }
            else { Call(obj, "OnDestroy"); obj.destroyed = true; }
        }

        static void DestroyComponent(Component c)
        {
            if (c.destroyed) return;
            if (c is MonoBehaviour mb)
            {
                if (mb.enabledCalled) { mb.enabledCalled = false; Call(mb, "OnDisable"); }
                if (mb.awoken) Call(mb, "OnDestroy");
                behaviours.Remove(mb);
                StopCoroutines(mb, _ => true);
                CancelInvoke(mb, null);
            }
            c.destroyed = true;
        }

        internal static Object Instantiate(Object original, Transform parent, Vector3? position, bool worldPositionStays)
        {
            if (original is ScriptableObject so)
            {
                var copy = (ScriptableObject)Activator.CreateInstance(so.GetType(), true);
                CopyFields(so, copy, new Dictionary<object, object>());
                copy.name = so.name + "(Clone)";
                return copy;
            }
            if (original is Material m) return new Material(m) { name = m.name + "(Clone)" };
            // Any other object is handed back itself, not copied; Unity's Instantiate clones every
            // kind of Object, such as a texture.
            if (!(original is GameObject) && !(original is Component)) return original;
            var source = original is Component oc ? oc.gameObject : (GameObject)original;
            var map = new Dictionary<object, object>();
            building++;
            GameObject clone;
            try
            {
                clone = CloneHierarchy(source, map);
                clone.name = source.name + "(Clone)";
                foreach (var pair in map.Where(p => p.Key is Component && !(p.Key is Transform)).ToList())
                    CopyFields(pair.Key, pair.Value, map);
                if (parent != null) Reparent(clone.transform, parent);
                // Local position, rotation and scale are copied whatever worldPositionStays says,
                // so under a moved parent the clone sits relative to it; Unity with that flag true
                // keeps the original's world placement instead.
                clone.transform.localPosition = source.transform.localPosition;
                clone.transform.localRotation = source.transform.localRotation;
                clone.transform.localScale = source.transform.localScale;
                if (position.HasValue) clone.transform.position = position.Value;
            }
            finally { building--; }
            Refresh(clone);
            return original is Component c ? (Object)map[c] : clone;
        }

        static GameObject CloneHierarchy(GameObject source, Dictionary<object, object> map)
        {
            var clone = new GameObject(source.name) { tag = source.tag, layer = source.layer };
            clone.activeSelfValue = source.activeSelf;
            if (source.transform is RectTransform sr)
            {
                var r = clone.AddComponent<RectTransform>();
                r.anchorMin = sr.anchorMin; r.anchorMax = sr.anchorMax; r.pivot = sr.pivot; r.sizeDelta = sr.sizeDelta;
            }
            map[source] = clone;
            map[source.transform] = clone.transform;
            foreach (var c in source.components.Skip(1))
            {
                var cc = clone.AddComponentInternal(c.GetType());
                if (c is Behaviour b) ((Behaviour)cc).enabled = b.enabled;
                Added(cc);
                map[c] = cc;
            }
            foreach (var child in source.transform.children)
            {
                var cc = CloneHierarchy(child.gameObject, map);
                Reparent(cc.transform, clone.transform);
                cc.transform.localPosition = child.localPosition; cc.transform.localRotation = child.localRotation; cc.transform.localScale = child.localScale;
            }
            return clone;
        }

        /// <summary>Copies the serialized fields, as Instantiate does: references into the clone point at the cloned parts.</summary>
        static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            foreach (var f in UnitySerializer.SerializedFields(from.GetType()))
                f.SetValue(to, CopyValue(f.GetValue(from), map));
        }

        static object CopyValue(object v, Dictionary<object, object> map)
        {
            switch (v)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out var m) ? m : o;
                case string _: return v;
                case Array a:
                    var arr = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) arr.SetValue(CopyValue(a.GetValue(i), map), i);
                    return arr;
                case IList list when v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>):
                    var l = (IList)Activator.CreateInstance(v.GetType());
                    foreach (var item in list) l.Add(CopyValue(item, map));
                    return l;
            }
            var type = v.GetType();
            if (type.IsPrimitive || type.IsEnum || !type.IsSerializable || type.IsValueType && type.Namespace == "UnityEngine") return v;
            // A plain serializable object reached twice is copied once and stays shared, whereas
            // Unity's serializer, without SerializeReference, gives each field its own copy.
            if (map.TryGetValue(v, out var done)) return done;
            var copy = type.IsValueType ? v : Activator.CreateInstance(type, true);
            map[v] = copy;
            CopyFields(v, copy, map);
            return copy;
        }
        #endregion

        #region scenes
        internal static void LoadScene(string name, LoadSceneMode mode)
        {
            if (!SceneTable.TryGetValue(name, out var build)) { Debug.LogError($"Scene '{name}' couldn't be loaded because it is not in the scene table."); return; }
            if (mode == LoadSceneMode.Single)
            {
                foreach (var go in SceneObjects().Where(g => g.transform.parent == null && g.scene != SceneManager.DontDestroyScene).ToList()) DestroyNow(go);
                foreach (var old in SceneManager.loaded.ToList()) SceneManager.Unloaded(old);
            }
            var scene = SceneManager.Add(name);
            var before = gameObjects.Count;
            building++;
            try
            {
                build();
                foreach (var go in gameObjects.Skip(before).Where(g => g.transform.parent == null).ToList()) FillSlots(go);
            }
            finally { building--; }
            Write($"[scene] {name}");
            SceneBuilt?.Invoke(name);
            foreach (var go in gameObjects.Skip(before).Where(g => g.transform.parent == null).ToList()) Refresh(go);
            SceneManager.Loaded(scene, mode);
        }

        internal static void QueueLoad(AsyncOperation op) { if (!pendingLoads.Contains(op)) pendingLoads.Add(op); }
        internal static void LoadDone(AsyncOperation op) => pendingLoads.Remove(op);
        #endregion

        #region slots
        /// <summary>Fills the empty serialized slots under the object, as a scene file would have them filled.</summary>
        public static void FillSlots(GameObject go)
        {
            building++;
            try { foreach (var t in go.transform.SelfAndDescendants(true).ToList()) foreach (var c in t.gameObject.components.Skip(1).ToList()) Fill(c, c.gameObject, 3); }
            finally { building--; }
        }

        internal static void FillDefaults(object target) => Fill(target, null, 0);

        static void Fill(object target, GameObject owner, int depth)
        {
            foreach (var f in UnitySerializer.SerializedFields(target.GetType()))
            {
                if (f.GetValue(target) != null) continue;
                var ft = f.FieldType;
                object value = null;
                if (ft == typeof(string)) value = "";
                else if (ft.IsArray) value = Array.CreateInstance(ft.GetElementType(), 0);
                else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) value = Activator.CreateInstance(ft);
                else if (typeof(Object).IsAssignableFrom(ft)) value = owner != null && depth > 0 ? Blank(ft, f.Name, owner, depth) : null;
                else if (ft.IsClass && ft.IsSerializable && !ft.IsAbstract && !typeof(Delegate).IsAssignableFrom(ft) && ft.GetConstructor(Type.EmptyTypes) != null)
                {
                    value = Activator.CreateInstance(ft);
                    Fill(value, owner, depth - 1);
                }
                if (value != null) f.SetValue(target, value);
            }
        }

        static Object Blank(Type type, string name, GameObject owner, int depth)
        {
            if (IsSceneSingleton(type)) return FindObjects(type, true).FirstOrDefault();
            if (type.IsAbstract || type == typeof(Object)) return null;
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                var ui = typeof(RectTransform) == type || owner.transform is RectTransform;
                var child = new GameObject(name, ui ? new[] { typeof(RectTransform) } : new Type[0]);
                Reparent(child.transform, owner.transform);
                if (type == typeof(GameObject)) return child;
                var c = type == typeof(Transform) || type == typeof(RectTransform) ? child.transform : child.AddComponent(type);
                Fill(c, child, depth - 1);
                return c;
            }
            if (typeof(ScriptableObject).IsAssignableFrom(type)) { var so = ScriptableObject.CreateInstance(type); so.name = name; return so; }
            if (type.GetConstructor(Type.EmptyTypes) == null) return null;
            var o = (Object)Activator.CreateInstance(type);
            o.name = name;
            return o;
        }
        #endregion
    }
}
