/*
 * Shows a factory node on the city map. When built, it takes the building sprite and bar icon from
 * the produced resource's descriptions and lays out the progress bar for the upgrade tiers. After
 * that, Update keeps the bar filled from the amount FactoryResourceCalculator reports for the
 * current tier. When not built, it shows the construction site with the builder count.
 */
using System;

using UnityEngine;

using alsanor.spiritbubbles.application;

namespace alsanor.spiritbubbles.city
{
	public class FactoryNodeButton : BaseBuildingNodeButton
	{
		private static float UPDATE_INTERVAL = 0.1f;
		private static float UPGRADE_BUTTON_PROGRESS_THRESHOLD = 0.02f;

		private bool _isProgressBarDisplayed;
		private UpdateData.Factory _currentFactoryData;
		private ResourceProgressBar _resourceBar;
		private float _nextUpdateTime;

		protected override void ShowNecessaryVisuals(UpdateData data)
		{
			ResetBuildingElements();

			if (data.isVisible)
			{
				if (data.isBuilt)
				{
					_currentFactoryData = data.factory;

					FactoryDescriptionConfigEntry factoryDescription =
						_currentFactoryData.factoryDescription.GetDescriptionForType(data.factory.producedResource);

					_button.normalSprite = factoryDescription.buildingSprite;
					buildingRenderer.sprite = factoryDescription.buildingSprite;
					SetBuildingRendererActive();
					_button.interactable = true;

					if (_resourceBar == null)
					{
						_resourceBar = _buildingElements[BuildingElementType.ResourceProgressBar].GetComponent<ResourceProgressBar>();
					}
					SetBuildingElementActive(_resourceBar.gameObject);
					_resourceBar.resourceIconRenderer.sprite =
						data.factory.resourceDescription.GetDescriptionForType(_currentFactoryData.producedResource)
							.factoryProgressBarIcon;
					// Setup lays out the tier separators only on its first call, while
					// SetUpgradeTier resizes the locked capacity every time.
					_resourceBar.Setup(_currentFactoryData.upgradeTiers.ConvertAll<int>(tier => tier.capacity));
					_resourceBar.SetUpgradeTier(_currentFactoryData.currentTierIndex);

					_isProgressBarDisplayed = true;
					// Refreshes at once unless an update already ran within the last interval.
					UpdateProgress();
				}
				else
				{
					SetBuildingElementActive(_buildingElements[BuildingElementType.ConstructionSite]);
					_button.interactable = true;

					var constructionSite =
						_buildingElements[BuildingElementType.ConstructionSite].GetComponent<ConstructionSite>();
					constructionSite.progressLabel.text = data.buildable.buildersCollected + "/" + data.buildable.buildersNeeded;
					constructionSite.SetupBuilderIcon(data.buildable.builderType);
					// For example, 3 of 5 builders shows "3/5" and Normal; 5 of 5 switches to
					// Ready.
					ConstructionSite.State state = data.buildable.buildersCollected < data.buildable.buildersNeeded
						? ConstructionSite.State.Normal
						: ConstructionSite.State.Ready;
					constructionSite.SetupState(state);
				}
			}
			else
			{
				_button.interactable = false;
			}
		}

		/// <summary>
		/// Releases the balloons before the construction animation deactivates the site.
		/// </summary>
		public override void BeforeDeactivatingConstructionSite()
		{
			var constructionSite =
				_buildingElements[BuildingElementType.ConstructionSite].GetComponent<ConstructionSite>();
			constructionSite.FreeBalloons();
		}

		private void Update()
		{
			UpdateProgress();
		}

		private void UpdateProgress()
		{
			if (_isProgressBarDisplayed == false)
			{
				return;
			}

			if (_currentFactoryData.factoryDescription == null || _currentFactoryData.upgradeTiers == null || _resourceBar == null)
			{
				return;
			}

			// Throttled on unscaled time, so it runs every 0.1 s even when Time.timeScale is zero.
			if (_nextUpdateTime < Time.unscaledTime)
			{
				_nextUpdateTime = Time.unscaledTime + UPDATE_INTERVAL;

				FactoryUpgradeTier currentTier = _currentFactoryData.upgradeTiers[_currentFactoryData.currentTierIndex];
				int amount = FactoryResourceCalculator.GetAmount(currentTier.resourcesPerMinute, currentTier.capacity,
					_currentFactoryData.lastTimeUsed, DateTime.UtcNow);

				FactoryUpgradeTier highestTier = _currentFactoryData.upgradeTiers[_currentFactoryData.upgradeTiers.Count - 1];
				int maxAmount = highestTier.capacity;

				// Progress is measured against the highest tier's capacity, the bar's full width.
				// For example, capacities 20, 30 and 70 with 10 stored give 10 / 70 ≈ 0.14, which
				// the bar clamps to the current tier's share.
				float progress = (float)amount / maxAmount;

				_resourceBar.SetProgress(progress);

				// Shown only while the factory is nearly empty and a higher tier exists. With a
				// top capacity of 70, an amount of 1 (0.014) shows it and 2 (0.029) hides it.
				_resourceBar.upgradeButtonRenderer.gameObject.SetActive(progress < UPGRADE_BUTTON_PROGRESS_THRESHOLD && ShouldDisplayUpgradeButton());
			}
		}

		private bool ShouldDisplayUpgradeButton()
		{
			return _currentFactoryData.currentTierIndex < _currentFactoryData.upgradeTiers.Count - 1;
		}
	}
}
