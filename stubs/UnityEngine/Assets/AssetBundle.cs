// Stand-in for Unity's AssetBundle, WWW (asset-bundle download) and Caching: bundles are the folders data/AssetBundles/<name>/.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public class AssetBundle : Object
    {
        internal static readonly Dictionary<string, AssetBundle> _loaded = new Dictionary<string, AssetBundle>();
        readonly string _dir;
        AssetBundle(string name, string dir) { this.name = name; _dir = dir; }

        /// <summary>The bundle folder named `name` under data/AssetBundles, or null when there is none.</summary>
        internal static AssetBundle Open(string name)
        {
            if (_loaded.TryGetValue(name, out var b)) return b;
            var dir = Path.Combine(AssetFiles.Dir("AssetBundles"), name);
            return Directory.Exists(dir) ? _loaded[name] = new AssetBundle(name, dir) : null;
        }
        public bool isStreamedSceneAssetBundle => false;
        IEnumerable<string> Files => AssetFiles.List(_dir, SearchOption.TopDirectoryOnly);
        /// <summary>
        /// Gives only lowercase file names, where Unity gives full lowercase asset paths.
        /// </summary>
        public string[] GetAllAssetNames() => Files.Select(f => Path.GetFileName(f).ToLowerInvariant()).ToArray();
        public string[] GetAllScenePaths() => new string[0];
        public Object[] LoadAllAssets() => LoadAllAssets(typeof(Object));
        public T[] LoadAllAssets<T>() where T : Object => LoadAllAssets(typeof(T)).Cast<T>().ToArray();
        public Object[] LoadAllAssets(Type type) => Files.Select(f => AssetFiles.Load(f, type, _dir)).Where(type.IsInstanceOfType).ToArray();
        public T LoadAsset<T>(string n) where T : Object => LoadAsset(n, typeof(T)) as T;
        public Object LoadAsset(string n) => LoadAsset(n, typeof(Object));
        public Object LoadAsset(string n, Type type)
        {
            var key = Path.GetFileNameWithoutExtension(n ?? "");
            var f = Files.FirstOrDefault(x => string.Equals(Path.GetFileNameWithoutExtension(x), key, StringComparison.OrdinalIgnoreCase));
            return f != null && AssetFiles.Load(f, type, _dir) is Object o && type.IsInstanceOfType(o) ? o : null;
        }
        /// <summary>
        /// The argument is ignored and no object is destroyed; Unity's Unload(true) also destroys
        /// objects loaded from the bundle.
        /// </summary>
        public void Unload(bool unloadAllLoadedObjects) => _loaded.Remove(name);
    }

    public class WWW : CustomYieldInstruction, IDisposable
    {
        public string url { get; }
        public AssetBundle assetBundle { get; }
        public string error { get; }
        public bool isDone => true;
        public float progress => 1;
        public string text => "";
        public byte[] bytes => new byte[0];
        public override bool keepWaiting => false;

        WWW(string url, AssetBundle bundle, string error) { this.url = url; assetBundle = bundle; this.error = error; }

        /// <summary>The bundle named by the url's last segment (without query, extension or version).</summary>
        public static WWW LoadFromCacheOrDownload(string url, int version, uint crc = 0)
        {
            // Nothing is downloaded and version and crc are ignored; the result is done at once,
            // with error set when no folder matches.
            var seg = (url ?? "").Split('?')[0].Split('/', '\\', '!').Last();
            var b = AssetBundle.Open(seg) ?? AssetBundle.Open(Path.GetFileNameWithoutExtension(seg));
            return new WWW(url, b, b == null ? "Cannot load asset bundle " + seg + ": no folder data/AssetBundles/" + seg : null);
        }
        public void Dispose() { }
    }

    public static class Caching
    {
        public static long maximumAvailableDiskSpace { get; set; } = long.MaxValue;
        public static bool CleanCache() => true;
    }
}
