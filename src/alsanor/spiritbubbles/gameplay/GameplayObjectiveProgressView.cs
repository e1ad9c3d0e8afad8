/*
 * Renders objective progress in the HUD. The icon comes from the objective's config, the fill mask
 * shows the progress ratio, and a per-objective handler chosen in Awake either writes an "x of y"
 * label or, for balloon objectives, clears the label and slides the icon along the bar.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using alsanor.spiritbubbles.gameplay.config;
using System.Collections.Generic;

namespace alsanor.spiritbubbles.gameplay
{
	public class GameplayObjectiveProgressView : MonoBehaviour
	{
		public ObjectiveDescriptionsConfig objectiveDescriptionsConfig;

		public TextMeshProUGUI progressLabel;
		public Image objectiveIcon;
		public Image fillMask;

		delegate void ObjectiveProgressFunc(int progress, int goal);
		/// <summary>
		/// Filled in Awake; ShowProgress throws KeyNotFoundException for any objective type not
		/// registered there, so a new objective type needs an entry.
		/// </summary>
		Dictionary<ObjectiveType, ObjectiveProgressFunc> progressHandlers = new Dictionary<ObjectiveType, ObjectiveProgressFunc>();

		void Awake()
		{
			progressHandlers[ObjectiveType.GoldenHinges] = ShowProgressInLabel;
			progressHandlers[ObjectiveType.Balloon] = ShowProgressBalloon;
			progressHandlers[ObjectiveType.Collectibles] = ShowProgressInLabel;
			progressHandlers[ObjectiveType.Fire] = ShowProgressInLabel;
			progressHandlers[ObjectiveType.MineCart] = ShowProgressInLabel;
			progressHandlers[ObjectiveType.PigeonHouse] = ShowProgressInLabel;
		}

		public void ShowProgress(ObjectiveType objectiveType, int progress, int goal)
		{
			objectiveIcon.sprite = objectiveDescriptionsConfig.GetConfig(objectiveType).progressBarIcon;

			ShowProgressFill(progress, goal);
			progressHandlers[objectiveType](progress, goal);
		}

		void ShowProgressFill(int progress, int goal)
		{
			fillMask.fillAmount = NormalizedProgress(progress, goal);
		}

		void ShowProgressInLabel(int progress, int goal)
		{
			progressLabel.text = L.Format(LocaKeys.GENERAL_x_of_y_label, progress, goal);
		}

		void ShowProgressBalloon(int progress, int goal)
		{
			progressLabel.text = string.Empty;

			var min = fillMask.rectTransform.rect.xMin;
			var max = fillMask.rectTransform.rect.xMax;

			// The offset is the mask width times the ratio, measured from the icon's anchor. For
			// example, a 400-wide mask at 3 of 4 puts the icon at x = 300, and y is kept.
			objectiveIcon.rectTransform.anchoredPosition = new Vector2(
				(max - min) * NormalizedProgress(progress, goal),
				objectiveIcon.rectTransform.anchoredPosition.y);
		}

		float NormalizedProgress(int progress, int goal)
		{
			// Clamped at 1, so overshoot such as 5 of 4 still reads as full. With a goal of 0 the
			// division gives infinity or NaN, and Mathf.Min returns 1 in both cases, so the bar
			// shows full.
			return Mathf.Min((float) progress / (float) goal, 1f);
		}
	}
}
