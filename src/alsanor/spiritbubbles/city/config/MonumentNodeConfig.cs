/*
 * Monument node with a name and a rebuild price, handed out wrapped in a new ResourceCollection on
 * each call.
 */
using System;
using System.Collections.Generic;

namespace alsanor.spiritbubbles.city.config
{
	[Serializable]
	public class MonumentNodeConfig : BaseCityNodeConfig 
	{
		public string name;
		public List<Resource> rebuildPrice = new List<Resource>();

		public ResourceCollection GetBuildPrice()
		{
			return new ResourceCollection(rebuildPrice);
		}
	}
}
