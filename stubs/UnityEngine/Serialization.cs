// Stand-in for Unity's serializer: JsonUtility with Unity's field rules (handed on to Newtonsoft.Json) and the data assets read from Assets/Data.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    static class UnitySerializer
    {
        static readonly Dictionary<Type, FieldInfo[]> cache = new Dictionary<Type, FieldInfo[]>();

        /// <summary>The fields Unity serializes: public or [SerializeField], not static, readonly or [NonSerialized], of a serializable type.</summary>
        internal static FieldInfo[] SerializedFields(Type type)
        {
            if (cache.TryGetValue(type, out var fields)) return fields;
            var list = new List<FieldInfo>();
            for (var t = type; t != null && !(t.Namespace == "UnityEngine" && typeof(Object).IsAssignableFrom(t)) && t != typeof(object); t = t.BaseType)
                list.InsertRange(0, t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(f => !f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField)) || f.IsDefined(typeof(SerializeReference))) && IsSerializable(f.FieldType)));
            return cache[type] = list.ToArray();
        }

        internal static bool IsSerializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && !t.GetElementType().IsArray && IsSerializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializable(t.GetGenericArguments()[0]);
            return t.IsSerializable && !t.IsAbstract && !t.IsInterface && !typeof(Delegate).IsAssignableFrom(t) && (t.Namespace == null || !t.Namespace.StartsWith("System"));
        }

        /// <summary>Fields only, by Unity's rules; asset references by name when reading data assets.</summary>
        internal class Resolver : DefaultContractResolver
        {
            internal static readonly Resolver Instance = new Resolver();
            protected override JsonContract CreateContract(Type t)
            {
                if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsArray || t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return base.CreateContract(t);
                if (typeof(Object).IsAssignableFrom(t)) { var c = CreateObjectContract(t); c.Converter = ObjectReference.Instance; return c; }
                var contract = CreateObjectContract(t);
                // As Unity, a type without a parameterless constructor is made without one
                if (contract.DefaultCreator == null && !t.IsValueType) contract.DefaultCreator = () => New(t);
                return contract;
            }
            protected override List<MemberInfo> GetSerializableMembers(Type t) => SerializedFields(t).Cast<MemberInfo>().ToList();
            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization ms)
            {
                var p = base.CreateProperty(member, ms);
                p.Readable = p.Writable = true;
                p.PropertyName = member.Name;
                var t = ((FieldInfo)member).FieldType;
                if (t == typeof(string)) p.ValueProvider = new Defaulting(p.ValueProvider, () => "");
                else if (IsPlainClass(t) && !Contains(t, t, new HashSet<Type>())) p.ValueProvider = new Defaulting(p.ValueProvider, () => New(t));
                return p;
            }
        }

        static bool IsPlainClass(Type t) => t.IsClass && t != typeof(string) && !t.IsArray && !typeof(Object).IsAssignableFrom(t) && !(t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>));
        static bool Contains(Type outer, Type inner, HashSet<Type> seen) =>
            seen.Add(outer) && SerializedFields(outer).Select(f => f.FieldType).Where(IsPlainClass).Any(f => f == inner || Contains(f, inner, seen));
        // As Unity, a type without a parameterless constructor is made without one
        internal static object New(Type t) => t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
            ? Activator.CreateInstance(t, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);

        /// <summary>As Unity, a null string is written empty and a missing object of a serializable class with its defaults.</summary>
        class Defaulting : IValueProvider
        {
            readonly IValueProvider field;
            readonly Func<object> empty;
            internal Defaulting(IValueProvider field, Func<object> empty) { this.field = field; this.empty = empty; }
            public void SetValue(object target, object value) => field.SetValue(target, value);
            public object GetValue(object target) => field.GetValue(target) ?? empty();
        }

        class ObjectReference : JsonConverter
        {
            internal static readonly ObjectReference Instance = new ObjectReference();
            public override bool CanConvert(Type t) => typeof(Object).IsAssignableFrom(t);
            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
            {
                if (value is Object o && o) { writer.WriteStartObject(); writer.WritePropertyName("instanceID"); writer.WriteValue(o.GetInstanceID()); writer.WriteEndObject(); }
                else writer.WriteNull();
            }
            public override object ReadJson(JsonReader reader, Type t, object existing, JsonSerializer serializer)
            {
                var token = JToken.Load(reader);
                // Reading accepts only a name string, which is looked up through
                // DataAssets.Resolve. The {"instanceID": …} object that WriteJson writes, as
                // Unity's JsonUtility does, reads back as null here.
                return token.Type == JTokenType.String ? DataAssets.Resolve(t, (string)token) : null;
            }
        }

        internal static JsonSerializer Serializer(bool pretty = false) => JsonSerializer.Create(new JsonSerializerSettings
        {
            ContractResolver = Resolver.Instance, Formatting = pretty ? Formatting.Indented : Formatting.None,
            ConstructorHandling = ConstructorHandling.AllowNonPublicDefaultConstructor, ObjectCreationHandling = ObjectCreationHandling.Replace,
            ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
        });

        internal static string Write(object obj, bool pretty)
        {
            var w = new StringWriter();
            var s = Serializer(pretty);
            using (var jw = new JsonTextWriter(w)) { jw.Formatting = s.Formatting; WriteRoot(jw, obj, s); }
            return w.ToString();
        }

        static void WriteRoot(JsonTextWriter w, object obj, JsonSerializer s)
        {
            w.WriteStartObject();
            foreach (var p in ((JsonObjectContract)Resolver.Instance.ResolveContract(obj.GetType())).Properties) { w.WritePropertyName(p.PropertyName); s.Serialize(w, p.ValueProvider.GetValue(obj)); }
            w.WriteEndObject();
        }

        internal static void Populate(string json, object target)
        {
            using (var r = new JsonTextReader(new StringReader(json))) Serializer().Populate(r, target);
        }
    }

    public static class JsonUtility
    {
        public static string ToJson(object obj) => ToJson(obj, false);
        public static string ToJson(object obj, bool prettyPrint) => obj == null ? "" : UnitySerializer.Write(obj, prettyPrint);
        public static T FromJson<T>(string json) => (T)FromJson(json, typeof(T));
        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrEmpty(json)) return null;
            if (typeof(Object).IsAssignableFrom(type)) throw new ArgumentException("Cannot deserialize JSON to new instances of type '" + type.Name + ".'");
            var obj = UnitySerializer.New(type);
            UnitySerializer.Populate(json, obj);
            return obj;
        }
    }

    /// <summary>The game's data assets, read from Assets/Data/&lt;TypeName&gt;/&lt;AssetName&gt;.json; art and sound are blank named objects.</summary>
    public static class DataAssets
    {
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();
        /// <summary>Prefabs the scene table makes, found by name when data refers to them.</summary>
        public static readonly Dictionary<string, Object> Prefabs = new Dictionary<string, Object>();
        internal static IEnumerable<Object> Loaded => loaded.Values.OfType<ScriptableObject>();
        static string Root => Path.Combine(Application.dataPath, "Data");
        internal static void Clear() { loaded.Clear(); Prefabs.Clear(); }

        public static T Load<T>(string name) where T : Object => (T)Resolve(typeof(T), name);

        internal static Object Resolve(Type type, string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                Prefabs.TryGetValue(name, out var p);
                return p is GameObject g && type != typeof(GameObject) ? g.GetComponent(type) : p;
            }
            var key = (typeof(ScriptableObject).IsAssignableFrom(type) ? "" : type.Name + "/") + name;
            if (loaded.TryGetValue(key, out var found) && type.IsInstanceOfType(found)) return found;
            if (!typeof(ScriptableObject).IsAssignableFrom(type))
            {
                var blank = (Object)Activator.CreateInstance(type, true);
                blank.name = name;
                return loaded[key] = blank;
            }
            var file = Directory.Exists(Root) ? Directory.GetDirectories(Root).Select(d => Path.Combine(d, name + ".json"))
                .FirstOrDefault(f => File.Exists(f) && type.IsAssignableFrom(TypeNamed(Path.GetFileName(Path.GetDirectoryName(f))))) : null;
            if (file == null) { Debug.LogWarning($"Data asset '{name}' of type {type.Name} is missing."); return null; }
            var so = (ScriptableObject)Activator.CreateInstance(TypeNamed(Path.GetFileName(Path.GetDirectoryName(file))), true);
            so.name = name;
            loaded[key] = so;
            Engine.FillDefaults(so);
            UnitySerializer.Populate(File.ReadAllText(file), so);
            Engine.Call(so, "Awake");
            Engine.Call(so, "OnEnable");
            return so;
        }

        static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();
        static Type TypeNamed(string name)
        {
            if (types.TryGetValue(name, out var t)) return t;
            t = AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => { try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(x => x != null); } })
                .FirstOrDefault(x => x.Name == name && typeof(ScriptableObject).IsAssignableFrom(x));
            return types[name] = t;
        }
    }
}
