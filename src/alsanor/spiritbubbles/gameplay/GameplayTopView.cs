/*
 * Top HUD strip that passes objective progress to its progress view, writes the score as a
 * localized number, and refreshes the gathered-resources list using the resource description
 * config.
 */
using TMPro;
using UnityEngine;
using alsanor.spiritbubbles.application;
using alsanor.spiritbubbles.gameplay.config;

namespace alsanor.spiritbubbles.gameplay
{
	public class GameplayTopView : MonoBehaviour
	{
		public ResourceListPanel gatheredResources;
		public ResourceDescriptionConfig resourceDescriptionConfig;
		public GameplayObjectiveProgressView objectiveProgressView;
		public TextMeshProUGUI scoreLabel;

		public void UpdateObjectiveProgress(ObjectiveType objectiveType, int progress, int goal)
		{
			objectiveProgressView.ShowProgress(objectiveType, progress, goal);
		}

		public void UpdateScore(int score)
		{
			scoreLabel.text = L.FormatNumber(score);
		}

		public void UpdateGatheredResources(ResourceCollection resources)
		{
			gatheredResources.UpdateWithResources (resources, resourceDescriptionConfig, true);
		}
	}
}
