/*
 * Abstract rope geometry, total length and points, that RopeMeshRenderer reads to build its mesh.
 */
using UnityEngine;

namespace alsanor.spiritbubbles.gameplay
{
	public abstract class BaseRopeDescription : MonoBehaviour
	{
		public abstract float Length { get; protected set; }
		public abstract Vector2[] Points { get; protected set; }
	}
}
