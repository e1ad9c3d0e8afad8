/*
 * Declares choosing a node's building sprite from the city model.
 */
using UnityEngine;

namespace alsanor.spiritbubbles.city
{
	public interface IBuildingSpriteHelper
	{
		Sprite GetSprite(NodePath nodePath, CityModel cityModel);
	}
}
