/*
 * Declares the coin shop's icon and a package description lookup by id.
 */
using UnityEngine;

namespace alsanor.spiritbubbles.application
{
	public interface ICoinsShopDescriptionsConfig
	{
		Sprite GetIcon();
		CoinsPackageDescription GetDescriptionForId(string id);
	}
}
