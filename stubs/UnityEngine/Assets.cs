// Stands in for Unity's engine: assets and Resources.Load (data files, registered prefabs, blank placeholders).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public string text { get; }
        public TextAsset(string text) { this.text = text; }
        public override string ToString() => text;
    }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public enum TextureFormat { ARGB32 = 5 }

    public class Texture2D : Texture
    {
        Color[] pixels = new Color[0];
        public Texture2D() { }
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            this.width = width;
            this.height = height;
            pixels = new Color[width * height];
        }
        public void SetPixel(int x, int y, Color color) => pixels[y * width + x] = color;
        public void Apply() { }
    }

    public class Sprite : Object { }
    public class Material : Object
    {
        public Color color = Color.white;
    }
    public class AudioClip : Object { }

    public static class Resources
    {
        internal static Dictionary<(string, Type), Object> cache = new Dictionary<(string, Type), Object>();

        public static Object Load(string path) => Load(path, typeof(Object));
        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

        public static Object Load(string path, Type systemTypeInstance)
        {
            Type type = systemTypeInstance;
            Player.LoadedResources.Add(path);
            if ((type == typeof(Object) || type == typeof(GameObject)) && Player.prefabs.TryGetValue(path, out var prefab)) return prefab;
            if (type == typeof(Object) || type == typeof(TextAsset))
            {
                // Only these three extensions are read as text here, whereas Unity also imports
                // .xml, .bytes, .yaml and other text files as TextAsset.
                foreach (var ext in new[] { ".txt", ".csv", ".json" })
                {
                    string file = Path.Combine(Player.ResourcesPath, path + ext);
                    if (File.Exists(file)) return new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
                }
                if (type == typeof(TextAsset)) return null;
                type = typeof(GameObject);
            }
            if (!cache.TryGetValue((path, type), out var o))
            {
                // A path with no asset still yields a blank object, cached per path and type,
                // whereas Unity's Resources.Load returns null.
                o = type == typeof(GameObject) ? Player.Prefab(new GameObject(path)) : (Object)Activator.CreateInstance(type, true);
                o.name = path;
                cache[(path, type)] = o;
            }
            return o;
        }
    }
}
