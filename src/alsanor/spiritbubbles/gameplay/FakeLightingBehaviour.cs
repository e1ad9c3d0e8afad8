/*
 * Fakes lighting on a rotating sprite by picking frames from a sprite collection according to the
 * z rotation. Each LateUpdate shows the frame below the current angle on the first renderer. The
 * second renderer shows the next frame, with an alpha that grows as the angle moves past the lower
 * frame. Frame indices wrap at the end of the collection.
 */
using UnityEngine;

namespace alsanor.spiritbubbles.gameplay
{
	public class FakeLightingBehaviour : MonoBehaviour
	{
		public SpriteRenderer spriteRenderer1;
		public SpriteRenderer spriteRenderer2;
		public SpriteCollection spriteCollection;

		private Transform _transform;
		private int _framesCount;

		private void Awake()
		{
			_transform = transform;

			SortingLayerIndexProvider.ApplyNextIndexToSpriteRenderer(spriteRenderer1);
			SortingLayerIndexProvider.ApplyNextIndexToSpriteRenderer(spriteRenderer2);
		}

		private void LateUpdate()
		{
			UpdateLighting();
		}

		public void UpdateLighting()
		{
			_framesCount = spriteCollection.sprites.Count;
			float angle = _transform.rotation.eulerAngles.z;
			// Converts the angle to a fractional frame position. With 8 sprites at 100 degrees,
			// this gives 2.22: frame1 is 2, frame2 is 3 and alphaSprite2 is 1 - |3 - 2.22|, about
			// 0.22.
			float alphaSprite1 = angle / 360f * _framesCount;
			int frame1 = Mathf.FloorToInt(alphaSprite1);
			int frame2 = frame1 + 1;
			float alphaSprite2 = 1f - Mathf.Abs((float)(frame2) - alphaSprite1);

			InterpolateBetweenFrames(frame1, frame2, alphaSprite2);
		}

		private void InterpolateBetweenFrames(int frame1Index, int frame2Index, float frame2Alpha)
		{
			Sprite frame1 = spriteCollection.sprites[Wrap(frame1Index)];
			Sprite frame2 = spriteCollection.sprites[Wrap(frame2Index)];
			spriteRenderer1.sprite = frame1;
			spriteRenderer2.sprite = frame2;
			spriteRenderer2.color = new Color(1f, 1f, 1f, frame2Alpha);
		}

		/// <summary>
		/// Keeps an index inside the collection. At the last frame, frame2 equals _framesCount and
		/// wraps back to 0; -1 becomes _framesCount - 1.
		/// </summary>
		private int Wrap(int index)
		{
			if (index < 0)
			{
				return (index % _framesCount + _framesCount);
			}
			else
			{
				return (index % _framesCount);
			}
		}
	}
}
