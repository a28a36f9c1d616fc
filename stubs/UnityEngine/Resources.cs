// Stand-in for the engine's Resources, JsonUtility and PlayerPrefs: files from the Resources folder
// beside the program, JSON through Newtonsoft.Json, preferences in memory.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    /// <summary>
    /// .json/.txt give a TextAsset (or fill a ScriptableObject when one is asked for), .png a Texture2D
    /// (or a Sprite), .physicsMaterial2D a PhysicsMaterial2D.
    /// </summary>
    public static class Resources
    {
        private static string Root { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

        public static Object Load(string path)
        {
            return Load<Object>(path);
        }

        public static T Load<T>(string path) where T : Object
        {
            string dir = Path.Combine(Root, Path.GetDirectoryName(path) ?? "");
            string name = Path.GetFileName(path);
            if (!Directory.Exists(dir))
            {
                return null;
            }
            return Directory.GetFiles(dir).OrderBy(f => f, StringComparer.Ordinal)
                .Where(f => string.Equals(Path.GetFileNameWithoutExtension(f), name, StringComparison.OrdinalIgnoreCase))
                .Select(f => FromFile(f, typeof(T)) as T).FirstOrDefault(o => o != null);
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            string dir = Path.Combine(Root, path);
            if (!Directory.Exists(dir))
            {
                return new T[0];
            }
            return Directory.GetFiles(dir, "*", SearchOption.AllDirectories).OrderBy(f => f, StringComparer.Ordinal)
                .Select(f => FromFile(f, typeof(T)) as T).Where(o => o != null).ToArray();
        }

        private static Object FromFile(string file, Type wanted)
        {
            string ext = Path.GetExtension(file).ToLowerInvariant();
            Object o = null;
            // No image is read: a .png gives an empty Texture2D, or a Sprite with fixed 1 by 1
            // bounds. Unity imports the picture's pixels and size.
            if (ext == ".png")
            {
                o = wanted == typeof(Sprite) ? new Sprite() : new Texture2D();
            }
            else if (ext == ".physicsmaterial2d")
            {
                o = new PhysicsMaterial2D();
                JsonUtility.FromJsonOverwrite(File.ReadAllText(file), o);
            }
            else if (ext == ".json" || ext == ".txt")
            {
                if (typeof(ScriptableObject).IsAssignableFrom(wanted))
                {
                    o = ScriptableObject.CreateInstance(wanted);
                    JsonUtility.FromJsonOverwrite(File.ReadAllText(file), o);
                }
                else
                {
                    o = new TextAsset(File.ReadAllText(file));
                }
            }
            if (o == null || !wanted.IsInstanceOfType(o))
            {
                return null;
            }
            o.name = Path.GetFileNameWithoutExtension(file);
            return o;
        }
    }

    /// <summary>
    /// Reads the fields the engine serializes: public ones and [SerializeField] ones (private fields of
    /// base classes too), no properties; enums as numbers.
    /// </summary>
    public static class JsonUtility
    {
        private static readonly JsonSerializerSettings settings = new JsonSerializerSettings
        {
            ContractResolver = new FieldsResolver(),
            ObjectCreationHandling = ObjectCreationHandling.Replace
        };

        public static T FromJson<T>(string json)
        {
            return JsonConvert.DeserializeObject<T>(json, settings);
        }

        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            JsonConvert.PopulateObject(json, objectToOverwrite, settings);
        }

        private class FieldsResolver : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type objectType)
            {
                var members = new List<MemberInfo>();
                for (Type t = objectType; t != null && t != typeof(object); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        // Unlike Unity, a public field marked [NonSerialized] is still filled
                        // here, and a field of a custom class type needs no [Serializable] to be
                        // read.
                        if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsInitOnly)
                        {
                            members.Add(f);
                        }
                    }
                }
                return members;
            }

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                JsonProperty property = base.CreateProperty(member, memberSerialization);
                property.Readable = true;
                property.Writable = true;
                return property;
            }
        }
    }

    /// <summary>In memory; EngineLoop.Reset keeps them (DeleteAll clears them).</summary>
    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static int GetInt(string key, int defaultValue) { return Get(key, defaultValue); }
        public static string GetString(string key, string defaultValue) { return Get(key, defaultValue); }
        public static void SetInt(string key, int value) { values[key] = value; }
        public static void SetString(string key, string value) { values[key] = value; }
        public static void DeleteAll() { values.Clear(); }

        private static T Get<T>(string key, T defaultValue)
        {
            object value;
            return values.TryGetValue(key, out value) && value is T found ? found : defaultValue;
        }
    }
}
