/*
 * Holds generic helpers over enum types: picking a random member, listing all members, and
 * case-insensitive parsing that reports failure instead of throwing.
 */
using System;
using System.Collections.Generic;

public class EnumUtils
{
	public static T GetRandomElement<T>()
	{
		var values = Enum.GetValues(typeof(T));
		// Random.Range with int arguments excludes the maximum, so the index runs from 0 to
		// Length-1. With three members the index is 0, 1 or 2.
		var obj = (T) (values.GetValue(UnityEngine.Random.Range(0, values.Length)));
		return obj;
	}

	public static List<T> GetValues<T>()
	{
		var list = new List<T>();
		var values = Enum.GetValues(typeof(T));
		foreach (T val in values) {
			list.Add(val);
		}

		return list;
	}

	public static bool TryParseEnum<T>(string s, out T result) {
		result = default(T);

		if (string.IsNullOrEmpty(s)) {
			return false; 
		}

		try {
			// ignoreCase is true, so "red" matches a member named Red. Any exception from
			// Enum.Parse is caught and turned into false.
			result = (T)Enum.Parse(typeof(T), s, true);
		} catch {
			return false;
		}

		return true;
	}
}
