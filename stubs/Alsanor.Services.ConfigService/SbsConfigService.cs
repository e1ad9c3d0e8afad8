// Stand-in for Alsanor's SBS remote config service (Alsanor.Services.ConfigService): serves the configs fetched earlier and
// kept in the local cache (<persistentDataPath>/Configs/<section>.json), else those bundled in data/ (<data>/Configs/);
// an absent file is an absent section; a fetch answers at once that nothing changed (no server here).
using System;
using System.Collections.Generic;
using System.IO;
using Alsanor.Foundation.Json;
using Promises;

namespace Alsanor.Services.ConfigService
{
    public class SbsConfigLoader
    {
        public enum FetchResult { Success, NotModified, Rejected, Failed }
    }

    public class SbsAbTestConfig
    {
        public string name, group;
    }

    public class SbsAbTesting
    {
        public string abTestGroups = "";
    }

    public class SbsConfigService
    {
        readonly Dictionary<string, JSONNode> cache = new Dictionary<string, JSONNode>();
        public string PublicKey { get; private set; }
        public bool BundledOnly { get; set; }
        public SbsAbTesting abTesting { get; } = new SbsAbTesting();

        public static string ConfigsPath => Path.Combine(UnityEngine.Application.dataPath, "Configs");
        static string CachePath => Path.Combine(UnityEngine.Application.persistentDataPath, "Configs");

        public void Init(string publicKey) { PublicKey = publicKey; }

        /// <summary>The section's JSON, or null when no config for it ships.</summary>
        public JSONNode GetConfig(string section)
        {
            if (cache.TryGetValue(section, out var node)) return node;
            var file = Path.Combine(CachePath, section + ".json");
            if (BundledOnly || !File.Exists(file)) file = Path.Combine(ConfigsPath, section + ".json");
            node = File.Exists(file) ? JSON.Parse(File.ReadAllText(file)) : null;
            cache[section] = node;
            return node;
        }

        public void ClearConfigsCache()
        {
            cache.Clear();
            if (Directory.Exists(CachePath)) Directory.Delete(CachePath, true);
        }

        public void ReloadConfigs(string abTestGroups)
        {
            abTesting.abTestGroups = abTestGroups ?? "";
            cache.Clear();
        }

        public List<SbsAbTestConfig> GetApplicableAbTests() => new List<SbsAbTestConfig>();

        public Promise<SbsConfigLoader.FetchResult> FetchAsync(Func<JSONNode, bool> validator) => new Promise<SbsConfigLoader.FetchResult>(SbsConfigLoader.FetchResult.NotModified);
    }
}
