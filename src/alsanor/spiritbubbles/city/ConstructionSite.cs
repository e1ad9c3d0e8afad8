/*
 * Drives a construction site's look. The builder icon comes from the builder description for a
 * building type. The state swaps between the normal and ready sprites and shows the check mark and
 * balloons only when ready.
 */
using UnityEngine;

using TMPro;

using alsanor.spiritbubbles.application;

namespace alsanor.spiritbubbles.city
{
	public class ConstructionSite : MonoBehaviour
	{
		public enum State
		{
			Normal,
			Ready
		}

		public BuilderDescriptionsConfig builderDescriptions;

		public SpriteRenderer builderIcon;
		public SpriteRenderer checkMark;
		public SpriteRenderer constructionSiteRenderer;

		public TextMeshPro progressLabel;

		public Sprite normalSprite;
		public Sprite readySprite;

		public ConstructionSiteBalloons balloons;

		public void SetupBuilderIcon(BuildingType builderType)
		{
			builderIcon.sprite = builderDescriptions.GetDescriptionForType(builderType).mapIcon;
		}

		public void SetupState(State state)
		{
			switch (state)
			{
				case State.Normal:
				{
					constructionSiteRenderer.sprite = normalSprite;

					checkMark.gameObject.SetActive(false);
					balloons.gameObject.SetActive(false);
				}
					break;
				case State.Ready:
				{
					constructionSiteRenderer.sprite = readySprite;

					checkMark.gameObject.SetActive(true);
					balloons.gameObject.SetActive(true);
				}
					break;
				default:
					SBDebug.LogError("Unexpected construction site state: " + state);
					break;
			}
		}

		/// <summary>
		/// Calling it again does nothing, since the first call drops the balloons reference after
		/// releasing them.
		/// </summary>
		public void FreeBalloons()
		{
			if (balloons != null)
			{
				balloons.ReleaseBalloons();
				balloons = null; // Ensure balloons are not set as inactive.
			}
		}
	}
}
