// Stand-in for Unity's services: Time (simulated), Debug (console), Application, Input (no touch device),
// PlayerPrefs (a file in the folder named by GAME_SAVE_DIR), JsonUtility (System.Text.Json with Unity's rules),
// Resources (TextAssets from Resources/, prefabs from the host's builders, blank art otherwise) and the art types.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledTime { get; private set; }
        public static int frameCount { get; private set; }
        public static float timeScale { get; set; } = 1f;

        internal static void Advance(float dt)
        {
            deltaTime = dt * timeScale;
            unscaledTime += dt;
            time += deltaTime;
            frameCount++;
        }
        internal static void Reset() { time = deltaTime = unscaledTime = 0; frameCount = 0; timeScale = 1f; }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
    }

    public enum RuntimePlatform { Android, IPhonePlayer, OSXPlayer }
    public enum SystemLanguage { English, Vietnamese }
    public enum ApplicationInstallMode { Store, Adhoc }

    public static class Application
    {
        /// <summary>
        /// Unity reports the real device; these values are fixed here, so each run looks like an
        /// English Android phone on version 1.0.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static string version { get { return "1.0"; } }
        public static string identifier { get { return "com.example.game"; } }
        public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }
        // A side-loaded install, as on a test phone.
        public static ApplicationInstallMode installMode { get { return ApplicationInstallMode.Adhoc; } }
        public static string installerName { get { return ""; } }
        public static string lastOpenedUrl;
        public static void OpenURL(string url) { lastOpenedUrl = url; Debug.Log("OpenURL: " + url); }
    }

    public static class Input
    {
        /// <summary>
        /// Unity reads real input; here the pointer stays at zero and no press or release ever
        /// happens.
        /// </summary>
        public static Vector3 mousePosition { get { return Vector3.zero; } }
        public static bool GetMouseButtonDown(int button) { return false; }
        public static bool GetMouseButtonUp(int button) { return false; }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, object> values;

        public static string Folder
        {
            get { return Environment.GetEnvironmentVariable("GAME_SAVE_DIR") is string d && d != "" ? d : Path.Combine(Directory.GetCurrentDirectory(), "save"); }
        }
        static string FilePath { get { return Path.Combine(Folder, "PlayerPrefs.json"); } }

        static Dictionary<string, object> Values
        {
            get { if (values == null) Reload(); return values; }
        }

        // Reads the save file again (a new run of the game on the same phone).
        public static void Reload()
        {
            values = new Dictionary<string, object>();
            if (!File.Exists(FilePath)) return;
            foreach (var p in JsonDocument.Parse(File.ReadAllText(FilePath)).RootElement.EnumerateObject())
            {
                JsonElement v = p.Value.GetProperty("v");
                switch (p.Value.GetProperty("t").GetString())
                {
                    case "i": values[p.Name] = v.GetInt32(); break;
                    default: values[p.Name] = v.GetString(); break;
                }
            }
        }

        public static void Save()
        {
            Directory.CreateDirectory(Folder);
            var doc = values?.ToDictionary(p => p.Key, p => new Dictionary<string, object>
            {
                ["t"] = p.Value is int ? "i" : "s", ["v"] = p.Value
            }) ?? new Dictionary<string, Dictionary<string, object>>();
            File.WriteAllText(FilePath, JsonSerializer.Serialize(doc));
        }

        /// <summary>
        /// Unity holds changes in memory until Save is called or the app quits; this stub rewrites
        /// the file on every set, so nothing is lost without a Save call.
        /// </summary>
        static void Set(string key, object value) { Values[key] = value; Save(); }
        static T Get<T>(string key, T fallback) { return Values.TryGetValue(key, out object v) && v is T t ? t : fallback; }

        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value ?? ""); }
        public static int GetInt(string key, int defaultValue = 0) { return Get(key, defaultValue); }
        public static string GetString(string key, string defaultValue = "") { return Get(key, defaultValue); }
        public static bool HasKey(string key) { return Values.ContainsKey(key); }
    }

    public static class JsonUtility
    {
        static readonly JsonSerializerOptions Options = new JsonSerializerOptions
        {
            IncludeFields = true,
            TypeInfoResolver = new DefaultJsonTypeInfoResolver { Modifiers = { UnityRules } }
        };
        static readonly JsonSerializerOptions Pretty = new JsonSerializerOptions(Options) { WriteIndented = true };

        // Only the fields Unity serializes: public or [SerializeField], not [NonSerialized]; no properties.
        static void UnityRules(JsonTypeInfo info)
        {
            // Dictionaries are not of the Object kind, so System.Text.Json writes them as usual,
            // whereas Unity's JsonUtility leaves dictionary fields out.
            if (info.Kind != JsonTypeInfoKind.Object || info.Type.Namespace == "System") return;
            info.Properties.Clear();
            for (Type t = info.Type; t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!Object.IsSerialized(f)) continue;
                    JsonPropertyInfo p = info.CreateJsonPropertyInfo(f.FieldType, f.Name);
                    p.Get = f.GetValue;
                    p.Set = f.SetValue;
                    info.Properties.Add(p);
                }
            }
            if (info.Type.IsClass) info.CreateObject = () => Object.NewInstance(info.Type);
        }

        public static string ToJson(object obj) { return ToJson(obj, false); }
        public static string ToJson(object obj, bool prettyPrint)
        {
            return obj == null ? "" : JsonSerializer.Serialize(obj, obj.GetType(), prettyPrint ? Pretty : Options);
        }
        public static T FromJson<T>(string json) { return (T)FromJson(json, typeof(T)); }
        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrEmpty(json)) return null;
            return JsonSerializer.Deserialize(json, type, Options);
        }
    }

    public static class Resources
    {
        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static Object Load(string path, Type type)
        {
            if (type.IsAssignableFrom(typeof(GameObject)))
            {
                GameObject prefab = EngineLoop.Prefab(path);
                if (prefab != null || type == typeof(GameObject)) return prefab;
            }
            if (type.IsAssignableFrom(typeof(TextAsset)))
            {
                foreach (string ext in new[] { ".json", ".txt", ".xml" })
                {
                    string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ext);
                    if (File.Exists(file)) return new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
                }
                if (type == typeof(TextAsset)) return null;
            }
            // Unity returns null for a missing asset; here any path that is neither a prefab nor a
            // text file gives a new blank object, so a wrong path still yields one.
            var art = (Object)Activator.CreateInstance(type == typeof(Object) ? typeof(Sprite) : type);
            art.name = Path.GetFileName(path);
            return art;
        }
    }

    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }
        public string text { get; private set; }
    }

    // Art is a blank placeholder.
    public class Texture : Object { public int width = 1, height = 1; }
    public class Texture2D : Texture { }
    public class Sprite : Object
    {
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite(); }
    }
    public class Font : Object { }
    public class AudioClip : Object { }
    public class AssetBundle : Object { }
}
