// Stand-in for UnityEngine's Resources (Unity is not available here): loads Resources/<path>.* beside the program; the file's extension gives the asset.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, WeakReference<Object>> cache = new Dictionary<string, WeakReference<Object>>();
        static readonly string[] text = { ".txt", ".json", ".xml", ".csv", ".bytes" }, image = { ".png", ".jpg" }, audio = { ".wav", ".ogg", ".mp3" };

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

        // As in Unity, the path is matched without regard to case.
        public static Object Load(string path, Type type)
        {
            string[] parts = path.Split('/');
            string folder = Path.Combine(AppContext.BaseDirectory, "Resources"), name = parts[parts.Length - 1];
            for (int i = 0; i < parts.Length - 1 && folder != null; i++)
                folder = Directory.Exists(folder) ? Directory.GetDirectories(folder).FirstOrDefault(d => string.Equals(Path.GetFileName(d), parts[i], StringComparison.OrdinalIgnoreCase)) : null;
            if (folder == null || !Directory.Exists(folder) || name.Length == 0) return null;
            foreach (string file in Directory.GetFiles(folder).OrderBy(f => f, StringComparer.Ordinal))
            {
                if (!string.Equals(Path.GetFileNameWithoutExtension(file), name, StringComparison.OrdinalIgnoreCase)) continue;
                string ext = Path.GetExtension(file).ToLowerInvariant();
                Type kind = text.Contains(ext) ? typeof(TextAsset)
                    : image.Contains(ext) ? (type == typeof(Sprite) ? typeof(Sprite) : typeof(Texture2D))
                    : ext == ".prefab" ? typeof(GameObject)
                    : audio.Contains(ext) ? typeof(AudioClip)
                    : ext == ".controller" ? typeof(RuntimeAnimatorController) : null;
                if (kind != null && type.IsAssignableFrom(kind)) return Cached(file, kind);
            }
            return null;
        }

        static Object Cached(string file, Type kind)
        {
            string key = kind.Name + ":" + file;
            WeakReference<Object> entry;
            Object asset;
            if (cache.TryGetValue(key, out entry) && entry.TryGetTarget(out asset) && asset != null) return asset;
            string name = Path.GetFileNameWithoutExtension(file);
            if (kind == typeof(TextAsset)) asset = new TextAsset(File.ReadAllBytes(file));
            else if (kind == typeof(Texture2D)) asset = Texture2D.FromImageFile(file);
            else if (kind == typeof(Sprite))
            {
                Texture2D texture = (Texture2D)Cached(file, typeof(Texture2D));
                asset = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
            }
            else if (kind == typeof(GameObject))
            {
                asset = GameObject.CreateAsset(name);
                new Facts(File.ReadAllLines(file)).BuildPrefab((GameObject)asset);
            }
            else if (kind == typeof(RuntimeAnimatorController)) asset = new RuntimeAnimatorController { events = File.ReadAllLines(file) };
            else asset = (Object)Activator.CreateInstance(kind);
            asset.name = name;
            cache[key] = new WeakReference<Object>(asset);
            return asset;
        }

        // Assets that nothing references any more are dropped; a later Load reads the file again.
        public static AsyncOperation UnloadUnusedAssets()
        {
            GC.Collect();
            Object asset;
            foreach (string key in cache.Keys.ToList())
                if (!cache[key].TryGetTarget(out asset)) cache.Remove(key);
            // The returned operation is already done; in Unity it completes over later frames.
            return new AsyncOperation { isDone = true };
        }
    }
}
