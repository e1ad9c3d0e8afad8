/*
 * Holds the two-way mapping between colour groups and bubble colours, and which colours and colour
 * groups stand for resources. The inverse lookup only works after BuildInverse has run on a filled
 * groupToColorMap. Until then, ColorGroupFromColor logs an error and returns Group_0. The resource
 * queries derive their answers from allResourcesToColorsMap and configuredResourceColorGroups.
 */
using alsanor.spiritbubbles.gameplay.config;
using System.Collections.Generic;

namespace alsanor.spiritbubbles.gameplay {

    public class BubbleColorModel {

        public const int NUM_COLOR_GROUPS = 5;

        public Dictionary<ColorGroup, BubbleColor> groupToColorMap = new Dictionary<ColorGroup, BubbleColor>(NUM_COLOR_GROUPS);
        /// <summary>
        /// Filled only by BuildInverse and never cleared.
        /// </summary>
        private Dictionary<BubbleColor, ColorGroup> _cachedGroupToColorMapInverse = new Dictionary<BubbleColor, ColorGroup>(NUM_COLOR_GROUPS);
        public Dictionary<Resource.Type, BubbleColor> allResourcesToColorsMap = new Dictionary<Resource.Type, BubbleColor>();
        public Dictionary<ColorGroup, Resource.Type> configuredResourceColorGroups = new Dictionary<ColorGroup, Resource.Type>();
          
        public ColorGroup ColorGroupFromColor(BubbleColor color) {
            ColorGroup group;
            // Unknown colours fall back to Group_0 after logging, so callers always get a group.
            if (_cachedGroupToColorMapInverse.TryGetValue(color, out group) == false) {
                SBDebug.LogError("Could not devise color group from color", "Color: " + color);
                group = ColorGroup.Group_0;
            }
            return group;
        }

        /// <summary>
        /// Adds or overwrites entries without clearing. If two groups share a colour, the group
        /// enumerated last wins.
        /// </summary>
        public void BuildInverse() {
            foreach (KeyValuePair<ColorGroup, BubbleColor> keyValuePair in groupToColorMap) {
                _cachedGroupToColorMapInverse[keyValuePair.Value] = keyValuePair.Key;
            }
        }

        /// <summary>
        /// Returns a new dictionary on each call that maps three resource types to fixed colours.
        /// </summary>
        public static Dictionary<Resource.Type, BubbleColor> HardcodedResourceToColorMapping() {
            Dictionary<Resource.Type, BubbleColor> mapping = new Dictionary<Resource.Type, BubbleColor>();
            mapping.Add(Resource.Type.Common, BubbleColor.Red);
            mapping.Add(Resource.Type.Rare, BubbleColor.Green);
            mapping.Add(Resource.Type.Epic, BubbleColor.Orange);
            return mapping;
        }


        public bool IsResource(BubbleColor color) {
            // Linear scan of the dictionary values.
            return allResourcesToColorsMap.ContainsValue(color);
        }

        public bool IsResource(ColorGroup colorGroup) {
            // The indexer throws if the group is missing from groupToColorMap.
            BubbleColor color = groupToColorMap[colorGroup];
            return IsResource(color);
        }

        public List<BubbleColor> GetResourceColors() {
            return new List<BubbleColor>(allResourcesToColorsMap.Values);
        }

        /// <summary>
        /// Returns the keys of configuredResourceColorGroups as a new list.
        /// </summary>
        public List<ColorGroup> GetResourceColorGroupsForThisLevel() {
            List<ColorGroup> colorGroups = new List<ColorGroup>();
            foreach (KeyValuePair<ColorGroup, Resource.Type> pair in configuredResourceColorGroups) {
                colorGroups.Add(pair.Key);
            }
            return colorGroups;
        }

        public List<Resource.Type> GetResourcesForThisLevel() {
            List<ColorGroup> colorGroups = GetResourceColorGroupsForThisLevel();
            // Turns each configured group into a resource through its colour.
            return colorGroups.ConvertAll((colorGroup) => ResourceFromResourceColorGroup(colorGroup));
        }

        /// <summary>
        /// Returns the first resource whose colour matches the group's colour. If none matches, it
        /// logs and falls back to Common. The indexer throws if the group is not mapped.
        /// </summary>
        private Resource.Type ResourceFromResourceColorGroup(ColorGroup colorGroup) {
            BubbleColor color = groupToColorMap[colorGroup];
            foreach (KeyValuePair<Resource.Type, BubbleColor> pair in allResourcesToColorsMap) {
                if (pair.Value == color) {
                    return pair.Key;
                }
            }
            SBDebug.LogError("Could not find resource for color group : " + colorGroup + " , color: " + color);
            return Resource.Type.Common;
        }


    }
}
