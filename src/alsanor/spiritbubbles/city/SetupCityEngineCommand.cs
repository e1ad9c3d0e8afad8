/*
 * Hands the city model to the city engine so it can load the city's visuals; the command has no
 * other state or steps.
 */
using UnityEngine;
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.city
{
    public class SetupCityEngineCommand : BaseCommand
	{
        [Inject]
        public ICityEngine _cityEngine { private get; set; }

        [Inject]
        public CityModel _cityModel { private get; set; }

        public void Execute()
        {
            _cityEngine.LoadVisuals(_cityModel);
        }
    }
}
