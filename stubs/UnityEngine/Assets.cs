// Stand-in for UnityEngine (the Unity host): assets and Resources.Load. Art, sound and prefabs are not shipped:
// a load answers a blank placeholder of the asked type (a TextAsset reads its file when the project ships one).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public class Texture : Object
    {
        public int width { get; internal set; }
        public int height { get; internal set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public class Sprite : Object
    {
        public Rect rect { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            return new Sprite { rect = rect, name = texture.name };
        }
    }

    public class AudioClip : Object
    {
        internal float m_length;    // seconds; a blank clip has none
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; } = "";
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, Object> s_cache = new Dictionary<string, Object>();

        // without a type: the type of the shipped file of that name, else a prefab
        public static Object Load(string path) { return Load(path, null); }

        /// <summary>
        /// Unity's Load gives null for a path with no asset, but this one always builds a
        /// placeholder for it, cached by path and type.
        /// </summary>
        public static Object Load(string path, Type systemTypeInstance)
        {
            string key = path + "|" + systemTypeInstance;
            if (s_cache.TryGetValue(key, out Object found)) return found;
            string file = FindFile(path);
            Type type = systemTypeInstance ?? TypeOfFile(file);
            Object asset = type == typeof(GameObject) && Engine.s_prefabs.TryGetValue(path, out SceneObject[] table)
                ? Engine.MakePrefab(path.Substring(path.LastIndexOf('/') + 1), table)
                : Make(path.Substring(path.LastIndexOf('/') + 1), type, file);
            s_cache[key] = asset;
            return asset;
        }

        // Unity frees what nothing uses; here the placeholders are forgotten
        public static void UnloadUnusedAssets()
        {
            s_cache.Clear();
        }

        static string FindFile(string path)
        {
            string dir = Path.Combine(Application.dataPath, "Resources", Path.GetDirectoryName(path) ?? "");
            if (!Directory.Exists(dir)) return null;
            // The file is chosen by name alone, not by the asked type. With x.png and x.txt side
            // by side either may be read, whereas Unity returns the asset that matches the type.
            foreach (string f in Directory.GetFiles(dir, Path.GetFileName(path) + ".*")) return f;
            return null;
        }

        static Type TypeOfFile(string file)
        {
            switch (file == null ? "" : Path.GetExtension(file).ToLowerInvariant())
            {
                case ".txt": case ".bytes": case ".json": case ".xml": case ".csv": return typeof(TextAsset);
                case ".png": case ".jpg": case ".jpeg": return typeof(Texture2D);
                case ".mp3": case ".wav": case ".ogg": return typeof(AudioClip);
                default: return typeof(GameObject);
            }
        }

        static Object Make(string name, Type type, string file)
        {
            Object asset;
            if (type == typeof(GameObject) || type == typeof(Object)) asset = Engine.MakeAsset(name);
            else if (type == typeof(Texture2D) || type == typeof(Texture)) asset = new Texture2D(0, 0);
            else if (type == typeof(Sprite)) asset = Sprite.Create(new Texture2D(0, 0), new Rect(0, 0, 0, 0), new Vector2(0.5f, 0.5f), 100);
            else if (type == typeof(AudioClip)) asset = new AudioClip();
            else if (type == typeof(TextAsset))
                asset = new TextAsset { text = file != null && Path.GetExtension(file) != ".bytes" ? File.ReadAllText(file) : "" };
            else if (typeof(Component).IsAssignableFrom(type) && !type.IsAbstract)
            {
                // a prefab carrying that component, its serialized references filled
                GameObject go = Engine.MakeAsset(name);
                Component c = go.AddComponent(type);
                Engine.Fill(c, 0);
                return c;
            }
            else return null;
            asset.name = name;
            return asset;
        }
    }
}
