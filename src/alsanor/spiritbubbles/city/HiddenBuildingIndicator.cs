using UnityEngine;

using TMPro;

namespace alsanor.spiritbubbles.city
{
	/// <summary>
	/// Holds the sprite renderer of a hidden building indicator; it has no behaviour.
	/// </summary>
	public class HiddenBuildingIndicator : MonoBehaviour
	{
		public SpriteRenderer spriteRenderer;
	}
}
