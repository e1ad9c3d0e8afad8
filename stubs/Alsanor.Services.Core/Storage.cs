// Stand-in for Alsanor's SBS core (Alsanor.Services.Core, .Data, .Storage, .Exceptions): storage really saves and loads files.
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using Alsanor.Services.Core.Data;

namespace Alsanor.Services.Core.Data
{
    public interface ISbsData
    {
        string Data { get; }
        int FormatVersion { get; }
    }

    public class SbsData : ISbsData
    {
        public string Data { get; set; }
        public int FormatVersion { get; set; }
        public SbsData(string data, int formatVersion) { Data = data; FormatVersion = formatVersion; }
    }
}

namespace Alsanor.Services.Core
{
    /// <summary>Who the backend knows this device as: never authenticated here, so user_id stays null.</summary>
    public class SbsUserContext
    {
        public string device_id, user_id;
    }
}

namespace Alsanor.Services.Core.Exceptions
{
    public class SbsNetworkingRequestFailedException : Exception { public SbsNetworkingRequestFailedException(string message) : base(message) { } }
}

namespace Alsanor.Services.Core.Storage
{
    public interface ISbsStorage
    {
        void Save(string key, string data, int formatVersion);
        /// <summary>The stored data, or null when there is none (or it is unreadable).</summary>
        ISbsData Load(string key);
        void Delete(string key);
    }

    /// <summary>One file per key (the key is the path): the format version on the first line, then the data.</summary>
    public class SbsFileStorage : ISbsStorage
    {
        public void Save(string key, string data, int formatVersion)
        {
            var dir = Path.GetDirectoryName(key);
            if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
            File.WriteAllText(key + ".tmp", formatVersion + "\n" + data);
            File.Move(key + ".tmp", key, true);
        }

        public ISbsData Load(string key)
        {
            if (!File.Exists(key)) return null;
            var text = File.ReadAllText(key);
            int nl = text.IndexOf('\n');
            return nl > 0 && int.TryParse(text.Substring(0, nl), out var version) ? new SbsData(text.Substring(nl + 1), version) : null;
        }

        public void Delete(string key) { if (File.Exists(key)) File.Delete(key); }
    }

    /// <summary>Keys are file names under a base folder.</summary>
    public class SbsBasePathStorage : ISbsStorage
    {
        readonly string basePath;
        readonly ISbsStorage inner;
        public SbsBasePathStorage(string basePath, ISbsStorage inner) { this.basePath = basePath; this.inner = inner; }
        string PathOf(string key) => Path.Combine(basePath, key);
        public void Save(string key, string data, int formatVersion) => inner.Save(PathOf(key), data, formatVersion);
        public ISbsData Load(string key) => inner.Load(PathOf(key));
        public void Delete(string key) => inner.Delete(PathOf(key));
    }

    /// <summary>Stores an HMAC-SHA256 signature with the data; data whose signature does not match loads as null.</summary>
    public class SbsSignedStorage : ISbsStorage
    {
        readonly ISbsStorage inner;
        readonly byte[] secret;
        public SbsSignedStorage(ISbsStorage inner, string secret) { this.inner = inner; this.secret = Encoding.UTF8.GetBytes(secret); }

        string Sign(string data, int formatVersion)
        {
            using (var hmac = new HMACSHA256(secret)) return Convert.ToBase64String(hmac.ComputeHash(Encoding.UTF8.GetBytes(formatVersion + ":" + data)));
        }

        public void Save(string key, string data, int formatVersion) => inner.Save(key, Sign(data, formatVersion) + "\n" + data, formatVersion);

        public ISbsData Load(string key)
        {
            var stored = inner.Load(key);
            if (stored == null || stored.Data == null) return null;
            int nl = stored.Data.IndexOf('\n');
            if (nl < 0) return null;
            var data = stored.Data.Substring(nl + 1);
            return stored.Data.Substring(0, nl) == Sign(data, stored.FormatVersion) ? new SbsData(data, stored.FormatVersion) : null;
        }

        public void Delete(string key) => inner.Delete(key);
    }
}
