using System;
using System.Collections.Generic;

namespace alsanor.spiritbubbles.gameplay
{
    /// <summary>
    /// Weighted random choice of an index, limited to indexes whose mask entry is true.
    /// </summary>
    public static class RandomIndexGenerator
    {
        // Used to avoid unnecessary GC, but doesn't have to be set in stone
        private const int NUMBER_OF_PROBABILITIES_WE_USUALLY_USE = 5;

        /// <summary>
        /// This methods returns a random index based on the ratio of probabilities
        /// with an index being chosen based on weights that are calculated, if 
        /// probabilities that are set to 0 will never be returned, if all probabilities
        /// are set to 0 now all indexes are possible to be returned.
        /// 
        /// Use the mask to determine what indexes are actually permitted to be returned, all indexes with a mask of true will be in the list of possible indexes to select.
        /// </summary>
        /// <returns>The index.</returns>
        /// <param name="probabilities">Probabilities to be used in choosing an index</param>
        /// <param name="mask">Mask array that determines what indexes are permitted to be selected</param>
        public static int GetIndex(float[] probabilities, bool[] mask)
        {
            // -1 thus means (by convention) decision failed.
            int resultIndex = -1;

            // Null arrays or mismatched lengths throw UnityException; nothing is chosen.
            if(probabilities == null || mask == null)
            {
                throw new UnityEngine.UnityException("Neither mask nor probabilities should be null");
            }

            if (probabilities.Length != mask.Length)
            {
                throw new UnityEngine.UnityException("Probabilties and mask lengths should match");
            }

            // Setup - take the mask and determine what indexes are allowed as well as get the probabilities
            // for those indexes
            List<int> allowedIndexes = new List<int>(NUMBER_OF_PROBABILITIES_WE_USUALLY_USE);
            List<float> probabiltiesForAllowedIndexes = new List<float>(NUMBER_OF_PROBABILITIES_WE_USUALLY_USE);

            // Only masked-in indexes are kept. The returned value is still an index into the
            // caller's original arrays.
            for (int i = 0; i < mask.Length; i++)
            {
                if (mask[i])
                {
                    allowedIndexes.Add(i);
                    probabiltiesForAllowedIndexes.Add(probabilities[i]);
                }
            }

            // Sum of all the probabilities
            float sumOfProbabilities = 0f;

            for (int masked_index = 0; masked_index < probabiltiesForAllowedIndexes.Count; masked_index++)
            {
                sumOfProbabilities += probabiltiesForAllowedIndexes[masked_index];
            }

            // Now, if we have a 0 probability set for all the possible indexes return any one of them
            if (sumOfProbabilities == 0f)
            {
                // When all allowed weights are zero, the choice is uniform among the allowed
                // indexes. An all-false mask also lands here and throws.
                if(allowedIndexes.Count == 0)
                {
                    throw new UnityEngine.UnityException("No indexes to choose from when generating a random index");
                }

                int random_selected_index = UnityEngine.Random.Range(0, allowedIndexes.Count);
                resultIndex = allowedIndexes[random_selected_index];
            }
            // otherwise we pick one based on relative ratios of position (this means that only the ratio of these probabilities matter and not
            // that the chance * total sum = 1)
            else
            {
                // Normalises the local list only; the caller's array is left unchanged. For
                // example, weights 2, 5, 0.5, 2.5 (sum 10) become 0.2, 0.5, 0.05, 0.25.
                for (int relative_index = 0; relative_index < probabiltiesForAllowedIndexes.Count; relative_index++)
                {
                    var prob_ref = probabiltiesForAllowedIndexes;
                    prob_ref[relative_index] = prob_ref[relative_index] / sumOfProbabilities;
                }

                // now normalized probabilities, create a random value between 0 and 1
                // lets say the random value is 0.432, and we have probs for 4 indexes, 0.2, 0.5, 0.05, 0.25

                // we iterate: accumulate, if so far we are still smaller than the random value, find an index then
                // this is the same as compering the values to the accumulator
                // eg 0.2 < 0.432, accumulator is now 0.2; 0.2 + 0.5 > 0.432 (accumulator no longer checked), so pick index "1"
                float cutoffValue = UnityEngine.Random.value;
                float accumulatedProbablity = 0f;

                for (int relative_index = 0; relative_index < probabiltiesForAllowedIndexes.Count; relative_index++)
                {
                    accumulatedProbablity += probabiltiesForAllowedIndexes[relative_index];

                    // Uses <=, so a cutoff exactly equal to a running total selects that index.
                    if (cutoffValue <= accumulatedProbablity)
                    {
                        resultIndex = allowedIndexes[relative_index];
                        break;
                    }
                    else
                    {
                        // Reached only when the cutoff exceeds every running total.
                        if(relative_index == (probabiltiesForAllowedIndexes.Count - 1))
                        {
                            throw new UnityEngine.UnityException("Index wasn't found, something went wrong!");
                        }
                    }
                }
            }

            // Every path either assigns an allowed index or throws, so -1 is not returned.
            return resultIndex;
        }
    }
}
