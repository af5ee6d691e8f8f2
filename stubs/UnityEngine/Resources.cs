// Stand-in for UnityEngine.Resources: Sprites from image files under the output's Resources folder.
using System;
using System.IO;

namespace UnityEngine
{
    public class Sprite : Object { }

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
                // Only Sprite loads succeed; any other type gives null here.
                if (typeof(T) == typeof(Sprite) && (ext == ".png" || ext == ".jpg")) return (T)(Object)new Sprite { name = Path.GetFileName(pPath) };
            }
            return null;
        }
    }
}
