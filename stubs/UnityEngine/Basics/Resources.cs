// Stand-in for the Unity engine: Resources and TextAsset; text assets are read from the Resources folder beside the program (not the real engine).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        private readonly byte[] m_Bytes;

        public TextAsset(string text)
        {
            m_Bytes = Encoding.UTF8.GetBytes(text ?? "");
        }

        private TextAsset(byte[] bytes)
        {
            m_Bytes = bytes;
        }

        public string text
        {
            get
            {
                string s = Encoding.UTF8.GetString(m_Bytes);
                return s.Length > 0 && s[0] == '\uFEFF' ? s.Substring(1) : s;
            }
        }

        public byte[] bytes { get { return (byte[])m_Bytes.Clone(); } }

        public override string ToString()
        {
            return text;
        }

        // The first file (by name) at <base>/Resources/<path>.<any extension>, else null.
        internal static TextAsset FromResourcesFolder(string path)
        {
            string full = Path.Combine(AppContext.BaseDirectory, "Resources", path.Replace('/', Path.DirectorySeparatorChar));
            string folder = Path.GetDirectoryName(full);
            string name = Path.GetFileName(full);
            if (!Directory.Exists(folder))
            {
                return null;
            }
            List<string> files = new List<string>();
            foreach (string file in Directory.GetFiles(folder))
            {
                if (Path.GetFileNameWithoutExtension(file) == name && Path.GetExtension(file) != ".meta")
                {
                    files.Add(file);
                }
            }
            if (files.Count == 0)
            {
                return null;
            }
            files.Sort(StringComparer.Ordinal);
            TextAsset asset = new TextAsset(File.ReadAllBytes(files[0]));
            asset.name = name;
            return asset;
        }
    }

    public static class Resources
    {
        private static readonly Dictionary<string, Object> registered = new Dictionary<string, Object>();

        // stand-in only: makes Load(path) answer this asset (sprites, prefabs, clips...).
        public static void Register(string path, Object asset)
        {
            registered[path] = asset;
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            Object asset;
            if (registered.TryGetValue(path, out asset) && asset != null && systemTypeInstance.IsInstanceOfType(asset))
            {
                return asset;
            }
            // Only text assets are ever found on disk, so any other type that was not registered
            // gives null here, whereas Unity loads an asset of that type from the project's
            // Resources folders.
            if (systemTypeInstance.IsAssignableFrom(typeof(TextAsset)))
            {
                return TextAsset.FromResourcesFolder(path);
            }
            return null;
        }

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static T Load<T>(string path) where T : Object
        {
            return (T)Load(path, typeof(T));
        }
    }
}
