/*
 * Shows one extra-shots package as a button. Configure stores the package, sets each bubble image
 * to the first sprite of that color's collection and shows the coin price. A press then dispatches
 * the stored package through pressedSignal, so Configure must run before any press.
 */
using UnityEngine;
using UnityEngine.UI;
using alsanor.spiritbubbles.application;
using alsanor.spiritbubbles.foundation;
using ColorGroup = alsanor.spiritbubbles.gameplay.config.ColorGroup;

namespace alsanor.spiritbubbles.gameplay
{
	public class ExtraShotsPackageButton : MonoBehaviour
	{
		public config.BubbleAppearanceConfig bubbleAppearanceConfig;
		public CoinsShopDescriptionsConfig coinsDescriptions;

		public Button button;
		public Image[] bubbleSprites;
		public ResourceListElement coinsElement;

		public ButtonSignal<GameplayExtraShotsDialogRoot.PackageConfig> pressedSignal = new ButtonSignal<GameplayExtraShotsDialogRoot.PackageConfig>();

		private GameplayExtraShotsDialogRoot.PackageConfig _package;

		private void Start()
		{
			button.onClick.AddListener(() => {
				pressedSignal.Dispatch(_package);
			});
		}

		public void Configure(GameplayExtraShotsDialogRoot.PackageConfig package)
		{
			_package = package;

			// Indexes colors by image position, so a package needs at least as many colors as
			// there are bubbleSprites; any extra colors are not shown.
			for (int i = 0; i < bubbleSprites.Length; i++)
			{
				var collection = bubbleAppearanceConfig.GetCollection(_package.colors[i]);
				bubbleSprites[i].sprite = collection.sprites[0];
			}

			coinsElement.UpdateWithCoins(_package.price, coinsDescriptions.icon, false);
		}
	}
}
