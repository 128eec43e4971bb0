// Stand-in for Unity's UnityEngine.Resources, TextAsset and Sprite (the engine can't be had here).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public static class Resources
    {
        internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        // Stand-in only: a prefab leaves the world for good and is marked active, so copies come out live.
        public static void Register(string path, Object asset)
        {
            if (asset is GameObject prefab)
            {
                foreach (var g in prefab.Subtree())
                {
                    g.inWorld = false;
                    Simulation.world.Remove(g);
                }
                prefab.activeSelfRef = true;
            }
            assets[path] = asset;
        }

        public static Object Load(string path) => Load(path, typeof(Object));

        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

        public static Object Load(string path, Type type)
        {
            if (assets.TryGetValue(path, out var asset) && type.IsInstanceOfType(asset))
            {
                return asset;
            }
            var full = Path.Combine(Application.dataPath, "Resources", path);
            var dir = Path.GetDirectoryName(full);
            var name = Path.GetFileName(full);
            // Unlike Unity, files are read from disk on each call, none are cached, and only
            // Sprite and TextAsset come from files; other types load only when registered.
            var file = Directory.Exists(dir) ? Directory.GetFiles(dir, name + ".*").FirstOrDefault() : null;
            if (file == null)
            {
                return null;
            }
            if (type == typeof(Sprite))
            {
                return new Sprite { name = name };
            }
            return type.IsAssignableFrom(typeof(TextAsset)) ? new TextAsset(File.ReadAllBytes(file)) { name = name } : null;
        }
    }

    public class TextAsset : Object
    {
        internal TextAsset(byte[] bytes)
        {
            this.bytes = bytes;
        }

        public byte[] bytes { get; }
        public string text => Encoding.UTF8.GetString(bytes);
    }

    // A blank placeholder: nothing is drawn.
    public class Sprite : Object
    {
    }
}
