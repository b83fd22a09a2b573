// Stand-in for the game engine's Resources, PlayerPrefs and Debug (UnityEngine): prefabs the host
// registered, text files from the host's data folder, an in-memory/plain-file save store and a log.
// Plain working replacement, not the vendor's code.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class Resources
    {
        internal static Dictionary<string, Object> registered = new Dictionary<string, Object>();
        internal static Dictionary<string, Object> cache = new Dictionary<string, Object>();
        private static readonly string[] textExtensions = { ".csv", ".txt", ".json", ".bytes" };

        // A registered prefab, else a text asset from the data folder, else a blank placeholder object.
        public static Object Load(string path)
        {
            Object found;
            if (registered.TryGetValue(path, out found))
                return found;
            TextAsset text = LoadText(path);
            if (text != null)
                return text;
            // Unity returns null for a path it cannot load; this stub returns a blank GameObject
            // instead, so a missing asset never shows up as null.
            return Placeholder(path);
        }

        // Blank asset object for missing art, one per path.
        private static GameObject Placeholder(string path)
        {
            string key = "GameObject:" + path;
            Object found;
            if (!cache.TryGetValue(key, out found))
            {
                GameObject placeholder = new GameObject(ShortName(path));
                placeholder.assetRoot = true;
                found = placeholder;
                cache[key] = found;
            }
            return (GameObject)found;
        }

        public static T Load<T>(string path) where T : Object
        {
            Object found;
            if (registered.TryGetValue(path, out found))
            {
                if (found is T)
                    return (T)found;
                if (found is GameObject && typeof(Component).IsAssignableFrom(typeof(T)))
                {
                    T part = ((GameObject)found).GetComponent<T>();
                    if (part != null)
                        return part;
                }
            }
            if (typeof(T) == typeof(Object))
                return (T)Load(path);
            if (typeof(T) == typeof(TextAsset))
            {
                TextAsset text = LoadText(path);
                if (text != null)
                    return (T)(Object)text;
            }
            // Missing prefabs, components and other asset types are made up from here on, cached
            // per type and path: a placeholder object, a component on a new asset-root holder, or
            // a fresh instance. Unity's Resources.Load<T> returns null instead.
            if (typeof(T) == typeof(GameObject))
                return (T)(Object)Placeholder(path);
            string key = typeof(T).FullName + ":" + path;
            if (!cache.TryGetValue(key, out found))
            {
                if (typeof(Component).IsAssignableFrom(typeof(T)))
                {
                    GameObject holder = new GameObject(ShortName(path));
                    holder.assetRoot = true;
                    found = holder.AddComponent(typeof(T));
                }
                else
                {
                    found = (Object)Activator.CreateInstance(typeof(T), true);
                    found.name = ShortName(path);
                }
                cache[key] = found;
            }
            return (T)found;
        }

        private static TextAsset LoadText(string path)
        {
            string key = "TextAsset:" + path;
            Object cached;
            if (cache.TryGetValue(key, out cached))
                return (TextAsset)cached;
            if (string.IsNullOrEmpty(EngineHost.DataFolder))
                return null;
            foreach (string ext in textExtensions)
            {
                string file = Path.Combine(EngineHost.DataFolder, path + ext);
                if (File.Exists(file))
                {
                    TextAsset asset = new TextAsset();
                    asset.name = ShortName(path);
                    asset.text = File.ReadAllText(file);
                    cache[key] = asset;
                    return asset;
                }
            }
            return null;
        }

        // Loaded assets are named after the last part of their path, as the engine names them.
        private static string ShortName(string path)
        {
            int slash = path.LastIndexOf('/');
            return slash < 0 ? path : path.Substring(slash + 1);
        }
    }

    // Save store: kept in memory; when the host names a file, loaded from it and written by Save()
    // as lines "key<TAB>type<TAB>value" (tabs, newlines and backslashes escaped).
    public static class PlayerPrefs
    {
        private static Dictionary<string, object> values = new Dictionary<string, object>();

        public static void SetInt(string key, int value) { values[key] = value; }
        public static void SetFloat(string key, float value) { values[key] = value; }
        public static void SetString(string key, string value) { values[key] = value ?? ""; }

        public static int GetInt(string key, int defaultValue = 0)
        {
            object v;
            return values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue;
        }

        public static float GetFloat(string key, float defaultValue = 0f)
        {
            object v;
            return values.TryGetValue(key, out v) && v is float ? (float)v : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            object v;
            return values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue;
        }

        public static bool HasKey(string key) { return values.ContainsKey(key); }
        public static void DeleteAll() { values.Clear(); }

        public static void Save()
        {
            string file = EngineHost.PrefsFile;
            if (string.IsNullOrEmpty(file))
                return;
            StringBuilder sb = new StringBuilder();
            foreach (KeyValuePair<string, object> kv in values)
            {
                string type = kv.Value is int ? "int" : (kv.Value is float ? "float" : "string");
                string text = kv.Value is float
                    ? ((float)kv.Value).ToString("R", CultureInfo.InvariantCulture)
                    : Convert.ToString(kv.Value, CultureInfo.InvariantCulture);
                sb.Append(Escape(kv.Key)).Append('\t').Append(type).Append('\t').Append(Escape(text)).Append('\n');
            }
            File.WriteAllText(file, sb.ToString());
        }

        // Replaces the memory with the host's file when that file exists.
        internal static void Load()
        {
            string file = EngineHost.PrefsFile;
            if (string.IsNullOrEmpty(file) || !File.Exists(file))
                return;
            values.Clear();
            foreach (string line in File.ReadAllLines(file))
            {
                string[] parts = line.Split('\t');
                if (parts.Length != 3)
                    continue;
                string key = Unescape(parts[0]);
                string text = Unescape(parts[2]);
                if (parts[1] == "int")
                    values[key] = int.Parse(text, CultureInfo.InvariantCulture);
                else if (parts[1] == "float")
                    values[key] = float.Parse(text, CultureInfo.InvariantCulture);
                else
                    values[key] = text;
            }
        }

        private static string Escape(string s)
        {
            return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
        }

        private static string Unescape(string s)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                char c = s[i];
                if (c == '\\' && i + 1 < s.Length)
                {
                    char n = s[++i];
                    sb.Append(n == 't' ? '\t' : n == 'n' ? '\n' : n == 'r' ? '\r' : n);
                }
                else
                {
                    sb.Append(c);
                }
            }
            return sb.ToString();
        }
    }

    // Every line goes to the host's log (EngineHost.Log and EngineHost.LogSink).
    public static class Debug
    {
        public static void Log(object message)
        {
            EngineCore.Emit(Text(message));
        }

        public static void LogWarning(object message)
        {
            // Unity marks warnings and errors by log type; this stub adds a text prefix to the
            // line instead.
            EngineCore.Emit("[warning] " + Text(message));
        }

        public static void LogError(object message)
        {
            EngineCore.Emit("[error] " + Text(message));
        }

        private static string Text(object message)
        {
            return message == null ? "Null" : message.ToString();
        }
    }
}
