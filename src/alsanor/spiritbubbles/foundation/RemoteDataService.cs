using System;
using System.Collections;
using Promises;
using strange.extensions.command.api;
using Alsanor.Services;
using Alsanor.Services.Core;
using Alsanor.Services.Core.Data;
using Alsanor.Services.Core.Exceptions;
using Alsanor.Services.KeyValueStore;

namespace alsanor.spiritbubbles.foundation {
    // Simple Small Amount Data
    [Serializable]
    class JsonSerializedSBSDataInternal {
        public int formatVersion;

        public string data;
    }

    /// <summary>
    /// ISbsData wrapped as JSON with its format version. This form holds the pending server copy in
    /// PlayerPrefs.
    /// </summary>
    public class JsonSerializedSBSData : ISbsData {
        private JsonSerializedSBSDataInternal _data;

        private JsonSerializedSBSData() {
        }

        private JsonSerializedSBSData(JsonSerializedSBSDataInternal data) {
            _data = data;
        }

        public JsonSerializedSBSData(string data, int formatVersion) {
            _data = new JsonSerializedSBSDataInternal {
                formatVersion = formatVersion,
                data = data
            };
        }

        public JsonSerializedSBSData(ISbsData sbsData) {
            _data = new JsonSerializedSBSDataInternal {
                formatVersion = sbsData.FormatVersion,
                data = sbsData.Data
            };
        }

        public string Serialize() {
            return Alsanor.LitJSON.JsonMapper.ToJson(_data);
        }

        /// <summary>
        /// Returns null for null or empty input and for JSON that fails to parse. Parse errors are
        /// logged, not thrown.
        /// </summary>
        public static JsonSerializedSBSData Deserialize(string serialized) {
            if (string.IsNullOrEmpty(serialized)) {
                return null;
            }

            JsonSerializedSBSDataInternal jsonSerializedSBSData = null;

            try {
                jsonSerializedSBSData =
                    Alsanor.LitJSON.JsonMapper.ToObject<JsonSerializedSBSDataInternal>(serialized);
            }
            catch (Exception exception) {
                SBDebug.LogError(exception);
            }

            if (jsonSerializedSBSData == null) {
                return null;
            }

            return new JsonSerializedSBSData(jsonSerializedSBSData);
        }

        public string Data {
            get { return _data.data; }
            set { _data.data = value; }
        }

        public int FormatVersion {
            get { return _data.formatVersion; }
            set { _data.formatVersion = value; }
        }
    }

    /// <summary>
    /// Implementations of RemoteDataService are responsible to handle the incoming data from the server.
    /// This involves, fetching, merging and storing the data.
    /// As soon as there is data on the server which has not been merged a flag is flipped (_doesServerHaveUnmergedData).
    /// Most merging will happen as soon as gefore is authenticated.If the device is not authenticated yet the data 
    /// gets fetched and stored, to get merged once we have authenticated. Synchronously writing to SmallAmountBlobs, which
    /// requires a merge from the server is risky. We don't want to write our data to the server and loose the server data.
    /// </summary>
    /// <typeparam name="TData"></typeparam>
    public abstract class RemoteDataService<TData> where TData : class, ISbsDataSerializable {
        private const string FETCHED_PENDING_DATA_PREFIX = "FETCHED_PENDING_SERVER_DATA_";

        private bool _isSetup;

        private ISbsKeyValueStore _remoteStore;

        private bool _isFetchingFromServer;

        private bool _isWritingToServer;

        protected bool _doesServerHaveUnmergedData;
        

        protected abstract TData LocalData { get; set; }

        protected abstract string SbsBucketName { get; }

        protected abstract bool IsDataNewerThanSupported(ISbsData sbsData);

        protected abstract TData DataFromSbsData(ISbsData sbsData);

        // Use this method to merge data that has been read from the server. This data might have been read a long
        // time ago and the device could be offline. Merging at this point is risky because we might not be
        // able to write to the server and will loose transaction. Thus we store it locally and merge it later.
        protected abstract ISbsData MergeLocalDataWithPendingServerData(ISbsData myData, ISbsData serverData);

        // This is used as a handler for writing to the server. If the data is not fast forward able, this will
        // be invoked to resolve the conflict. Use it to merge the local data with the server data.
        // There won't be any other loss of data but it still is recommended to merge locally.
        protected abstract ISbsData WriteDataMergeHandler(ISbsData myData, ISbsData serverData);

        [Inject]
        public CoroutineRunner _coroutineRunner { private get; set; }

        private string PlayerPrefsKeyForUnmergedServerData {
            // GetType() gives the full type name, so each concrete service gets its own key.
            // Renaming or moving the class leaves any stored pending data under the old key.
            get { return FETCHED_PENDING_DATA_PREFIX + GetType(); }
        }

        private JsonSerializedSBSData GetFetchedPendingData() {
            // The default is null, so a missing key reads as no pending data.
            string unmergedServerData = UnityEngine.PlayerPrefs.GetString(PlayerPrefsKeyForUnmergedServerData, null);
            if (unmergedServerData != null) {
                JsonSerializedSBSData unmergedServerDataDeserialized = JsonSerializedSBSData.Deserialize(unmergedServerData);
                // A stored copy that does not parse, has no data, or no longer converts to TData
                // is treated as absent. It stays in PlayerPrefs until the next fetch overwrites
                // it.
                if (unmergedServerDataDeserialized != null && unmergedServerDataDeserialized.Data != null && CanDeserialize(unmergedServerDataDeserialized)) {
                    return unmergedServerDataDeserialized;
                }
            }
            return null;
        }

        /// <summary>
        /// Null deletes the key. Save writes immediately, so the pending copy survives the app
        /// being killed.
        /// </summary>
        private void SetFetchedPendingData(JsonSerializedSBSData value) {
            if (value == null) {
                UnityEngine.PlayerPrefs.DeleteKey(PlayerPrefsKeyForUnmergedServerData);
            }
            else {
                string serializedValue = value.Serialize();
                UnityEngine.PlayerPrefs.SetString(PlayerPrefsKeyForUnmergedServerData, serializedValue);
            }
            UnityEngine.PlayerPrefs.Save();
        }

        /// <summary>
        /// Only the first call takes effect; later calls keep the first store.
        /// </summary>
        public void Init() {
            if (_isSetup) {
                return;
            }

            _remoteStore = SBS.KeyValueStore;

            _isSetup = true;
        }

        public bool IsFetching() {
            return _isFetchingFromServer;
        }

        /// <summary>
        /// Only sets the flag. A fetch happens on FetchIfServerHasUnmergedData or after a
        /// successful write.
        /// </summary>
        public void MarkDataAsUnfetched() {
            _doesServerHaveUnmergedData = true;
        }

        // This method is useful if SwitchToPending would have not work, because we wouldn't have
        // local data. Load the data only in that case.
        public bool FetchIfServerHasUnmergedData() {
            // Skipped when a pending copy is already stored, since SwitchToPendingData can merge
            // that one. Returns true once a read is requested, even if ReadDataFromServer then
            // skips it.
            if (_doesServerHaveUnmergedData && null == GetFetchedPendingData()) {
                ReadDataFromServer();
                return true;
            }
            else {
                return false;
            }
        }

        /// <summary>
        /// Skips silently when not authenticated or when a read is already running. At most one
        /// read runs per service.
        /// </summary>
        private void ReadDataFromServer() {
            if (!SbsService.IsAuthenticated()) {
                return;
            }

            if (_isFetchingFromServer) {
                return;
            }

            _isFetchingFromServer = true;

            _coroutineRunner.StartRoutine(ReadDataFromServerRoutine());
        }

        private IEnumerator ReadDataFromServerRoutine() {
            var promise = _remoteStore.ReadFromBucketAsync(SbsBucketName);
            // Polls the promise once per frame, so the result is handled inside this coroutine.
            while (promise.state == PromiseState.Pending) {
                yield return null;
            }

            // Cleared before the result is handled, so a new read can start afterwards.
            _isFetchingFromServer = false;
            if (promise.state == PromiseState.Fulfilled) {
                SbsReadResult result = promise.result;
                // Assumed unmerged until a check below finds nothing usable to store.
                _doesServerHaveUnmergedData = true;
                var data = result.Data;

                if (data == null) {
                    // There is no data on the server
                    _doesServerHaveUnmergedData = false;
                }else if (IsDataNewerThanSupported(data)) {
                    // Don't store the data if the format is newer than we know because we would overwrite our data and
                    // and loose the newer fields.
                    _doesServerHaveUnmergedData = false;
                }else if (!CanDeserialize(data)) {
                    // Don't store the data if we can't deserialize it because it will be overwritten by our local data
                    // and we will loose the fields that we can't deserialize.
                    _doesServerHaveUnmergedData = false;
                }else {
                    // Stored, not merged. The flag stays set until SwitchToPendingData merges this
                    // copy.
                    JsonSerializedSBSData pendingServerData = new JsonSerializedSBSData(data);

                    SetFetchedPendingData(pendingServerData);
                }
            }else if (promise.state == PromiseState.Failed) {
                SBDebug.AddBreadcrumb("Read promise failed");

                Exception error = promise.error;
                // Networking failures only leave a breadcrumb; other errors are logged. A failed
                // read leaves _doesServerHaveUnmergedData unchanged.
                if (error != null && error.GetType() != typeof (SbsNetworkingRequestFailedException)) {
                    SBDebug.LogError(error);
                }
            }
        }

        /// <summary>
        /// Trial conversion that returns false when DataFromSbsData returns null or throws. At most
        /// the first 5 characters of the payload go into the warning.
        /// </summary>
        private bool CanDeserialize(ISbsData data) {
            bool result = true;
            string dataPeek = string.Empty;
            if (data.Data != null) {
                dataPeek = data.Data.Substring(0, Math.Min(data.Data.Length, 5));
            }
            try {
                TData dataFromSbsData = DataFromSbsData(data);
                if (null == dataFromSbsData) {
                    result = false;
                    SBDebug.LogWarning("Cannot deserialize (1) " + typeof (TData).Name,
                        string.Empty + dataPeek
                        );
                }
            } catch (Exception deserializationException) {
                result = false;
                SBDebug.LogWarning("Cannot deserialize (2) " + typeof (TData).Name,
                    string.Empty + dataPeek + " - " +
                    deserializationException);
            }

            return result;
        }

        /// <summary>
        /// Merges the stored server copy into LocalData and deletes the copy. LocalData must be
        /// non-null, since ToSbsData is called on it. Returns false when no valid copy is stored.
        /// </summary>
        public bool SwitchToPendingData() {
            JsonSerializedSBSData fetchedPendingData = GetFetchedPendingData();
            if (fetchedPendingData != null) {
                ISbsData mergedData = MergeLocalDataWithPendingServerData(LocalData.ToSbsData(), fetchedPendingData);
                TData mergedLocalData = DataFromSbsData(mergedData);
                LocalData = mergedLocalData;

                // Deleted only after LocalData is assigned. A throw in the merge or the conversion
                // leaves the copy stored.
                SetFetchedPendingData(null);
                _doesServerHaveUnmergedData = false;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Skips silently when not authenticated, with no local data, or while a write is running.
        /// A call during a write is dropped, not queued.
        /// </summary>
        public void WriteDataToServer() {
            if (!SbsService.IsAuthenticated()) {
                return;
            }

            if (LocalData == null) {
                return;
            }

            if (_isWritingToServer) {
                return;
            }

            _isWritingToServer = true;

            _coroutineRunner.StartRoutine(WriteDataToServerRoutine());
        }

        private IEnumerator WriteDataToServerRoutine() {
            // LocalData is read once here. Later changes are not part of this write.
            JsonSerializedSBSData sbsData = LocalData.ToSbsData();

            // When the server holds data this write cannot fast-forward over,
            // WriteDataMergeHandler resolves the conflict.
            var promise = _remoteStore.WriteJsonToBucketAsync(SbsBucketName, sbsData.Data, sbsData.FormatVersion,
                WriteDataMergeHandler);

            while (promise.state == PromiseState.Pending) {
                yield return null;
            }

            _isWritingToServer = false;
            if (promise.state == PromiseState.Fulfilled) {
                // When the server is marked as having unmerged data, a successful write is
                // followed by a read.
                if (_doesServerHaveUnmergedData) {
                    ReadDataFromServer();
                }
            }else if (promise.state == PromiseState.Failed) {
                SBDebug.AddBreadcrumb("Write promise failed");

                Exception error = promise.error;
                if (error != null && error.GetType() != typeof (SbsNetworkingRequestFailedException)) {
                    SBDebug.LogError(error);
                }
            }
        }
    }
}
