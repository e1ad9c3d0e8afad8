/*
 * Runs the end-of-level fireworks as a coroutine: it flags the pause and companion models,
 * disables game logic, stacks a firework cannon rule, and fires randomly angled firework bubbles
 * until the cannon is out of shots. The rule's colors come from the level's resource color groups.
 * When there are several groups, a config-driven weighted list supplies them. Afterwards it waits
 * for falling bubbles and then for falling shards.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using alsanor.spiritbubbles.application;
using alsanor.spiritbubbles.foundation;
using alsanor.spiritbubbles.gameplay.config;

namespace alsanor.spiritbubbles.gameplay
{
    public class FireworksCommand : AsyncCommand
    {
        [Inject] public CannonModel _cannonModel { private get; set; }
        [Inject] public CommandFactory _commandFactory { private get; set; }
        [Inject] public ICannonEngine _cannonEngine { private get; set; }
        [Inject] public CompanionModel _companionModel { private get; set; }
        [Inject] public PauseModel _pauseModel { private get; set; }
        [Inject] public ConfigService _configService { private get; set; }
        [Inject] public BubbleColorModel _bubbleColorModel { private get; set; }

        protected override IEnumerator Run()
        {
            _pauseModel.isChainReactionEffectDisabledByFireworks = true;
            _companionModel.isChargeUpDisabledByFireworks = true;

            _commandFactory.Get<DisableLogicCommand>().Execute();
            
            // Runs before the loop so that the firework rule is already on the cannon's rule stack
            // when the first firework bubble is shot.
            PrepareCannonRuleForFirework();

            // Spreads the remaining shots over about three seconds but never spaces them more than
            // half a second apart. For example, 10 shots give 3 / 10 = 0.3 s each, while 4 shots
            // give 0.75 s, which is capped to 0.5 s. With no shots left the delay is 0, which also
            // avoids dividing by zero.
            float delayBetweenShots = _cannonModel.shotsLeft > 0 ? System.Math.Min(0.5f, 3f / _cannonModel.shotsLeft) : 0;

            while(!_cannonModel.IsOutOfShots) {
                yield return new WaitForSeconds(delayBetweenShots);

                // The int overload of Random.Range excludes its upper bound, so the angles run
                // from -45 to 44.
                int randomAngle = Random.Range(-45, 45);
                _cannonEngine.ShootFireworkBubble(randomAngle);
            }

            yield return _commandFactory.Get<WaitForFallingBubblesCommand>().ExecuteAsync();
            yield return _commandFactory.Get<WaitForFallingShardsCommand>().ExecuteAsync();
        }

        /// <summary>
        /// With no resource color groups for the level, every mapped color is used; with exactly
        /// one group, only that group's color is used; with more than one, the weighted list is
        /// used. The new rule reuses the config of the current rule and is stacked on top of it.
        /// </summary>
        private void PrepareCannonRuleForFirework() {
            var associatedColorGroups = _bubbleColorModel.GetResourceColorGroupsForThisLevel();

            List<BubbleColor> intendedBubbleColors = null;

            if (associatedColorGroups.Count == 0) { // all bubble colors
                intendedBubbleColors = new List<BubbleColor>(_bubbleColorModel.groupToColorMap.Values);
            } else if (associatedColorGroups.Count == 1) { // all bubbles of one type
                intendedBubbleColors = new List<BubbleColor>{
                    _bubbleColorModel.groupToColorMap[associatedColorGroups[0]]
                };
            } else {// all bubbles of one of the types, at random, with exceptions in which we need to use probabilities
                intendedBubbleColors = CalculateFireworksColorsWithProbabilities();
            }

            _cannonModel.StackCannonRule(new FireworkCannonRule(intendedBubbleColors, _cannonModel.CurrentCannonRule.config, _bubbleColorModel.groupToColorMap));
        }

        /// <summary>
        /// Casts the enum to its integer value, so that value is the slot in both the signature
        /// string and relativeProbabilities; reordering the enum moves every slot.
        /// </summary>
        private int ResourceTypeIndex(Resource.Type type) {
            // we are relying here on the ordinality of the Resource.Type enum
            return (int)type;
        }

        /// <summary>
        /// Builds a key with one '0' or '1' per resource type, '1' where the level uses that type,
        /// and looks the key up in the scoring config. For example, the key is "0101" when only the
        /// second and fourth of four types are present. With no match it logs an error and returns
        /// one color per configured group. Otherwise each resource type's color is repeated by its
        /// weight, so weights 3, 1 and 0 give three copies, one copy and no copies.
        /// </summary>
        private List<BubbleColor> CalculateFireworksColorsWithProbabilities() {
            var associatedColorGroups = _bubbleColorModel.GetResourceColorGroupsForThisLevel();

            var allConfiguredColors = associatedColorGroups.ConvertAll(apg);
            var allAvailableResources = Resource.GetAllTypes();

            // Construct a signature that identifies the used resource types
            char[] resourceSignatureArray = new char[allAvailableResources.Count];

            for(int i = 0 ; i < allAvailableResources.Count ; i++)
                resourceSignatureArray[i] = '0';

            var resourcesAssociatedWithCurrentLevel = _bubbleColorModel.GetResourcesForThisLevel ();

            foreach(var type in allAvailableResources) {
                // we will now set the bit for this entry to 1, if the resource is present for this level
                bool bitValue = resourcesAssociatedWithCurrentLevel.Contains(type);

                resourceSignatureArray[ResourceTypeIndex(type)] = bitValue ? '1' : '0';
            }

            string resourceSignature = new string(resourceSignatureArray);

            var probabilitySets = _configService.GetConfig<ScoringConfig>().fireworkProbabilities;

            if(!probabilitySets.ContainsKey(resourceSignature)) {
                SBDebug.LogError("Could not resolve firework probability", "Signature key: " + resourceSignature);
                return allConfiguredColors;
            }

            FireworkProbabilitySet matchingProbabilitySet = probabilitySets[resourceSignature];

            List<BubbleColor> allPossibleBubbleColorsForThisLevel = new List<BubbleColor>();

            
            foreach(var type in allAvailableResources) {
                var associatedBubbleColor = _bubbleColorModel.allResourcesToColorsMap[type];
                var index = ResourceTypeIndex(type);
                var it = matchingProbabilitySet.relativeProbabilities[index];

                for(int i = 0 ; i < it ; i++) {
                    allPossibleBubbleColorsForThisLevel.Add(associatedBubbleColor);
                }
            }

            return allPossibleBubbleColorsForThisLevel;
        }

        private BubbleColor apg(ColorGroup colorGroup) {
            return _bubbleColorModel.groupToColorMap[colorGroup];
        }
    }
}
