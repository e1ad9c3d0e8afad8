/*
 * Holds per-level state: the start parameters, feature overrides, start time, level height and the
 * lists of grid nodes, hinges, power-ups and ropes. It also holds a small wrapper that answers
 * whether a given feature override is present.
 */
using System;
using System.Collections.Generic;
using alsanor.spiritbubbles.application;
using alsanor.spiritbubbles.gameplay.config;

namespace alsanor.spiritbubbles.gameplay
{
    public class LevelModel
    {
        public GameplayStartParameters gameplayParameters;
        public LevelFeatureOverrideList levelFeatureOverrides;
        public DateTime timeStarted;
        public float levelHeight;
        public List<GridNodeData> gridNodeList = new List<GridNodeData>();
        public List<HingeData> hingeDataList = new List<HingeData>();
        public List<PowerUpData> powerUpDataList = new List<PowerUpData>();
        public List<RopeData> ropeList = new List<RopeData>();
    }

    public class LevelFeatureOverrideList
    {
        private readonly List<LevelFeatureOverride> _overrides;

        public LevelFeatureOverrideList(List<LevelFeatureOverride> overrides)
        {
            _overrides = overrides;
        }

        public bool IsSet(LevelFeatureOverride overrideFlag)
        {
            // True when any entry equals the flag; an empty list gives false.
            return _overrides.Exists(o => o == overrideFlag);
        }
    }
}
