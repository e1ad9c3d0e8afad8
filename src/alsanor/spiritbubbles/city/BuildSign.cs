/*
 * Exposes one sprite renderer reference, assigned in the Unity inspector.
 */
using UnityEngine;

namespace alsanor.spiritbubbles.city
{
	public class BuildSign : MonoBehaviour
	{
		public SpriteRenderer spriteRenderer;
	}
}
