/*
 * Looks up the gizmo prefab registered for a building element type in an inspector-filled list.
 * The first matching pair wins, and a type with no pair throws a UnityException instead of
 * returning null.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

namespace alsanor.spiritbubbles.city
{
	public class BuildingElementsPrefabsHolder : MonoBehaviour
	{
		[Serializable]
		public class TypeGizmoPair
		{
			public BuildingElementType type;
			public BuildingElementGizmo gizmoPrefab;
		}

		public List<TypeGizmoPair> prefabsForTypes;

		public BuildingElementGizmo GetPrefab(BuildingElementType type)
		{
			var typeGizmoPair = prefabsForTypes.Find(e => e.type == type);
			if (typeGizmoPair != null)
			{
				return typeGizmoPair.gizmoPrefab;
			}
			throw new UnityException("No gizmo prefab found for type: " + type);
		}
	}
}
