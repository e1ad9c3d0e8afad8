/*
 * Asset with the shop's normal and faded icons plus a list of package icons keyed by string id.
 */
using System.Collections.Generic;
using UnityEngine;

namespace alsanor.spiritbubbles.application
{
	[System.Serializable]
	public class CoinsPackageDescription
	{
		public string id;
		public Sprite icon;
	}

	public class CoinsShopDescriptionsConfig : ScriptableObject, ICoinsShopDescriptionsConfig
	{
		public List<CoinsPackageDescription> packageEntries = new List<CoinsPackageDescription>();
		public Sprite icon;
		public Sprite iconFaded;

		public Sprite GetIcon() 
		{
			return icon;
		}

		public Sprite GetIconFaded() 
		{
			return iconFaded;
		}

		public CoinsPackageDescription GetDescriptionForId(string id) 
		{
			// Uses an exact string match on id, so the first match wins and null comes back when
			// none matches.
			return packageEntries.Find(e => e.id == id);
		}
	}
}
