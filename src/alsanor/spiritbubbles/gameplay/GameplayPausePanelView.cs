/*
 * Holds the pause panel's widgets. The owning dialog wires the buttons and toggles, while this
 * view builds the objective line from a localized verb and goal beside the objective's menu icon.
 * It passes tier header setup on to the tier title panel.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using alsanor.spiritbubbles.city;
using alsanor.spiritbubbles.gameplay.config;

namespace alsanor.spiritbubbles.gameplay
{
	public class GameplayPausePanelView : MonoBehaviour
	{
		public Button quitButton;
		public Button restartButton;
		public Button continueButton;

		public TextMeshProUGUI objectiveText;
		public Image objectiveIcon;
		public ObjectiveDescriptionsConfig objectiveDescriptionsConfig;

		public Toggle musicToggle;
		public Toggle sfxToggle;

		public GameplayTierTitelPanel tierTitelPanel;

		public void SetLevelObjective(ObjectiveType objectiveType, int goal)
		{
			var objectiveConfig = objectiveDescriptionsConfig.GetConfig(objectiveType);
			objectiveIcon.sprite = objectiveConfig.menuIcon;
			// Verb and goal are joined with one space, for example the verb followed by the goal
			// text.
			objectiveText.text = string.Format("{0} {1}", LocalizationHelpers.GetObjectiveVerb(objectiveType), LocalizationHelpers.GetObjectiveGoal(objectiveType, goal));
		}

		public void SetupLabel(TierPath path, string levelNumberText, bool showTiers)
		{
			tierTitelPanel.SetupHeader(path, levelNumberText, showTiers);
		}
	}
}
