/*
 * Pooled shard view that picks its sprite from one inspector-assigned sprite per bubble color. It
 * exposes the rigidbody that the engine pushes when launching it.
 */
namespace alsanor.spiritbubbles.gameplay
{
	using UnityEngine;
	using alsanor.spiritbubbles.foundation;

	public class ShardBehaviour : DataBehaviour<ShardData>
	{
		public Rigidbody2D rigidbodyHere;
		public SpriteRenderer spriteRenderer;

		public Sprite blueShard;
		public Sprite greenShard;
		public Sprite orangeShard;
		public Sprite pinkShard;
		public Sprite purpleShard;
		public Sprite redShard;
		public Sprite yellowShard;

		public void SetColor(BubbleColor color)
		{
			Sprite particleSprite;
			switch (color)
			{
				case BubbleColor.Blue:
					{
						particleSprite = blueShard;
						break;
					}

				case BubbleColor.Green:
					{
						particleSprite = greenShard;
						break;
					}

				case BubbleColor.Orange:
					{
						particleSprite = orangeShard;
						break;
					}

				case BubbleColor.Pink:
					{
						particleSprite = pinkShard;
						break;
					}

				case BubbleColor.Purple:
					{
						particleSprite = purpleShard;
						break;
					}

				case BubbleColor.Red:
					{
						particleSprite = redShard;
						break;
					}

				case BubbleColor.Yellow:
					{
						particleSprite = yellowShard;
						break;
					}

				// A color with no case throws, so each new BubbleColor needs its own sprite field
				// and case here.
				default:
					throw new UnityException("Cannot find collection for BubbleColor: " + color);
			}

			// An unassigned sprite leaves whatever sprite the renderer already had, which on a
			// reused pooled shard is the last one set.
			if (particleSprite)
			{
				spriteRenderer.sprite = particleSprite;
			}
		}
	}
}
