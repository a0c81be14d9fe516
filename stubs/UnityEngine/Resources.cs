// Stands in for Unity's assets: Resources (read from files), TextAsset, AudioClip, AudioSource, Texture2D, Sprite, SpriteRenderer.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;

        public void Play() => EngineLoop.Log("Sound: " + (clip == null ? "none" : clip.name));
    }

    public class Texture2D : Object
    {
        public int width { get; }

        public int height { get; }

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }

        public Rect rect { get; private set; }

        public float pixelsPerUnit => 100f;

        public Bounds bounds => new Bounds { size = new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0) };

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture, rect = rect };
    }

    public class SpriteRenderer : Component
    {
        public bool enabled { get; set; } = true;

        public Sprite sprite { get; set; }

        public Color color { get; set; } = Color.white;
    }

    /// <summary>Assets under Path.Combine(AppContext.BaseDirectory, "Resources"), found by path without extension.</summary>
    public static class Resources
    {
        private static string Root => Path.Combine(AppContext.BaseDirectory, "Resources");

        private static string FindFile(string path, params string[] extensions)
        {
            foreach (string ext in extensions)
            {
                string file = Path.Combine(Root, path + ext);
                if (File.Exists(file)) return file;
            }
            return null;
        }

        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));

        private static Object Load(string path, Type type)
        {
            string name = Path.GetFileName(path);
            if (type == typeof(TextAsset))
            {
                string file = FindFile(path, ".txt");
                if (file == null) return null;
                return new TextAsset { nameValue = name, text = File.ReadAllText(file) };
            }
            if (type == typeof(AudioClip))
            {
                return FindFile(path, ".wav") == null ? null : new AudioClip { nameValue = name };
            }
            return null;
        }

        // Size from the PNG's IHDR chunk (width and height big-endian at bytes 16 and 20); no decoding needed.
        private static Texture2D LoadTexture(string path)
        {
            string file = FindFile(path, ".png");
            if (file == null) return null;
            byte[] png = File.ReadAllBytes(file);
            int width = (png[16] << 24) | (png[17] << 16) | (png[18] << 8) | png[19];
            int height = (png[20] << 24) | (png[21] << 16) | (png[22] << 8) | png[23];
            return new Texture2D(width, height) { nameValue = Path.GetFileName(path) };
        }

        /// <summary>For Sprite: the sheet sliced into square cells (side = smaller of width and height), left to right, top to bottom, named "file_n".</summary>
        public static T[] LoadAll<T>(string path) where T : Object
        {
            Texture2D texture = LoadTexture(path);
            if (texture == null) return new T[0];
            int cell = Math.Min(texture.width, texture.height);
            List<T> sprites = new List<T>();
            for (int row = 0; row < texture.height / cell; row++)
            {
                for (int col = 0; col < texture.width / cell; col++)
                {
                    Sprite s = Sprite.Create(texture, new Rect(col * cell, texture.height - (row + 1) * cell, cell, cell), new Vector2(0.5f, 0.5f));
                    s.nameValue = texture.name + "_" + sprites.Count;
                    sprites.Add((T)(Object)s);
                }
            }
            return sprites.ToArray();
        }

        /// <summary>Unity frees the asset's memory and reloads it on next use; the object stays valid, so nothing to do here.</summary>
        public static void UnloadAsset(Object assetToUnload) { }
    }
}
