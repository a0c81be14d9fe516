// Stands in for Unity's platform side: Application, Screen, Camera, Debug, QualitySettings, PlayerPrefs, JsonUtility.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;

namespace UnityEngine
{
    public enum SystemLanguage
    {
        Dutch,
        English,
        French,
        German,
        Portuguese,
        Russian,
        Spanish
    }

    public static class Application
    {
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
                // Unity chooses this folder per platform. Here it comes from
                // UNITY_PERSISTENT_DATA_PATH, or else an Einstein folder under local application
                // data, created on every read.
                if (string.IsNullOrEmpty(path)) path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Einstein");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static string identifier => "com.puzzlecloud.einstein";

        public static SystemLanguage systemLanguage
        {
            get
            {
                string lang = Environment.GetEnvironmentVariable("LANG") ?? "";
                string code = lang.Length >= 2 ? lang.Substring(0, 2).ToLowerInvariant() : "";
                // Only seven languages exist in this stub, and any other LANG prefix or none gives
                // English; Unity reports the system's language, which may be another one or
                // Unknown.
                switch (code)
                {
                    case "pt": return SystemLanguage.Portuguese;
                    case "es": return SystemLanguage.Spanish;
                    case "fr": return SystemLanguage.French;
                    case "nl": return SystemLanguage.Dutch;
                    case "ru": return SystemLanguage.Russian;
                    case "de": return SystemLanguage.German;
                    default: return SystemLanguage.English;
                }
            }
        }

        public static int targetFrameRate { get; set; } = -1;

        public static void OpenURL(string url) => EngineLoop.Log("OpenURL: " + url);

        public static void Quit() => EngineLoop.QuitRequested = true;
    }

    public static class QualitySettings
    {
        public static int vSyncCount { get; set; }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1080 by 1920 and 420 dpi here; Unity reports the real screen.
        /// </summary>
        public static int width => 1080;

        public static int height => 1920;

        public static float dpi => 420f;
    }

    public static class Debug
    {
        /// <summary>
        /// Always false here; Unity reports whether it is a development build.
        /// </summary>
        public static bool isDebugBuild => false;

        public static void Log(object message) => EngineLoop.Log(message?.ToString() ?? "Null");

        public static void LogException(Exception exception) => EngineLoop.LogException(exception);
    }

    /// <summary>Orthographic camera; screen pixels have their origin bottom-left.</summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;

        public static Camera main
        {
            get
            {
                // Returns the first enabled camera on an active object whatever its tag; Unity's
                // Camera.main looks only at cameras tagged MainCamera.
                foreach (GameObject go in EngineLoop.AllObjects)
                {
                    if (!go.InScene || !go.activeInHierarchy) continue;
                    Camera cam = go.GetComponent<Camera>();
                    if (cam != null && cam.enabled) return cam;
                }
                return null;
            }
        }

        private float UnitsPerPixel => 2f * orthographicSize / Screen.height;

        public Vector3 ScreenToWorldPoint(Vector3 screen)
        {
            Vector3 cam = transform.position;
            return new Vector3(cam.x + (screen.x - Screen.width / 2f) * UnitsPerPixel, cam.y + (screen.y - Screen.height / 2f) * UnitsPerPixel, cam.z + screen.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 world)
        {
            Vector3 cam = transform.position;
            return new Vector3((world.x - cam.x) / UnitsPerPixel + Screen.width / 2f, (world.y - cam.y) / UnitsPerPixel + Screen.height / 2f, world.z - cam.z);
        }
    }

    /// <summary>Kept in persistentDataPath/PlayerPrefs.json, written at each change.</summary>
    public static class PlayerPrefs
    {
        private class Store
        {
            public Dictionary<string, int> ints = new Dictionary<string, int>();
            public Dictionary<string, string> strings = new Dictionary<string, string>();
        }

        private static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };
        private static Store store;
        private static string storePath;

        private static Store Data
        {
            get
            {
                string path = Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
                if (store == null || path != storePath)
                {
                    storePath = path;
                    store = File.Exists(path) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(path), options) : new Store();
                }
                return store;
            }
        }

        internal static void Forget() => store = null;

        private static void Set<T>(Dictionary<string, T> table, string key, T value)
        {
            DeleteFromAll(key);
            table[key] = value;
            // Every set rewrites the whole file at once; Unity keeps changes in memory until Save
            // or quit.
            Save();
        }

        private static void DeleteFromAll(string key)
        {
            Data.ints.Remove(key);
            Data.strings.Remove(key);
        }

        public static int GetInt(string key, int defaultValue = 0) => Data.ints.TryGetValue(key, out int v) ? v : defaultValue;

        public static void SetInt(string key, int value) => Set(Data.ints, key, value);

        public static string GetString(string key, string defaultValue = "") => Data.strings.TryGetValue(key, out string v) ? v : defaultValue;

        public static void SetString(string key, string value) => Set(Data.strings, key, value);

        public static bool HasKey(string key) => Data.ints.ContainsKey(key) || Data.strings.ContainsKey(key);

        public static void DeleteAll()
        {
            store = new Store();
            Save();
        }

        public static void Save() => File.WriteAllText(Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"), JsonSerializer.Serialize(Data, options));
    }

    /// <summary>Public fields only, as Unity's serializer (properties are left out).</summary>
    public static class JsonUtility
    {
        private static readonly JsonSerializerOptions options = new JsonSerializerOptions
        {
            IncludeFields = true,
            TypeInfoResolver = new DefaultJsonTypeInfoResolver { Modifiers = { FieldsOnly } }
        };

        private static void FieldsOnly(JsonTypeInfo info)
        {
            if (info.Kind != JsonTypeInfoKind.Object) return;
            for (int i = info.Properties.Count - 1; i >= 0; i--)
            {
                if (info.Properties[i].AttributeProvider is PropertyInfo) info.Properties.RemoveAt(i);
            }
        }

        public static string ToJson(object obj) => obj == null ? "" : JsonSerializer.Serialize(obj, obj.GetType(), options);

        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, options);
    }
}
