/*
 * Persists the command bucket model locally in two places: a signed file under the persistent data
 * path and a serialized copy in PlayerPrefs. Init must run before saving or loading, since it
 * creates the signed store. Loading prefers the file, falls back to the PlayerPrefs copy when the
 * file yields no data, and creates a new bucket through a command when both are empty.
 */
using System.Diagnostics;
using UnityEngine;
using Alsanor.Services.Core.Data;
using Alsanor.Services.Core.Storage;
using Paths = Alsanor.ThreadSafe.Unity3D.Paths;
using alsanor.spiritbubbles.foundation;


namespace alsanor.spiritbubbles.application
{
    public class LocalCommandBucketService
    {
        [Inject]
        public CommandBucketModel _commandBucketModel { private get; set; }
        [Inject]
        public CommandFactory _commandFactory { private get; set; }

        /// <summary>
        /// Prefix for the PlayerPrefs copy, giving the key PPBACKUP_Command.
        /// </summary>
        const string PLAYER_PREFS_PREFIX = "PPBACKUP_";

        ISbsStorage _localStore;
        bool _isSetup;


        public void Init()
        {
            if (!_isSetup)
            {
                // The file store is rooted at the persistent data path and wrapped in signed
                // storage; later Init calls keep the first store.
                var innerStorage = new SbsBasePathStorage(Paths.PersistentDataPath, new SbsFileStorage());
                _localStore = new SbsSignedStorage(innerStorage, "LOCAL_STORAGE_SIGNING_KEY");
                _isSetup = true;
            }
        }

        public void SaveCommands()
        {
            if (_commandBucketModel.commands != null)
            {
                var sbsData = _commandBucketModel.commands.ToSbsData();

                // Both copies are written on each save, and PlayerPrefs.Save writes the fallback
                // copy to disk at once.
                _localStore.Save("Command", sbsData.Data, sbsData.FormatVersion);
                PlayerPrefs.SetString(PLAYER_PREFS_PREFIX + "Command", sbsData.Serialize());
                PlayerPrefs.Save();
            }
            else
            {
                SBDebug.LogWarning("Trying to write null commands");
            }
        }

        public void LoadCommands()
        {
            ISbsData sbsData = _localStore.Load("Command");

            // A null result or a null payload from the file store triggers the PlayerPrefs
            // fallback.
            if (sbsData == null || sbsData.Data == null)
            {
                string serializedData = PlayerPrefs.GetString(PLAYER_PREFS_PREFIX + "Command", null);
                if (!string.IsNullOrEmpty(serializedData))
                {
                    sbsData = JsonSerializedSBSData.Deserialize(serializedData);
                    SBDebug.LogWarning("Using PlayerPrefs backup for commands");
                }
            }

            if (sbsData == null || sbsData.Data == null)
            {
                // With no data from either source a fresh bucket is created by command instead of
                // leaving the model's commands as they were.
                _commandFactory.Get<CreateNewCommandBucketCommand>().Execute();
            }
            else
            {
                _commandBucketModel.commands = SbsCommands.FromSbsData(sbsData);
            }
        }

        [Conditional("SPIRIT_BUBBLES_CI")]
        public void CI_Reset()
        {
            // Clears both copies, so the next LoadCommands finds nothing and creates a new bucket.
            _localStore.Delete("Command");
            PlayerPrefs.DeleteKey(PLAYER_PREFS_PREFIX + "Command");
        }
    }
}
