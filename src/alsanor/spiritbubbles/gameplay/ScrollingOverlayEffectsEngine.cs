/*
 * Exposes the objective collectible and golden hinge sprites, and converts world positions to
 * screen pixels through the gameplay camera.
 */
using UnityEngine;

using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.gameplay
{
	public class ScrollingOverlayEffectsEngine : BaseEngine, IScrollingOverlayEffectsEngine
	{
		public Camera gameplayCamera;
		public Transform objectiveTarget;
		public Sprite objectiveCollectibleSprite;
		public Sprite goldenHingeSprite;

		public Sprite GetObjectiveCollectibleSprite()
		{
			return objectiveCollectibleSprite;
		}

		public Sprite GetGoldenHingeSprite()
		{
			return goldenHingeSprite;
		}
		
		public Vector2 GetObjectiveTargetScreenPosition()
		{
			// WorldToScreenPoint puts the depth in z, and the conversion to Vector2 drops it.
			return gameplayCamera.WorldToScreenPoint(objectiveTarget.position);
		}
		
		public Vector2 WorldToScreenPoint(Vector3 position)
		{
			return gameplayCamera.WorldToScreenPoint(position);
		}
	}
}
