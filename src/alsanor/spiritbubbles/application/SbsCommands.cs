/*
 * Holds the command bucket: each SbsCommandData carries a named command with a JSON argument plus
 * the outcome fields written when it is consumed. SbsCommands serializes the whole list to JSON
 * tagged with format version 1, rebuilds it from stored data while refusing newer versions, and
 * merges two lists by id so completion recorded on either side survives.
 */
using System;
using System.Collections.Generic;
using Alsanor.LitJSON;
using Alsanor.Services.Core.Data;
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.application
{
    [System.Serializable]
    public class SbsCommandData
    {
        public bool success;
        public string result;
        /// <summary>
        /// Zero means pending; WasConsumed treats any positive value as done.
        /// </summary>
        public int completed_at;
        public int created_at;    // UNIX timestamp
        public string name;
        public string id;
        public string argument;

        /// <summary>
        /// Names match exactly and case-sensitively; anything else maps to None.
        /// </summary>
        static Dictionary<string, SbsCommandType> TYPES_FOR_NAMES = new Dictionary<string, SbsCommandType> {
          {"AddMessage", SbsCommandType.AddMessage},
          {"AddCoins", SbsCommandType.AddCoins},
          {"SetLives", SbsCommandType.SetLives},
          {"AddLives", SbsCommandType.AddLives},
          {"UnlockLevel", SbsCommandType.UnlockLevel},
          {"ResetPlayer", SbsCommandType.ResetPlayer},
          {"AddResource", SbsCommandType.AddResource},
          {"UnlockExtendedLives", SbsCommandType.UnlockExtendedLives},
          {"TriggerRateScreen", SbsCommandType.TriggerRateScreen},
          {"SetCitiesUnlocked", SbsCommandType.SetCitiesUnlocked}
        };

        /// <summary>
        /// name must be non-null, since Dictionary.ContainsKey throws on a null key.
        /// </summary>
        public SbsCommandType GetCommandType() {
          if (TYPES_FOR_NAMES.ContainsKey(name)) {
            return TYPES_FOR_NAMES[name];
          } else {
            return SbsCommandType.None;
          }
        }

        public bool WasConsumed() {
          return completed_at > 0;
        }
    }

    public class SbsCommands : ISbsDataSerializable
    {

        private static class FormatVersion
        {
            public const int NUMBER = 1;
        }

        // commands format example:
        // [{
        //   "success": false,
        //   "result": "",
        //   "completed_at": 0,
        //   "created_at": 1441551306,    // UNIX timestamp
        //   "name": "AddMessage",
        //   "id": "id_3",
        //   "argument": "{\"message\":\"This is message #3\"}"
        // }]
        public List<SbsCommandData> list = new List<SbsCommandData>();

        public JsonSerializedSBSData ToSbsData()
        {
            var serializedLists = JsonMapper.ToJson(list);
            return new JsonSerializedSBSData(serializedLists, FormatVersion.NUMBER);
        }

        /// <summary>
        /// True when stored data carries a version above 1, which FromSbsData would reject.
        /// </summary>
        public static bool IsSbsDataNewerThanSupported(ISbsData sbsData)
        {
            return sbsData.FormatVersion > FormatVersion.NUMBER;
        }

        /// <summary>
        /// Throws UnityException for a null container, null Data or a newer version; equal or older
        /// versions are parsed as the same JSON list.
        /// </summary>
        public static SbsCommands FromSbsData(ISbsData sbsData)
        {
            if (sbsData == null)
            {
                throw new UnityEngine.UnityException("sbsData was null");
            }

            if (sbsData.Data == null)
            {
                throw new UnityEngine.UnityException("sbsData.Data was null");
            }

            if (sbsData.FormatVersion > FormatVersion.NUMBER)
            {
                throw new UnityEngine.UnityException("FormatVersion of foreign UserProgress was higher.");
            }

            var commandList = JsonMapper.ToObject<List<SbsCommandData>>(sbsData.Data);

            SbsCommands sbsCommands = new SbsCommands();
            sbsCommands.list = commandList;
            return sbsCommands;
        }

        /// <summary>
        /// Local entries come first in their order, then remote entries whose id isn't already
        /// present. The merged list holds the same SbsCommandData objects as localCommands, so
        /// updating a match also changes the local list's object. Example: local id_3 with
        /// completed_at 0 and remote id_3 with 1441551400 merge to 1441551400, with success if
        /// either side succeeded, so the next consume pass skips it; result and argument stay
        /// local.
        /// </summary>
        public static SbsCommands Merge(SbsCommands localCommands, SbsCommands remoteCommands) {
            var mergedCommands = new SbsCommands();

            mergedCommands.list.AddRange(localCommands.list);

            foreach (var remoteCommand in remoteCommands.list) {
                var correspondingLocalCommand = mergedCommands.list.Find(command => command.id == remoteCommand.id);

                if (correspondingLocalCommand == null) {
                    mergedCommands.list.Add(remoteCommand);
                } else {
                    correspondingLocalCommand.success = correspondingLocalCommand.success || remoteCommand.success;
                    correspondingLocalCommand.completed_at = Math.Max(
                      correspondingLocalCommand.completed_at,
                      remoteCommand.completed_at
                    );
                }
            }

            return mergedCommands;
        }

        /// <summary>
        /// Calls to this method are dropped unless SPIRIT_BUBBLES_CI is defined where they are
        /// made.
        /// </summary>
        [System.Diagnostics.Conditional("SPIRIT_BUBBLES_CI")]
        public void CI_DumpDebugInfo()
        {
            string finalizedString = String.Empty;
            foreach (var command in list)
            {
                finalizedString += JsonMapper.ToJson(command) + "\n";
            }
        }
    }
}
