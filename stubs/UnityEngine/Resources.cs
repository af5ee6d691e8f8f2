// Stand-in for UnityEngine.Resources: Sprites and TextAssets from files under the output's Resources folder.
using System;
using System.IO;

namespace UnityEngine
{
    public class Sprite : Object { }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public static class Resources
    {
        public static T Load<T>(string pPath) where T : Object
        {
            string full = Path.Combine(AppContext.BaseDirectory, "Resources", pPath);
            string dir = Path.GetDirectoryName(full);
            if (!Directory.Exists(dir)) return null;
            foreach (string file in Directory.GetFiles(dir, Path.GetFileName(full) + ".*"))
            {
                string ext = Path.GetExtension(file).ToLowerInvariant();
                if (typeof(T) == typeof(Sprite) && (ext == ".png" || ext == ".jpg")) return (T)(Object)new Sprite { name = Path.GetFileName(pPath) };
                if (typeof(T) == typeof(TextAsset)) return (T)(Object)new TextAsset { name = Path.GetFileName(pPath), text = File.ReadAllText(file) };
            }
            return null;
        }
    }
}
