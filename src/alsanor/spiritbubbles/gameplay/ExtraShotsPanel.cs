/*
 * Groups the package buttons and the cancel button of the extra-shots panel. Awake forwards every
 * button's press to packageSelectedSignal and binds cancelSignal to the cancel button. Configure
 * gives each button the package at the same index.
 */
using UnityEngine;
using UnityEngine.UI;
using alsanor.spiritbubbles.application;
using alsanor.spiritbubbles.foundation;
using ColorGroup = alsanor.spiritbubbles.gameplay.config.ColorGroup;

namespace alsanor.spiritbubbles.gameplay
{
	public class ExtraShotsPanel : MonoBehaviour
	{
		public ExtraShotsPackageButton[] packageButtons;
		public Button cancelButton;

		public ButtonSignal<GameplayExtraShotsDialogRoot.PackageConfig> packageSelectedSignal = new ButtonSignal<GameplayExtraShotsDialogRoot.PackageConfig>();
		public ButtonSignal cancelSignal = new ButtonSignal();

		private void Awake()
		{
			// connecting all signals
			for (int i = 0; i < packageButtons.Length; i++)
			{
				var packageButton = packageButtons[i];

				packageButton.pressedSignal.AddListener((packageConfig) => {
					packageSelectedSignal.Dispatch(packageConfig);
				});
			}

			cancelSignal.BindToButton(cancelButton);
		}

		public void Configure(GameplayExtraShotsDialogRoot.ExtraShotsPanelConfig panelConfig)
		{
			// Packages are matched to buttons by position, so panelConfig.packages needs at least
			// as many entries as packageButtons; extra packages are ignored.
			for (int i = 0; i < packageButtons.Length; i++)
			{
				var packageButton = packageButtons[i];
				packageButton.Configure(panelConfig.packages[i]);
			}
		}
	}
}
