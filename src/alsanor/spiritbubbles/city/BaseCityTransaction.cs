using System.Collections.Generic;
using alsanor.spiritbubbles.application;
using alsanor.spiritbubbles.city.config;

namespace alsanor.spiritbubbles.city
{
	/// <summary>
	/// A change of the city's progress, applied by <see cref="CityModel.ModifyCity"/>.
	/// </summary>
	public abstract class BaseCityTransaction
	{
		/// <summary>
		/// Each transaction receives the city config, the progress it changes, and a shared
		/// tracking dictionary.
		/// </summary>
		public abstract void Execute(CityConfig cityConfig, CityProgress cityProgress, Dictionary<string, object> trackingData);
	}
}
