/*
 * Marks a placeholder where the builder instantiates that element type's prefab.
 */
using UnityEngine;

namespace alsanor.spiritbubbles.city
{
	[SelectionBase]
	public class BuildingElementGizmo : MonoBehaviour
	{
		public BuildingElementType type;
	}
}
