using UnityEngine;

namespace alsanor.spiritbubbles.city.config
{
	/// <summary>
	/// ScriptableObject wrapper for <see cref="CityConfig" />.
	/// </summary>
	public class CityConfigWrapper : ScriptableObject
	{
		/// <summary>
		/// Serialized inline, so the asset holds the whole city config.
		/// </summary>
		public CityConfig config;
	}
}
