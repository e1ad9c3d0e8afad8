/*
 * Holds one language's texts as serialized key/value entries and answers lookups from a dictionary
 * built on the first Localize call.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace alsanor.spiritbubbles {

    // One language's texts (or a part of them), under Resources/Localization/<Language>/.
    public class LocalizationDictionary : ScriptableObject {

        [Serializable]
        public class Entry {
            public string key;
            public string value;
        }

        public List<Entry> entries = new List<Entry>();

        private Dictionary<string, string> _lookup;

        // Returns null when this dictionary has no text for the key.
        public string Localize(string key) {
            if (key == null) {
                return null;
            }
            // The lookup is built once, so later edits to entries aren't seen; null entries and
            // null keys are skipped, and for a duplicate key the last entry wins, e.g. (a,"x")
            // then (a,"y") gives "y".
            if (_lookup == null) {
                _lookup = new Dictionary<string, string>();
                if (entries != null) {
                    foreach (Entry entry in entries) {
                        if (entry != null && entry.key != null) {
                            _lookup[entry.key] = entry.value;
                        }
                    }
                }
            }
            string value;
            return _lookup.TryGetValue(key, out value) ? value : null;
        }
    }
}
