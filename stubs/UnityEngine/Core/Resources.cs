// Stand-in for UnityEngine's Resources and TextAsset: assets the host registered, text files from
// Resources/ beside the assemblies, else a blank placeholder GameObject.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        byte[] _bytes;

        public TextAsset() : this("") { }
        public TextAsset(string text) { _bytes = Encoding.UTF8.GetBytes(text); }
        internal TextAsset(byte[] bytes) { _bytes = bytes; }

        public string text { get { return Encoding.UTF8.GetString(_bytes); } }
        public byte[] bytes { get { return _bytes; } }

        public override string ToString() { return text; }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> _registered = new Dictionary<string, Object>();
        static readonly Dictionary<string, Object> _loaded = new Dictionary<string, Object>();
        static readonly string[] _textExtensions = { ".txt", ".json", ".bytes" };

        public static void Register(string path, Object asset) { _registered[path] = asset; }

        public static Object Load(string path) { return Load(path, typeof(Object)); }

        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

        public static Object Load(string path, Type systemTypeInstance)
        {
            Object asset;
            if (_registered.TryGetValue(path, out asset) && asset)
            {
                if (systemTypeInstance.IsInstanceOfType(asset)) return asset;
                GameObject go = asset as GameObject;
                if (go && typeof(Component).IsAssignableFrom(systemTypeInstance)) return go.GetComponent(systemTypeInstance);
                return null;
            }
            if (systemTypeInstance == typeof(Object) || systemTypeInstance == typeof(TextAsset))
            {
                TextAsset text = LoadText(path);
                if (text) return text;
            }
            if (systemTypeInstance != typeof(Object) && systemTypeInstance != typeof(GameObject)) return null;
            // A path with nothing behind it gives a new inactive GameObject named after the path,
            // cached per path, while Unity's Resources.Load returns null for a missing asset.
            if (!_loaded.TryGetValue(path, out asset) || !asset)
            {
                GameObject placeholder = new GameObject(path);
                placeholder.SetActive(false);
                _loaded[path] = asset = placeholder;
            }
            return asset;
        }

        static TextAsset LoadText(string path)
        {
            Object cached;
            if (_loaded.TryGetValue(path, out cached) && cached is TextAsset && cached) return (TextAsset)cached;
            foreach (string ext in _textExtensions)
            {
                string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ext);
                if (!File.Exists(file)) continue;
                TextAsset text = new TextAsset(File.ReadAllBytes(file));
                text.name = Path.GetFileName(path);
                _loaded[path] = text;
                return text;
            }
            return null;
        }

        internal static void Reset()
        {
            _registered.Clear();
            _loaded.Clear();
        }
    }
}
