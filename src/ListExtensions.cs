using System;
using System.Collections.Generic;
using UnityEngine;

public static class ListExtensions
{
    /// <summary>
    /// Returns a random element of the list. Throws an exception if the list is empty or null.
    /// </summary>
	public static T Any<T>(this List<T> list)
	{
		if(list == null)
		{
			throw new Exception("Trying to pick a random element of the list which is <null>!");
		}
		if(list.Count == 0)
		{
			throw new Exception("Can't pick a random element of the list which has 0 elements!");
		}

        // Integer Range excludes the maximum, so the index stays in 0..Count-1.
        return list[UnityEngine.Random.Range(0, list.Count)];
	}

    /// <summary>
    /// Returns a random element of the list and removes it from the list. Throws an exception if the list is empty or null.
    /// </summary>
	public static T PopAny<T>(this List<T> list)
	{
		if(list == null)
		{
			throw new Exception("Trying to pick a random element of the list which is <null>!");
		}
		if(list.Count == 0)
		{
			throw new Exception("Can't pick a random element of the list which has 0 elements!");
		}

		var randomIndex = UnityEngine.Random.Range(0, list.Count);
		var element = list[randomIndex];
		// RemoveAt shifts every later element down. Cost grows with the number of elements after
		// the index, and the remaining order is kept.
		list.RemoveAt(randomIndex);
		return element;
	}

    /// <summary>
    /// Returns a random element of the list based on individual weights per element. Throws an exception if the list is empty or null.
    /// </summary>
	public static T WeightedRandomElement<T>(this List<T> list, Func<T, float> weightFunction)
	{
		if(list == null)
		{
			throw new Exception("Trying to pick a random element of the list which is <null>!");
		}
		if(list.Count == 0)
		{
			throw new Exception("Can't pick a random element of the list which has 0 elements!");
		}

        var summedWeight = 0f;
        foreach (var element in list)
        {
            // weightFunction runs twice per element, here and below. It must return the same value
            // both times or the pick is skewed.
            summedWeight += weightFunction(element);
        }

        // Random.value lies in 0..1 inclusive. Example: weights 1 and 3 sum to 4, and a draw of
        // 0.5 gives 2; the first running sum of 1 does not reach it, so the second element is
        // picked.
        float randomValue = UnityEngine.Random.value * summedWeight;
        float summedWeightAlongIteration = 0f;

        var result = default(T);
        foreach(var element in list)
        {
            summedWeightAlongIteration += weightFunction(element);
            // Because of >=, a draw of exactly 0 picks the first element even when its weight is
            // 0.
            if(summedWeightAlongIteration >= randomValue)
            {
                result = element;
                break;
            }
        }
        // This is still default(T) when no running sum reaches the draw, e.g. if every weight is
        // negative.
        return result;
	}

    /// <summary>
    /// Adds all items of the enumerable to the list.
    /// Use this to add a collection of subtypes to a list of super types.
    /// </summary>
    public static void AddRange<TSuper, TSub>(this List<TSuper> list, IEnumerable<TSub> collection) where TSub : TSuper
    {
        // A null collection throws when enumerated and leaves the list unchanged. If enumeration
        // throws partway, elements already added stay in the list.
        foreach (var element in collection)
        {
            list.Add(element);
        }
    }
}
