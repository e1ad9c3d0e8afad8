/*
 * Shows the daily challenge in the HUD. Setup either hides the panel, when the model is invalid or
 * already collected, or fills in the progress count, objective icon and refresh timer and binds
 * the details button to detailsButtonPressedSignal. UpdateTimer then passes later countdown values
 * to the timer panel, and GetItemLocation gives the objective icon's screen position.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.application {
	public class DailyChallengePanel : MonoBehaviour {
		public ButtonSignal detailsButtonPressedSignal = new ButtonSignal();

		public Button getDetailsButton;
		public TextMeshProUGUI countLabel;
		public Image objectiveIcon;
		public city.DailyChallengeTimerPanel dailyChallengeTimerPanel;

		Camera _UICamera;

		/// <summary>
		/// The camera is stored before the branch, so GetItemLocation works after Setup even when
		/// the panel ends up hidden.
		/// </summary>
		public void Setup(DailyChallengeModel dailyChallengeModel, DailyChallengeConfig dailyChallengeConfig, IDailyChallengeItemDescriptionsConfig descriptionConfig, Camera UICamera) {
			_UICamera = UICamera;
			if(!dailyChallengeModel.valid || dailyChallengeModel.collected) {
				gameObject.SetActive(false);
			} else {
				SetupActiveDailyChallengePanel(dailyChallengeModel, dailyChallengeConfig, descriptionConfig);
			}
		}

		/// <summary>
		/// Setup must have run first; the icon's world position is projected through the stored UI
		/// camera.
		/// </summary>
		public Vector2 GetItemLocation() {
			return _UICamera.WorldToScreenPoint(objectiveIcon.transform.position);
		}

		void SetupActiveDailyChallengePanel(DailyChallengeModel dailyChallengeModel, DailyChallengeConfig dailyChallengeConfig, IDailyChallengeItemDescriptionsConfig descriptionConfig) {
			gameObject.SetActive(true);
			// Progress counts finished levels: with 5 levels required and 2 remaining nodes, the
			// label is formatted with 3 and 5.
			int current = dailyChallengeConfig.levelsRequired - dailyChallengeModel.remainingNodes.Count;
			countLabel.text = L.Format(LocaKeys.GENERAL_x_of_y_label, current, dailyChallengeConfig.levelsRequired);
			objectiveIcon.sprite = descriptionConfig.GetDescriptionByIndex((int)dailyChallengeModel.objective).hudIcon;
			dailyChallengeTimerPanel.Setup(dailyChallengeModel.refreshTime);
			detailsButtonPressedSignal.BindToButton(getDetailsButton);
		}

		public void UpdateTimer(TimeSpan remainingTime) {
			dailyChallengeTimerPanel.UpdateTimerLabel(remainingTime);
		}
	}
}
