using System;
using System.Collections.Generic;
using UnityEngine;

public static class HashSetExtensions
{
	/// <summary>
	/// Returns a random element of the set. Throws an exception if the set is empty.
	/// </summary>
	public static T RandomElement<T>(this HashSet<T> set)
	{
		if (set.Count == 0) {
			throw new Exception("Can't pick a random element of the set which has 0 elements!");
		}

		// HashSet has no indexer, so the loop counts down to the chosen position in enumeration
		// order.
		var randomIndex = UnityEngine.Random.Range(0, set.Count);
		foreach(var element in set)
		{
			if (randomIndex-- == 0)
			{
				return element;
			}
		}

		// Not reached, because the count check ensures the loop returns. It is kept so every path
		// returns a value.
		return default(T);
	}

    /// <summary>
    /// Returns the first element of the set. Throws an exception if the set is empty.
    /// </summary>
    public static T GetElement<T>(this HashSet<T> set)
    {
        if (set.Count == 0)
        {
            throw new Exception("Can't pick an element of the set which has 0 elements!");
        }

        // First means first in enumeration order, which need not be insertion order.
        foreach (var element in set)
        {
            return element;
        }

        // Not reached after the count check. It is present only so every path returns.
        return default(T);
    }
}
