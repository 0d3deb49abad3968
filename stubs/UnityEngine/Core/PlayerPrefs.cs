// Stand-in for the Unity engine: PlayerPrefs (a JSON file under persistentDataPath) and JsonUtility (over Newtonsoft.Json). Plain .NET, draws nothing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    // Read on first use; written by Save and on quit.
    public static class PlayerPrefs
    {
        class Store
        {
            public Dictionary<string, int> Ints = new Dictionary<string, int>();
            public Dictionary<string, string> Strings = new Dictionary<string, string>();
        }

        static Store s_Store;

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

        static Store Data
        {
            get
            {
                if (s_Store == null)
                    s_Store = (File.Exists(FilePath) ? JsonConvert.DeserializeObject<Store>(File.ReadAllText(FilePath)) : null) ?? new Store();
                return s_Store;
            }
        }

        public static bool HasKey(string key) { return Data.Ints.ContainsKey(key) || Data.Strings.ContainsKey(key); }

        public static int GetInt(string key, int defaultValue = 0)
        {
            int value;
            return Data.Ints.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            DeleteKey(key);
            Data.Ints[key] = value;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            string value;
            return Data.Strings.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            DeleteKey(key);
            Data.Strings[key] = value;
        }

        public static void DeleteKey(string key)
        {
            Data.Ints.Remove(key);
            Data.Strings.Remove(key);
        }

        public static void DeleteAll() { s_Store = new Store(); }

        public static void Save() { File.WriteAllText(FilePath, JsonConvert.SerializeObject(Data, Formatting.Indented)); }

        // Forgets unsaved changes; the file is read again on next use.
        internal static void Reset() { s_Store = null; }
    }

    // Fields Unity serializes (public or [SerializeField], of serializable types), no properties; enums as numbers.
    public static class JsonUtility
    {
        static readonly JsonSerializerSettings s_Settings = new JsonSerializerSettings { ContractResolver = new FieldResolver() };

        public static string ToJson(object obj, bool prettyPrint = false)
        {
            return obj == null ? "" : JsonConvert.SerializeObject(obj, prettyPrint ? Formatting.Indented : Formatting.None, s_Settings);
        }

        /// <summary>
        /// Newtonsoft also accepts a top-level array or primitive here, which Unity's FromJson does
        /// not support.
        /// </summary>
        public static T FromJson<T>(string json) { return JsonConvert.DeserializeObject<T>(json, s_Settings); }

        // Fields missing from the JSON keep their values; lists and arrays are replaced, not appended to.
        public static void FromJsonOverwrite(string json, object objectToOverwrite) { JsonConvert.PopulateObject(json, objectToOverwrite, s_Settings); }

        class FieldResolver : DefaultContractResolver
        {
            /// <summary>
            /// Fields holding UnityEngine.Object references are dropped from the JSON here, unlike
            /// Unity's JsonUtility, which writes them as instance IDs.
            /// </summary>
            protected override List<MemberInfo> GetSerializableMembers(Type type)
            {
                List<MemberInfo> fields = new List<MemberInfo>();
                for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (Object.IsSerialized(f) && !typeof(Object).IsAssignableFrom(f.FieldType)) fields.Add(f);
                return fields;
            }

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                JsonProperty p = base.CreateProperty(member, memberSerialization);
                p.Readable = p.Writable = true;
                if (typeof(IList).IsAssignableFrom(p.PropertyType)) p.ObjectCreationHandling = ObjectCreationHandling.Replace;
                return p;
            }
        }
    }
}
