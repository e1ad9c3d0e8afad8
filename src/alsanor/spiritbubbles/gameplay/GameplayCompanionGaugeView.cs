/*
 * Drives the companion gauge in the gameplay HUD. One method swaps the icon sprite to match the
 * current power-up type, and the other writes the progress value straight into the bar's fill
 * amount.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using alsanor.spiritbubbles.gameplay.config;

namespace alsanor.spiritbubbles.gameplay
{
	public class GameplayCompanionGaugeView : MonoBehaviour
	{
		public Image powerUpIcon;
		public Image progressBarFill;

		public Sprite bombIconSprite;
		public Sprite firecrackerIconSprite;
		public Sprite jumpingBombIconSprite;
		public Sprite fireBombIconSprite;

		public void SetPowerUpIcon(PowerUpType powerUpType)
		{
			Sprite icon;
			switch (powerUpType)
			{
				case PowerUpType.Bomb:
					icon = bombIconSprite;
					break;
				case PowerUpType.Firecracker:
					icon = firecrackerIconSprite;
					break;
				case PowerUpType.JumpingBomb:
					icon = jumpingBombIconSprite;
					break;
				case PowerUpType.FireBomb:
					icon = fireBombIconSprite;
					break;
				// Any power-up type without its own sprite field throws here, so the previous icon
				// is never silently kept for a new type.
				default:
					throw new UnityException("Unknown powerup type provided for icon");
			}
			powerUpIcon.sprite = icon;
		}

		public void SetProgress(float progress)
		{
			progressBarFill.fillAmount = progress;
		}
	}
}
