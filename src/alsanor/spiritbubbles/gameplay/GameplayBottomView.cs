/*
 * Bottom gameplay bar that turns button clicks into signals and forwards the skip button's
 * repeating press. The skip, beat-level and lose-level cheat buttons start hidden, and only a
 * build with the CI symbol has a method to show them. SetBoostButtonActiveMode routes a boost type
 * to its button's sprite swap.
 */
using System.Diagnostics;
using UnityEngine;
using UnityEngine.UI;

namespace alsanor.spiritbubbles.gameplay
{
	public class GameplayBottomView : MonoBehaviour
	{
		public Button pauseButton;
		public GameplayBottomSkipButton skipButton;
		public Button beatLevelButton;
		public Button loseLevelButton;

		public GameplayCompanionGaugeView companionGaugeView;

		public GameplayBoostButton removeHingeButton;
		public GameplayBoostButton fireballButton;
		public GameplayBoostButton bombRushButton;

		public ButtonSignal pauseButtonSignal = new ButtonSignal();
		public ButtonSignal removeHingeButtonSignal = new ButtonSignal();
		public ButtonSignal skipButtonDownSignal = new ButtonSignal();
		public ButtonSignal beatLevelSignal = new ButtonSignal();
		public ButtonSignal loseLevelSignal = new ButtonSignal();

		void Awake()
		{
			// Of the three boost buttons, only the remove-hinge one gets a click signal in this
			// class.
			pauseButtonSignal.BindToButton (pauseButton);
			removeHingeButtonSignal.BindToButton(removeHingeButton.button);
			beatLevelSignal.BindToButton(beatLevelButton);
			loseLevelSignal.BindToButton(loseLevelButton);

			// The skip button's own signal is relayed through HandleSkipButtonDown to
			// skipButtonDownSignal.
			skipButton.isDownSignal.AddListener(HandleSkipButtonDown);

			// Hidden by default; CI_EnableCheatButtons is the only code here that shows them
			// again.
			skipButton.gameObject.SetActive(false);
			beatLevelButton.gameObject.SetActive(false);
			loseLevelButton.gameObject.SetActive(false);
		}

		/// <summary>
		/// Calls to this method are compiled out unless SPIRIT_BUBBLES_CI is defined.
		/// </summary>
		[Conditional("SPIRIT_BUBBLES_CI")]
		void CI_EnableCheatButtons()
		{
			skipButton.gameObject.SetActive(true);
			beatLevelButton.gameObject.SetActive(true);
			loseLevelButton.gameObject.SetActive(true);
		}

		public void SetBoostButtonActiveMode(BoostType boostType, bool isEnabled)
		{
			switch (boostType)
			{
				case BoostType.RemoveHinge:
					removeHingeButton.SetActiveMode(isEnabled);
					break;
				case BoostType.Fireball:
					fireballButton.SetActiveMode(isEnabled);
					break;
				case BoostType.BombRush:
					bombRushButton.SetActiveMode(isEnabled);
					break;
				// Any other boost type is logged, and no button changes.
				default:
					SBDebug.LogError("Unsupported boost type: " + boostType);
					break;
			}
		}

		void HandleSkipButtonDown()
		{
			skipButtonDownSignal.Dispatch();
		}
	}
}
