/*
 * Picks the color of each new cannon bubble from per-group spawn weights. Setup turns each
 * positive weight into a ColorState and gives it a per-sequence cap, equal to its weight divided
 * by the smallest weight, rounded. GetNextColor draws a weighted random color among states whose
 * color is in the caller's set and that are still under their cap. It then counts the use, and
 * resets all counts once nothing in the set is left under its cap. When no state qualifies, it
 * falls back to a state taken from all states.
 */
using System;
using System.Collections.Generic;
using alsanor.spiritbubbles.gameplay.config;

namespace alsanor.spiritbubbles.gameplay
{
    public class CannonRule
    {
        /// <summary>
        /// One entry per color group with a positive weight, in group index order.
        /// </summary>
        protected List<ColorState> _colorStates;
        private readonly CannonSpawningRuleConfig _config;

        public CannonRule(CannonSpawningRuleConfig config, Dictionary<ColorGroup, BubbleColor> groupToColorMap)
        {
            _config = config;
            Setup(groupToColorMap);
        }

        public virtual BubbleColor GetNextColor(HashSet<BubbleColor> colorsToChooseFrom)
        {
            return GetColorFromConfig(colorsToChooseFrom);
        }

        /// <summary>
        /// True when at least one of this rule's colors is in the given set; an empty set gives
        /// false.
        /// </summary>
        public bool ContainsColors(HashSet<BubbleColor> colors)
        {
            bool containsColor = false;
            foreach (ColorState state in _colorStates)
            {
                if (colors.Contains(state.color))
                {
                    containsColor = true;
                    break;
                }
            }
            return containsColor;
        }

        public virtual bool IsAllowedToMakeColorUseful => true;

        public CannonSpawningRuleConfig config => _config;

        private void Setup(Dictionary<ColorGroup, BubbleColor> groupToColorMap)
        {
            _colorStates = new List<ColorState>();
            // Array index i is taken as ColorGroup value i, so weights must follow the enum order.
            // groupToColorMap needs an entry for each group with a positive weight, or the
            // Dictionary indexer throws.
            for (int i = 0; i < _config.spawningProbabilities.Length; i++)
            {
                if (_config.spawningProbabilities[i] > 0)
                {
                    _colorStates.Add(new ColorState
                    {
                        color = groupToColorMap[(ColorGroup)(i)],
                        timesUsedInThisSequence = 0,
                        probability = _config.spawningProbabilities[i]
                    });
                }
            }
            CalculateMaxSpawnNumbers();
        }

        private BubbleColor GetColorFromConfig(HashSet<BubbleColor> colorsToChooseFrom)
        {
            // Incremented before the end-of-sequence check, so that check sees this pick.
            var chosenState = GetNextColorState(colorsToChooseFrom);
            chosenState.timesUsedInThisSequence++;
            CheckEndOfSequenceAfterSpawn(colorsToChooseFrom);
            return chosenState.color;
        }

        /// <summary>
        /// Keeps states whose color is in the set, whose weight is positive and whose use count is
        /// below the cap, summing their weights. With none left, the total is 0 and the pick falls
        /// back to all states.
        /// </summary>
        private ColorState GetNextColorState(HashSet<BubbleColor> colorsToChooseFrom)
        {
            var availableColors = new List<ColorState>();

            float totalProbabilityValue = 0;

            foreach (ColorState state in _colorStates)
            {
                bool canShootBubble = colorsToChooseFrom.Contains(state.color);
                bool haveProbability = state.probability > 0;
                // True while the color is still under its cap.
                bool reachMaxNumberOfTimes = state.timesUsedInThisSequence < state.maxTimesInSequence;
                if (canShootBubble && haveProbability && reachMaxNumberOfTimes)
                {
                    availableColors.Add(state);
                    totalProbabilityValue += state.probability;
                }
            }

            if (totalProbabilityValue > 0)
            {
                return ChoseColorFromStateProbabilities(availableColors, totalProbabilityValue);
            }

            return ChooseColorFromSet(_colorStates);
        }

        /// <summary>
        /// Roulette pick. With weights 2 and 3, the total is 5; Random.value 0.5 gives 2.5, which
        /// passes the first running sum 2 and falls within 5, so the second state is chosen. If no
        /// running sum reaches the random value, it falls back to ChooseColorFromSet.
        /// </summary>
        private ColorState ChoseColorFromStateProbabilities(List<ColorState> availableColors, float totalProbabilityValue)
        {
            // Pick a random value between 0-probability values available
            ColorState preselectedState = null;
            float randomValue = UnityEngine.Random.value * totalProbabilityValue;

            // See which bubble corresponds to the random value we have chosen
            float sum = 0.0f;
            for (int i = 0; i < availableColors.Count; i++)
            {
                if (availableColors[i].probability > 0)
                {
                    sum += availableColors[i].probability;
                    if (randomValue <= sum)
                    {
                        preselectedState = availableColors[i];
                        break;
                    }
                }
            }

            return preselectedState ?? ChooseColorFromSet(availableColors);
        }

        /// <summary>
        /// If there are colors in our availableColors list, choose one of those.
        /// Otherwise, choose a random color.
        /// </summary>
        /// <returns>The color from set.</returns>
        /// <param name="availableColors">Available colors.</param>
        private ColorState ChooseColorFromSet(List<ColorState> availableColors)
        {
            // Uniform random pick over all states, used only when availableColors is empty.
            ColorState color = _colorStates[UnityEngine.Random.Range(0, _colorStates.Count)];

            if (availableColors.Count > 0)
            {
                // Takes the element returned by Any() and returns the matching entry of
                // _colorStates, compared by reference.
                ColorState selectedColor =  availableColors.Any();
                for (int k = 0; k < _colorStates.Count; k++)
                {
                    if (_colorStates[k] == selectedColor)
                    {
                        color = _colorStates[k];
                        break;
                    }
                }
            }
            return color;
        }

        /// <summary>
        /// Two things trigger a reset: no state in the set is left under its cap, or some state has
        /// gone past its cap. The second can happen when a fallback picks a state already at its
        /// cap.
        /// </summary>
        private void CheckEndOfSequenceAfterSpawn(HashSet<BubbleColor> colorsToChooseFrom)
        {
            bool anyColorAvailableToChooseFrom = false;
            bool anyColorOverMaxAmountInSequence = false;

            for (int i = 0; i < _colorStates.Count; i++)
            {
                bool notUsedColor = _colorStates[i].timesUsedInThisSequence < _colorStates[i].maxTimesInSequence;
                bool colorInList = colorsToChooseFrom.Contains(_colorStates[i].color);
                if (notUsedColor && colorInList)
                {
                    anyColorAvailableToChooseFrom = true;
                }
                else if (_colorStates[i].timesUsedInThisSequence > _colorStates[i].maxTimesInSequence)
                {
                    anyColorOverMaxAmountInSequence = true;
                }
            }

            if (!anyColorAvailableToChooseFrom || anyColorOverMaxAmountInSequence)
            {
                for (int i = 0; i < _colorStates.Count; i++)
                {
                    _colorStates[i].timesUsedInThisSequence = 0;
                }
            }
        }

        /// <summary>
        /// Example: weights 1, 2.4 and 3 give caps 1, 2 and 3, since each weight is divided by the
        /// smallest, 1, and rounded. Only positive weights reach _colorStates, so the divisor is
        /// never zero and every cap is at least 1.
        /// </summary>
        private void CalculateMaxSpawnNumbers()
        {
            ColorState preselectedState = null;
            foreach (ColorState state in _colorStates)
            {
                if (preselectedState == null || state.probability < preselectedState.probability)
                {
                    preselectedState = state;
                }
            }

            if (preselectedState != null)
            {
                foreach (ColorState state in _colorStates)
                {
                    state.maxTimesInSequence = (int)Math.Round(state.probability / preselectedState.probability);
                }
            }
        }

        /// <summary>
        /// A class, so the lists built during a pick share these objects with _colorStates, and
        /// incrementing the chosen state updates the rule's own counters.
        /// </summary>
        protected class ColorState
        {
            public BubbleColor color;
            public int timesUsedInThisSequence;
            public int maxTimesInSequence;
            public float probability;
        }
    }
}
