/*
 * Stub sprite helper that returns null for any node path and city model.
 */
using UnityEngine;
using alsanor.spiritbubbles.city;

namespace alsanor.spiritbubbles.listofscreens
{
    public class MockBuildingSpriteHelper : IBuildingSpriteHelper
    {
        public Sprite GetSprite(NodePath nodePath, CityModel cityModel)
        {
            return null;
        }
    }
}
