/*
 * Common base for city node configs, giving each one a node path.
 */
using System;

namespace alsanor.spiritbubbles.city.config
{
	[Serializable]
	public abstract class BaseCityNodeConfig 
	{
		public NodePath path;
	}
}
