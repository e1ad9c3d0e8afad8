/*
 * Static helpers that merge two dictionaries or two lists into one, as CityProgress does when
 * combining two snapshots. The dictionary variants take every key from either input and call a
 * caller-supplied function only for keys both inputs share. The conflict-handling variant lets
 * that function refuse a merge, and then reports failure without a result.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace alsanor.spiritbubbles.application
{
    public static class CollectionsMergeHelper
    {
        public delegate TValue MergeWithoutConflictHandlingFunc<TValue>(TValue value1, TValue value2);

        public static Dictionary<TKey, TValue> MergeWithoutConflictHandling<TKey, TValue>(Dictionary<TKey, TValue> dict1,
            Dictionary<TKey, TValue> dict2, MergeWithoutConflictHandlingFunc<TValue> mergeFunc)
        {
            // A null input returns the other input object itself, not a copy; two null inputs
            // return null.
            if (dict1 == null)
            {
                return dict2;
            }
            else if (dict2 == null)
            {
                return dict1;
            }

            // The result starts as a new dictionary filled with dict1's pairs, so neither input
            // dictionary is modified.
            Dictionary<TKey, TValue> result = new Dictionary<TKey, TValue>(dict1);
            foreach (KeyValuePair<TKey, TValue> pair in dict2)
            {
                if (result.ContainsKey(pair.Key))
                {
                    // The merge function is checked only on a shared key, so a null function works
                    // when the keys do not overlap.
                    if (mergeFunc == null)
                    {
                        throw new UnityException("Merge function is missing");
                    }
                    result[pair.Key] = mergeFunc(result[pair.Key], pair.Value);
                }
                else
                {
                    result.Add(pair.Key, pair.Value);
                }
            }

            return result;
        }

        public delegate bool MergeWithConflictHandlingFunc<T>(T value1, T value2, out T result);

        public static bool MergeWithConflictHandling<TKey, TValue>(Dictionary<TKey, TValue> dict1,
            Dictionary<TKey, TValue> dict2, out Dictionary<TKey, TValue> result, MergeWithConflictHandlingFunc<TValue> mergeFunc)
        {
            result = null;
            Dictionary<TKey, TValue> merge = new Dictionary<TKey, TValue>();

            List<TKey> keys = new List<TKey>(dict1.Keys);

            foreach (TKey key in dict2.Keys)
            {
                if (!keys.Contains(key))
                {
                    keys.Add(key);
                }
            }

            foreach (TKey key in keys)
            {
                // A key missing from one side reads as default(TValue). For reference types that
                // null lets the other side's value through without calling the merge function. For
                // value types the null checks are always false, so the merge function also
                // receives the default for the missing side.
                TValue value1 = default(TValue);
                dict1.TryGetValue(key, out value1);
                TValue value2 = default(TValue);
                dict2.TryGetValue(key, out value2);
                TValue mergeValue;
                bool mergeResult = false;

                // This needs to happen for extended level feature. That means, when the level is "new", the progress will be a default LevelProgress.
                // This is only necessary for Levels.
                if (value1 == null && value2 != null)
                {
                    mergeValue = value2;
                    mergeResult = true;
                }
                else if (value2 == null && value1 != null)
                {
                    mergeValue = value1;
                    mergeResult = true;
                }
                else
                {
                    if (mergeFunc == null)
                    {
                        throw new UnityException("Merge function is missing");
                    }

                    mergeResult = mergeFunc(value1, value2, out mergeValue);
                }

                // The first refused key ends the merge: result stays null and the partly built
                // dictionary is dropped.
                if (!mergeResult)
                {
                    return false;
                }
                merge[key] = mergeValue;
            }

            result = merge;
            return true;
        }
        public static List<T> MergeWithoutDuplicates<T>(List<T> list1,
            List<T> list2)
        {
            if (list1 == null)
            {
                return list2;
            }
            else if (list2 == null)
            {
                return list1;
            }

            List<T> result = new List<T>(list1);
            result.AddRange(list2);

            // Distinct keeps the first occurrence of each item in order, so duplicates inside
            // list1 or list2 are removed too. A null input skips this step and returns the other
            // list unchanged.
            result = result.Distinct().ToList();

            return result;
        }

    }
}
