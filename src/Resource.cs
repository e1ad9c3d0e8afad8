using System;
using System.Collections.Generic;

[System.Serializable]
public struct Resource
{
	public enum Type 
	{ 
		Common, 
		Rare, 
		Epic 
	}

	/// <summary>
	/// Filled on the first GetAllTypes call and then shared by every caller.
	/// </summary>
	private static List<Type> _allTypes;

	public Type type;
	public int amount;

	public Resource(Type type, int amount)
	{
		this.type = type;
		this.amount = amount;
	}

	public override string ToString()
	{
		return string.Format("{0} {1}s", amount, type);
	}

	/// <summary>
	/// Gets all resource types. Call this instead of the EnumUtils to increase performance.
	/// </summary>
	/// <returns>All types.</returns>
	public static List<Type> GetAllTypes()
	{
		// The same list instance is returned every time, so callers must not modify it.
		if (_allTypes == null)
		{
			_allTypes = EnumUtils.GetValues<Type>();
		}

		return _allTypes;
	}
}
