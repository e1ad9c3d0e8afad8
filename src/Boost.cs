/*
 * Pairs a boost type with an amount, and looks up one type's amount in a list of such pairs.
 */
using UnityEngine;
using alsanor.spiritbubbles.gameplay;

[System.Serializable]
public class Boost 
{
	public BoostType boostType;
	public int amount;

	public Boost(BoostType boostType, int amount)
	{
		this.boostType = boostType;
		this.amount = amount;
	}

	public static int GetNumberOfBoostInAList(System.Collections.Generic.List<Boost> boosts, BoostType boostType)
	{
		var boost = boosts.Find(b => b.boostType == boostType);
		// Only the first match counts, and a type that is absent yields 0.
		return boost != null ? boost.amount : 0;
	}
}
