/*
 * Pairs an element type with an existing object, used without instantiation.
 */
using UnityEngine;

namespace alsanor.spiritbubbles.city
{
	[SelectionBase]
	public class BuildingElementAsset : MonoBehaviour
	{
		public BuildingElementType type;

		public GameObject asset;
	}
}
