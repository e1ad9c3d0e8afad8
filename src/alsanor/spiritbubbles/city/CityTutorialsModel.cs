/*
 * Holds one shared flag marking whether a tutorial is running; it starts false.
 */
using UnityEngine;
using Alsanor.Foundation;

namespace alsanor.spiritbubbles.city
{
    public class CityTutorialsModel
    {
        public CityTutorialsModel()
        {

        }

        public bool isTutorialRunning = false;
    }
}
