/*
 * Level data in two shapes. LevelConfig is a plain serializable class with a nested
 * LevelLogicConfig for logic objects. LevelConfigSO is an asset with the same top-level fields,
 * fewer object kinds, and its logic lists at top level. ToLevelConfig copies the asset into a
 * LevelConfig by matching public field names through reflection, so a value moves only if both
 * classes declare a field under the same name. Both constructors spread the color group
 * probabilities evenly, and both check the version against their own constant. LevelConfigWrapper
 * stores a whole LevelConfig in an asset.
 */
using System.Collections.Generic;
using UnityEngine;

namespace alsanor.spiritbubbles.gameplay.config
{
    /// <summary>
    /// Logic objects of a level, kept as one object inside LevelConfig; every list starts empty,
    /// not null.
    /// </summary>
    [System.Serializable]
    public class LevelLogicConfig
    {
        public List<GridGroupConfig> gridGroups = new List<GridGroupConfig>();

        public List<LogicNodeConfig> logicNodes = new List<LogicNodeConfig>();
        public List<LogicTriggerConfig> logicTriggers = new List<LogicTriggerConfig>();
        public List<LogicConnectionSenderConfig> logicSenders = new List<LogicConnectionSenderConfig>();
        public List<LogicConnectionReceiverConfig> logicReceivers = new List<LogicConnectionReceiverConfig>();

        public List<CannonRuleOverwriteSwitchConfig> cannonRuleOverwriteSwitches =
            new List<CannonRuleOverwriteSwitchConfig>();

        public List<PowerUpAttractorSwitchConfig> powerUpAttractorSwitches = new List<PowerUpAttractorSwitchConfig>();

        public List<TutorialLogicConfig> tutorialLogics = new List<TutorialLogicConfig>();
        public List<TrackFunnelLogicConfig> trackFunnelLogics = new List<TrackFunnelLogicConfig>();
        public List<GameplayStoryElementSwitchConfig> storyElementSwitches = new List<GameplayStoryElementSwitchConfig>();
        public List<LitFireLogicConfig> litFireLogics = new List<LitFireLogicConfig>();
        public List<BlockInputSwitchConfig> blockInputSwitches = new List<BlockInputSwitchConfig>();

        public List<ObjectiveBalloonTriggerLogicConfig> objectiveBalloonTriggers =
            new List<ObjectiveBalloonTriggerLogicConfig>();

    }

    [System.Serializable]
    public class LevelConfig
    {
        public class Constants
        {
            public const int CURRENT_VERSION = 4;
        }

        /// <summary>
        /// Starts at the current version; deserialized data replaces it with the stored value,
        /// which ValidateVersion then checks.
        /// </summary>
        public int version = Constants.CURRENT_VERSION;
        public int numberOfShots;
        public ObjectiveType objectiveType;
        public int objectiveGoal;
        /// <summary>
        /// One entry per value of EnumUtils.GetValues&lt;ColorGroup&gt;, in that order.
        /// </summary>
        public float[] levelColorGroupProbabilties;
        public PowerUpType designatedCompanion;
        public float heightWhereBubblesEnd;
        public float extraSpaceOnTop;
        public CannonSpawningRuleConfig[] cannonSpawningRules;
        /// <summary>
        /// No initializer, so it is null on a new instance until set.
        /// </summary>
        public List<BubbleConfig> bubbles;

        /// <summary>
        /// The lists from here on start empty; the ones LevelConfigSO has no field for stay empty
        /// after ToLevelConfig.
        /// </summary>
        public List<LevelFeatureOverride> levelFeatureOverrides = new List<LevelFeatureOverride>();
        public List<IronBubbleConfig> ironBubbles = new List<IronBubbleConfig>();
        public List<IronMagnetConfig> ironMagnets = new List<IronMagnetConfig>();
        public List<PigeonHouseConfig> pigeonHouses = new List<PigeonHouseConfig>();
        public List<ObjectiveBalloonConfig> objectiveBalloons = new List<ObjectiveBalloonConfig>();
        public List<ObjectiveCollectibleConfig> objectiveCollectibles = new List<ObjectiveCollectibleConfig>();
        public List<LiftingBalloonConfig> liftingBalloons = new List<LiftingBalloonConfig>();
        public List<TurbineConfig> turbines = new List<TurbineConfig>();
        public List<BouncerConfig> bouncers = new List<BouncerConfig>();
        public List<SpikesConfig> spikes = new List<SpikesConfig>();
        public List<TorchConfig> torches = new List<TorchConfig>();
        public List<TorchRoomDelimiterConfig> torchRoomDelimiters= new List<TorchRoomDelimiterConfig>();
        public List<MineCartWaypointConfig> mineCartWaypoints = new List<MineCartWaypointConfig>();
        public List<StringBouncerConfig> stringBouncers = new List<StringBouncerConfig>();
        public List<PendingMigrationConfig> pendingMigrations = new List<PendingMigrationConfig>();
        public List<RopeConfig> ropes = new List<RopeConfig>();
        public List<GameplayStoryElementConfig> storyElements = new List<GameplayStoryElementConfig>();

        /// <summary>
        /// ToLevelConfig leaves this object in place and fills its lists one by one, since
        /// LevelConfigSO has no field named logic.
        /// </summary>
        public LevelLogicConfig logic = new LevelLogicConfig();

        public LevelConfig()
        {
            var values = EnumUtils.GetValues<ColorGroup>();
            levelColorGroupProbabilties = new float[values.Count];
            for (var i = 0; i < values.Count; i++)
            {
                // With n values each gets 1/n, e.g. 0.25 for four, so the entries add up to 1;
                // with no values the array is empty.
                levelColorGroupProbabilties[i] = 1f / (float) values.Count;
            }
        }

        public float LevelHeight
        {
            // Example: bubbles ending at 20 with 3 extra on top gives a height of 23.
            get { return heightWhereBubblesEnd + extraSpaceOnTop; }
        }

        public bool ValidateVersion()
        {
            // The match must be exact, so both older and newer versions are rejected; the error is
            // logged and the caller gets false.
            if (version != Constants.CURRENT_VERSION)
            {
                Debug.LogError("Level config version is outdated!");
                return false;
            }

            return true;
        }
    }

    /// <summary>
    /// Asset form of a level. It holds fewer kinds of objects than LevelConfig and keeps the logic
    /// lists at top level; ToLevelConfig maps them back into LevelConfig.logic.
    /// </summary>
    [System.Serializable]
    public class LevelConfigSO : ScriptableObject
    {
        /// <summary>
        /// Separate from LevelConfig.Constants.CURRENT_VERSION and not linked to it. ToLevelConfig
        /// copies the asset's version into the result, where it is checked against LevelConfig's
        /// constant, so converted levels validate only while the two values agree.
        /// </summary>
        public const int CURRENT_VERSION = 4;

        public int version = CURRENT_VERSION;
        public int numberOfShots;
        public ObjectiveType objectiveType;
        public int objectiveGoal;
        public float[] levelColorGroupProbabilties;
        public PowerUpType designatedCompanion;
        public float heightWhereBubblesEnd;
        public float extraSpaceOnTop;
        public CannonSpawningRuleConfig[] cannonSpawningRules;
        /// <summary>
        /// No initializer, so it is null until assigned; ToLevelConfig then leaves the result's
        /// bubbles null as well.
        /// </summary>
        public List<BubbleConfig> bubbles;

        public List<ObjectiveBalloonConfig> objectiveBalloons = new List<ObjectiveBalloonConfig>();
        public List<ObjectiveCollectibleConfig> objectiveCollectibles = new List<ObjectiveCollectibleConfig>();
        public List<LiftingBalloonConfig> liftingBalloons = new List<LiftingBalloonConfig>();
        public List<BouncerConfig> bouncers = new List<BouncerConfig>();
        public List<SpikesConfig> spikes = new List<SpikesConfig>();
        public List<TorchConfig> torches = new List<TorchConfig>();
        public List<TorchRoomDelimiterConfig> torchRoomDelimiters = new List<TorchRoomDelimiterConfig>();
        public List<MineCartWaypointConfig> mineCartWaypoints = new List<MineCartWaypointConfig>();
        public List<StringBouncerConfig> stringBouncers = new List<StringBouncerConfig>();
        public List<PendingMigrationConfig> pendingMigrations = new List<PendingMigrationConfig>();
        public List<RopeConfig> ropes = new List<RopeConfig>();

        public List<GridGroupConfig> gridGroups = new List<GridGroupConfig>();
        public List<LogicNodeConfig> logicNodes = new List<LogicNodeConfig>();
        public List<LogicConnectionSenderConfig> logicSenders = new List<LogicConnectionSenderConfig>();
        public List<LogicConnectionReceiverConfig> logicReceivers = new List<LogicConnectionReceiverConfig>();

        public List<CannonRuleOverwriteSwitchConfig> cannonRuleOverwriteSwitches =
            new List<CannonRuleOverwriteSwitchConfig>();

        public LevelConfigSO()
        {
            var values = EnumUtils.GetValues<ColorGroup>();
            levelColorGroupProbabilties = new float[values.Count];
            for (var i = 0; i < values.Count; i++)
            {
                levelColorGroupProbabilties[i] = 1f / (float) values.Count;
            }
        }

        public float LevelHeight
        {
            get { return heightWhereBubblesEnd + extraSpaceOnTop; }
        }

        public bool ValidateVersion()
        {
            if (version != CURRENT_VERSION)
            {
                Debug.LogError("Level config version is outdated!");
                return false;
            }

            return true;
        }

        public LevelConfig ToLevelConfig()
        {
            var resultConfig = new LevelConfig();

            // LevelConfig's public fields drive the copy; each is looked up by the same name on
            // LevelConfigSO.
            var fields = typeof(LevelConfig).GetFields();
            foreach (var field in fields)
            {
                var fieldName = field.Name;
                if (fieldName.Equals("CURRENT_VERSION"))
                {
                    continue;
                }

                var soField = typeof(LevelConfigSO).GetField(fieldName);
                // A LevelConfig field the asset lacks, such as ironBubbles or turbines, keeps the
                // value its initializer or the constructor gave it.
                if (soField != null)
                {
                    var soVal = soField.GetValue(this);
                    // A null on the asset also keeps the default; e.g. a missing probability array
                    // leaves the constructor's even spread.
                    if (soVal != null)
                    {
                        // Reference values are assigned, not duplicated, so the result shares its
                        // lists and arrays with the asset and edits to them reach the asset's
                        // data. A same-named field of another type would make SetValue throw.
                        field.SetValue(resultConfig, soVal);
                    }
                }
            }

            foreach (var logicField in typeof(LevelLogicConfig).GetFields())
            {
                // Of the logic lists, only gridGroups, logicNodes, logicSenders, logicReceivers
                // and cannonRuleOverwriteSwitches exist on the asset; the rest stay empty.
                var soLogicField = typeof(LevelConfigSO).GetField(logicField.Name);
                var soLogicVal = soLogicField != null ? soLogicField.GetValue(this) : null;
                if (soLogicVal != null)
                {
                    logicField.SetValue(resultConfig.logic, soLogicVal);
                }
            }

            return resultConfig;
        }
    }

    /// <summary>
    /// Keeps a whole LevelConfig as one serialized field of an asset, with no conversion step.
    /// </summary>
    [System.Serializable]
    public class LevelConfigWrapper : ScriptableObject
    {
        public LevelConfig levelConfig;
    }
}
