/*
 * Keeps one float per device, keyed by the current device's unique identifier, and sums them into
 * a cross-device total. That total stays cached until a device value changes. Merge combines two
 * instances by taking each device's larger value.
 */
using System.Collections.Generic;
using UnityEngine;
using Alsanor.DeviceInfo;

namespace alsanor.spiritbubbles.application
{
    /// <summary>
    /// Floats on multiple devices and determines a total value across all devices.
    /// </summary>
    public class DeviceBasedFloat
    {
        private bool _isCachedValueUpToDate;
        private float _cachedValue;

        /// <summary>
        /// Writing here directly does not clear the cache flag, so values must go through SetValue
        /// for the total to update.
        /// </summary>
        public Dictionary<string, float> _floats = new Dictionary<string, float>();

        public DeviceBasedFloat()
        {
        }

        public float GetCrossDeviceValue()
        {

            if (!_isCachedValueUpToDate)
            {
                float value = 0;
                foreach (var pair in _floats)
                {
                    value += pair.Value;
                }
                _cachedValue = value;
                _isCachedValueUpToDate = true;
            }

            return _cachedValue;
        }

        private void InvalidateCachedValue()
        {
            _isCachedValueUpToDate = false;
        }

        public void SetValue(float value)
        {
            string deviceId = DeviceId.uniqueIdentifier;

            _floats[deviceId] = value;

            InvalidateCachedValue();
        }

        public static DeviceBasedFloat Merge(DeviceBasedFloat dbf1, DeviceBasedFloat dbf2)
        {
            // The new instance starts with its cache flag false, so the first GetCrossDeviceValue
            // call recomputes the sum.
            DeviceBasedFloat merge = new DeviceBasedFloat();

            HashSet<string> keys = new HashSet<string>();
            foreach (var key in dbf1._floats.Keys)
            {
                keys.Add(key);
            }
            foreach (var key in dbf2._floats.Keys)
            {
                keys.Add(key);
            }
            foreach (var key in keys)
            {
                float floatLeft;
                dbf1._floats.TryGetValue(key, out floatLeft);
                float floatRight;
                dbf2._floats.TryGetValue(key, out floatRight);

                // A device missing on one side reads as 0 from TryGetValue, so a lone negative
                // value merges to 0. Example: {A: 2, B: -1} and {A: 5} give {A: 5, B: 0}.
                float mergedFloat = Mathf.Max(floatLeft, floatRight);

                merge._floats[key] = mergedFloat;
            }

            return merge;
        }
    }
}
