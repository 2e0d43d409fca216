// Stand-in for UnityEngine.Resources (Unity engine): assets the start registers, and the data files that ship
// with the game (src/Assets/Resources, copied beside the build): text files load as TextAsset, .png as a blank Sprite.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Resources
    {
        private static readonly Dictionary<string, Object> s_Registered = new Dictionary<string, Object>();
        private static readonly Dictionary<string, Object> s_Loaded = new Dictionary<string, Object>();

        internal static string Root = Path.Combine(AppContext.BaseDirectory, "Resources");

        internal static void Register(string path, Object asset) => s_Registered[path] = asset;

        internal static void Clear()
        {
            s_Registered.Clear();
            s_Loaded.Clear();
        }

        private static Object LoadFile(string file)
        {
            if (s_Loaded.TryGetValue(file, out Object asset)) return asset;
            string name = Path.GetFileNameWithoutExtension(file);
            // A .png becomes a Sprite holding only its name, with no texture or pixels, unlike
            // Unity, which loads the imported image; every other file is read whole as text into a
            // TextAsset.
            asset = Path.GetExtension(file).ToLowerInvariant() == ".png"
                ? new Sprite { name = name }
                : new TextAsset(File.ReadAllText(file)) { name = name };
            return s_Loaded[file] = asset;
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            if (s_Registered.TryGetValue(path, out Object registered) && systemTypeInstance.IsInstanceOfType(registered)) return registered;
            string dir = Path.Combine(Root, Path.GetDirectoryName(path) ?? "");
            if (!Directory.Exists(dir)) return null;
            return Directory.GetFiles(dir, Path.GetFileName(path) + ".*").OrderBy(f => f, StringComparer.Ordinal)
                .Select(LoadFile).FirstOrDefault(systemTypeInstance.IsInstanceOfType);
        }

        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));

        public static Object[] LoadAll(string path, Type systemTypeInstance)
        {
            string prefix = path.TrimEnd('/');
            var found = s_Registered.Where(kv => kv.Key.StartsWith(prefix + "/") || kv.Key == prefix)
                .OrderBy(kv => kv.Key, StringComparer.Ordinal).Select(kv => kv.Value).ToList();
            string dir = Path.Combine(Root, prefix);
            if (Directory.Exists(dir))
                found.AddRange(Directory.GetFiles(dir, "*", SearchOption.AllDirectories).OrderBy(f => f, StringComparer.Ordinal).Select(LoadFile));
            return found.Where(systemTypeInstance.IsInstanceOfType).ToArray();
        }

        public static T[] LoadAll<T>(string path) where T : Object => LoadAll(path, typeof(T)).Cast<T>().ToArray();
    }
}
