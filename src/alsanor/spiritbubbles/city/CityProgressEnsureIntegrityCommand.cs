/*
 * Walks every main-branch level from 1 up to the last unlocked one, re-creating missing building
 * progress for blocking nodes and unlocking boost features taught in beaten tiers. It then
 * completes city tutorials whose trigger condition already holds and saves user data once at the
 * end. Both per-level steps pass over the last unlocked level itself.
 */
using System.Collections.Generic;
using alsanor.spiritbubbles.foundation;
using alsanor.spiritbubbles.application;
using alsanor.spiritbubbles.gameplay.config;
using alsanor.spiritbubbles.city.config;
using UnityEngine;

namespace alsanor.spiritbubbles.city
{
    // This command is used to ensure that all previously unlocked content is actually unlocked. This is needed for example when introducing a new
    // unlockable feature that is introduced at a level that is technically already unlocked. In theory just a call to UnlockAllPreviouslyLocked should be
    // happening before this all.
    // This command also ensures a similar properties for completed tutorials.
    public class CityProgressEnsureIntegrityCommand : BaseCommand
    {
        //PUBLIC ==============================================================
        public void Execute()
        {
            // The last unlocked node's city and branch are reused for every level in the loop, so
            // only that one branch of that one city is checked.
            NodePath nodePath = _cityModel.GetLastUnlockedMainBranchLevelPath();
            int to = nodePath.level;

            // Levels are 1-based. If the last unlocked level is 3, levels 1 and 2 are repaired and
            // level 3 is skipped by both helpers.
            for (int level = 1; level <= to; ++level)
            {
                NodePath nodePathFromLevel = new NodePath(nodePath.city, nodePath.branch, level);
                UnlockBlockingNodeIfNeeded(nodePathFromLevel, to);
                UnlockGameplayFeatures(nodePathFromLevel, to);
            }

            // Tutorials are handled after the per-level loop and do not depend on its range; they
            // iterate the whole city tutorial list.
            UnlockTutorials();

            // A single save after all steps persists the repaired progress together.
            _commandFactory.Get<SaveUserDataCommand>().Execute();
        }
        //=====================================================================

        [Inject]
        public CommandFactory _commandFactory { protected get; set; }
        [Inject]
        public CityModel _cityModel { private get; set; }
        [Inject]
        public UserDataModel _userDataModel { private get; set; }

        /// <summary>
        /// Creates empty building progress for a blocking node on any level below to; a level with
        /// no blocking node is left alone.
        /// </summary>
        void UnlockBlockingNodeIfNeeded(NodePath nodePath, int to) 
        {
            if (nodePath.level >= to)
            {
                return;
            }

            if (_cityModel.GetBlockingNodeAt(nodePath) != null) {
                _cityModel.ModifyCity(new UnlockBuildingForIntegrityTransaction(nodePath), null);
            }
        }

        /// <summary>
        /// For each tier already beaten on this level, maps the tier's tutorials to features and
        /// unlocks those not yet unlocked.
        /// </summary>
        void UnlockGameplayFeatures(NodePath nodePath, int to)
        {
            if (nodePath.level >= to)
            {
                return;
            }

            LevelNodeConfig levelConfig = _cityModel.cityConfig.GetLevelNodeConfig(nodePath);
            int beatenTiers = _cityModel.GetTiersBeaten(nodePath);
            
            // Tier indexes run from 0 to beatenTiers-1, so with 2 tiers beaten only tiers[0] and
            // tiers[1] are read; levelConfig.tiers must have at least that many entries.
            for (int index = 0; index < beatenTiers; index++)
            {
                List<TutorialName> gameplayTutorials = levelConfig.tiers[index].tutorials;
                foreach (TutorialName tutorial in gameplayTutorials)
                {
                    string feature = ConvertGameplayTutorialToUnlockableFeature(tutorial);
                    // The IsFeatureUnlocked check keeps an already unlocked feature from being
                    // unlocked a second time.
                    if (feature != null && !_userDataModel.progress.IsFeatureUnlocked(feature))
                    {
                        _commandFactory.Get<UnlockFeatureCommand>().Execute(feature);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the feature key for the three boost popup tutorials and null for every other
        /// tutorial, which the caller then skips.
        /// </summary>
        string ConvertGameplayTutorialToUnlockableFeature(TutorialName tutorial)
        {
            switch (tutorial)
            {
                case TutorialName.PopupRemoveHingeBoost:
                    return UnlockableFeatures.REMOVE_HINGE_BOOST;
                case TutorialName.PopupFireballBoost:
                    return UnlockableFeatures.FIREBALL_BOOST;
                case TutorialName.PopupBombRushBoost:
                    return UnlockableFeatures.BOMB_RUSH_BOOST;
                default:
                    // A tutorial whose name contains "boost" but has no case above is logged as an
                    // error and still returns null, so an unmapped boost tutorial shows up in
                    // logs.
                    if (tutorial.ToString().Contains("boost", false))
                    {
                        SBDebug.LogError("Integrity check, forgot to map a gameplay feature to: " + tutorial);
                    }
                    return null;
            }
        }

        /// <summary>
        /// Completes each city tutorial whose trigger already holds: level-unlocked tutorials once
        /// their level has at least one beaten tier, and building tutorials once the building is
        /// built.
        /// </summary>
        void UnlockTutorials()
        {
            foreach (CityTutorial tutorial in Tutorials.GetCityTutorials())
            {
                switch (tutorial.trigger)
                {
                    case CityTutorial.Trigger.LevelUnlocked:
                        if (_cityModel.GetTiersBeaten(tutorial.path) > 0)
                        {
                            _commandFactory.Get<CompleteCityTutorialWithFeaturesCommand>().Execute(tutorial);
                        }
                        break;

                    case CityTutorial.Trigger.BuildingUnlocked:
                    case CityTutorial.Trigger.BuildingHasEnoughBuilders:
                        if (_cityModel.IsBuildingBuilt(tutorial.path))
                        {
                            _commandFactory.Get<CompleteCityTutorialWithFeaturesCommand>().Execute(tutorial);
                        }
                        break;

                    default:
                        // Any trigger kind without a case here aborts the whole command with an
                        // exception before the final save runs.
                        throw new UnityException("Unsupported trigger type: " + tutorial.trigger);
                }
            }
        }

        /// <summary>
        /// City transaction that gives a node building progress only if it has none, so existing
        /// progress is never overwritten.
        /// </summary>
        class UnlockBuildingForIntegrityTransaction : BaseCityTransaction
        {
            NodePath _nodePath;

            public UnlockBuildingForIntegrityTransaction(NodePath nodePath)
            {
                _nodePath = nodePath;
            }

            /// <summary>
            /// trackingData is not used here; the only change is the fresh BuildingProgress set
            /// when the lookup returns null.
            /// </summary>
            public override void Execute(CityConfig cityConfig, CityProgress cityProgress, Dictionary<string, object> trackingData)
            {
                BuildingProgress buildingProgress = cityProgress.GetBuildingProgress(_nodePath);

                if (buildingProgress == null)
                {
                    cityProgress.SetBuildingProgress(_nodePath, new BuildingProgress());
                }
            }
        }
    }
}
