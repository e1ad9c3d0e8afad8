// Stand-in for Alsanor's SBS key-value store (Alsanor.Services.KeyValueStore): remote buckets need authentication, which never happens, so every call fails.
using System;
using System.Collections.Generic;
using Alsanor.Services.Core.Data;
using Alsanor.Services.Core.Exceptions;
using Promises;

namespace Alsanor.Services.KeyValueStore
{
    public class SbsKeyValueStoreData : ISbsData
    {
        public string Data { get; set; }
        public int FormatVersion { get; set; }
    }

    public class SbsKeyValueStoreFbData
    {
        public string fb_id;
        public SbsKeyValueStoreData data;
    }

    public class SbsReadResult
    {
        public ISbsData Data { get; set; }
    }

    public interface ISbsKeyValueStore
    {
        Promise<SbsReadResult> ReadFromBucketAsync(string bucket);
        Promise<bool> WriteJsonToBucketAsync(string bucket, string json, int formatVersion, Func<ISbsData, ISbsData, ISbsData> mergeHandler);
        Promise<List<SbsKeyValueStoreFbData>> ReadFromBucketWithFacebookIdsAsync(string bucket, List<string> facebookIds);
    }

    public class SbsKeyValueStore : ISbsKeyValueStore
    {
        readonly Func<bool> isAuthenticated;
        public SbsKeyValueStore(Func<bool> isAuthenticated) { this.isAuthenticated = isAuthenticated; }

        Promise<T> Unreachable<T>() => new Promise<T>(new SbsNetworkingRequestFailedException(isAuthenticated() ? "No SBS backend" : "Not authenticated"));
        public Promise<SbsReadResult> ReadFromBucketAsync(string bucket) => Unreachable<SbsReadResult>();
        public Promise<bool> WriteJsonToBucketAsync(string bucket, string json, int formatVersion, Func<ISbsData, ISbsData, ISbsData> mergeHandler) => Unreachable<bool>();
        public Promise<List<SbsKeyValueStoreFbData>> ReadFromBucketWithFacebookIdsAsync(string bucket, List<string> facebookIds) => Unreachable<List<SbsKeyValueStoreFbData>>();
    }
}
