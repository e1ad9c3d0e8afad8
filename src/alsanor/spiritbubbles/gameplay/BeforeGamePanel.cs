/*
 * Fills the pre-level objective panel from a LevelConfig, using an icon from
 * ObjectiveDescriptionsConfig and two localized labels for the objective verb and goal. Awake
 * binds the continue button to continueButtonPressedSignal, so a listener such as
 * GameplayObjectiveDialogRoot receives the presses.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using alsanor.spiritbubbles.gameplay.config;

namespace alsanor.spiritbubbles.gameplay
{
    public class BeforeGamePanel : MonoBehaviour
    {
        public ObjectiveDescriptionsConfig objectiveDescriptionsConfig;
        public Image obvjectiveIcon;
        public TextMeshProUGUI objectiveTopLabel;
        public TextMeshProUGUI objectiveBottomLabel;
        public Button continueButton;
        
        public ButtonSignal continueButtonPressedSignal = new ButtonSignal();
        
        private void Awake()
        {
            continueButtonPressedSignal.BindToButton(continueButton);
        }
        
        public void Configure(LevelConfig levelConfig)
        {
            // An empty inspector field fails here with a UnityException instead of a null
            // reference on the next line.
            if (objectiveDescriptionsConfig == null) 
            {
                throw new UnityException("Objective descriptions config should be set");
            }
            
            ObjectiveDescription objectiveDescription = objectiveDescriptionsConfig.GetConfig(levelConfig.objectiveType);
            obvjectiveIcon.sprite = objectiveDescription.menuIcon;
            objectiveTopLabel.text = LocalizationHelpers.GetObjectiveVerb(levelConfig.objectiveType);
            objectiveBottomLabel.text = LocalizationHelpers.GetObjectiveGoal(levelConfig.objectiveType, levelConfig.objectiveGoal);
        }
    }
}
