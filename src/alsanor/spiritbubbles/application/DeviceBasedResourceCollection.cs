/*
 * Keeps a ResourceCollection of gathered resources per device, keyed by the current device's
 * unique identifier, and exposes their sum. Adding always goes to the current device's entry and
 * clears the cached sum. Merge builds a new instance that holds, for each device, the maximum of
 * both sides.
 */
using System;
using System.Collections.Generic;
using Alsanor.DeviceInfo;

namespace alsanor.spiritbubbles.application
{
    /// <summary>
    /// Resource collections on multiple devices.
    /// The ResourceCollections stored by this class are only the newly gathered resources,
    /// not the spent or earned resources at buildings.
    /// 
    /// </summary>
    [Serializable]
    public class DeviceBasedResourceCollection
    {
        private ResourceCollection _cachedResources;

        public Dictionary<string, ResourceCollection> _resourceCollections = new Dictionary<string, ResourceCollection>();


        /// <summary>
        /// Returns the cached collection object itself, so a caller that changes it also changes
        /// the cached sum until the next AddResource.
        /// </summary>
        public ResourceCollection GetResources()
        {
            if (_cachedResources == null)
            {
                _cachedResources = new ResourceCollection();
                foreach (var pair in _resourceCollections)
                {
                    _cachedResources.AddResourceCollection(pair.Value);
                }
            }

            return _cachedResources;
        }

        private void InvalidateCachedResources()
        {
            _cachedResources = null;
        }

        public void AddResource(Resource resource)
        {
            string deviceId = DeviceId.uniqueIdentifier;

            // The first resource added from a device creates that device's entry.
            if (!_resourceCollections.ContainsKey(deviceId))
            {
                _resourceCollections[deviceId] = new ResourceCollection();
            }

            _resourceCollections[deviceId].AddResource(resource);

            InvalidateCachedResources();
        }

        public static DeviceBasedResourceCollection Merge(DeviceBasedResourceCollection dbrc1, DeviceBasedResourceCollection dbrc2)
        {
            // The new instance has no cached sum, so its first GetResources call recomputes it.
            DeviceBasedResourceCollection merge = new DeviceBasedResourceCollection();

            HashSet<string> keys = new HashSet<string>();
            foreach (var key in dbrc1._resourceCollections.Keys)
            {
                keys.Add(key);
            }
            foreach (var key in dbrc2._resourceCollections.Keys)
            {
                keys.Add(key);
            }
            foreach (var key in keys)
            {
                ResourceCollection resources1;
                dbrc1._resourceCollections.TryGetValue(key, out resources1);
                ResourceCollection resources2;
                dbrc2._resourceCollections.TryGetValue(key, out resources2);

                ResourceCollection mergedCollection;
                // A device present on only one side reuses that side's collection object in the
                // result, so later changes to it show in both instances. Devices present on both
                // sides are combined with MergeWithMaximum.
                if (resources1 == null)
                {
                    mergedCollection = resources2;
                }
                else if (resources2 == null)
                {
                    mergedCollection = resources1;
                }
                else
                {
                    mergedCollection = ResourceCollection.MergeWithMaximum(resources1, resources2);
                }


                merge._resourceCollections[key] = mergedCollection;
            }


            return merge;
        }
    }

}
