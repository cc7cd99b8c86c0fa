// Stand-in for Unity's AssetBundle and AssetBundleManifest (UnityEngine): a bundle is a zip whose entries follow the Resources naming.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public class AssetBundle : Object
    {
        readonly Dictionary<string, byte[]> entries = new Dictionary<string, byte[]>();
        readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

        AssetBundle(Stream zip)
        {
            using var archive = new ZipArchive(zip, ZipArchiveMode.Read);
            foreach (var e in archive.Entries.Where(e => e.Name.Length > 0))
            {
                using var s = e.Open();
                var m = new MemoryStream();
                s.CopyTo(m);
                entries[e.FullName.ToLowerInvariant()] = m.ToArray();
            }
        }

        internal static AssetBundle FromBytes(byte[] data, string name)
        {
            try { return new AssetBundle(new MemoryStream(data)) { name = name }; }
            catch (InvalidDataException) { Debug.LogError("Failed to read data for the AssetBundle '" + name + "'."); return null; }
        }

        /// <summary>
        /// Each call reads the file again and returns a new bundle. Unity refuses to load a bundle
        /// whose files are already loaded, and gives null.
        /// </summary>
        public static AssetBundle LoadFromFile(string path)
        {
            if (File.Exists(path)) return FromBytes(File.ReadAllBytes(path), Path.GetFileName(path));
            Debug.LogError("Unable to open archive file: " + path);
            return null;
        }

        // An asset is found by its entry path or by its file name, without case.
        byte[] Read(string path)
        {
            path = path.ToLowerInvariant();
            return entries.TryGetValue(path, out var data) ? data : entries.FirstOrDefault(e => e.Key.EndsWith("/" + path)).Value;
        }

        public Object LoadAsset(string name) => LoadAsset(name, typeof(Object));
        public T LoadAsset<T>(string name) where T : Object => (T)LoadAsset(name, typeof(T));
        public Object LoadAsset(string name, Type type)
        {
            if (name == "AssetBundleManifest" && Read("AssetBundleManifest.txt") is byte[] m) return new AssetBundleManifest(Encoding.UTF8.GetString(m)) { name = name };
            // A requested art type, such as a texture or sprite, comes back as a new blank object
            // even when the bundle has no such entry. Unity gives null in that case.
            return AssetLoader.Load(Read, cache, name, type);
        }
        public string[] GetAllAssetNames() => entries.Keys.Where(k => !k.EndsWith(".unity")).ToArray();
        public string[] GetAllScenePaths() => entries.Keys.Where(k => k.EndsWith(".unity")).ToArray();

        public void Unload(bool unloadAllLoadedObjects)
        {
            if (unloadAllLoadedObjects) foreach (var o in cache.Values) DestroyImmediate(o);
            cache.Clear();
            entries.Clear();
            destroyed = true;
        }
    }

    // From a manifest bundle's entry AssetBundleManifest.txt: one line per bundle, "name: dep1, dep2".
    public class AssetBundleManifest : Object
    {
        readonly Dictionary<string, string[]> deps = new Dictionary<string, string[]>();

        internal AssetBundleManifest(string text)
        {
            foreach (var line in text.Split('\n').Select(l => l.Trim()).Where(l => l.Length > 0))
            {
                int i = line.IndexOf(':');
                string bundle = (i < 0 ? line : line.Substring(0, i)).Trim();
                deps[bundle] = i < 0 ? new string[0] : line.Substring(i + 1).Split(',').Select(d => d.Trim()).Where(d => d.Length > 0).ToArray();
            }
        }

        public string[] GetAllAssetBundles() => deps.Keys.ToArray();
        public string[] GetAllDependencies(string assetBundleName)
        {
            var all = new List<string>();
            void Add(string b) { foreach (var d in deps.TryGetValue(b, out var ds) ? ds : new string[0]) if (!all.Contains(d)) { all.Add(d); Add(d); } }
            Add(assetBundleName);
            return all.ToArray();
        }
    }
}
