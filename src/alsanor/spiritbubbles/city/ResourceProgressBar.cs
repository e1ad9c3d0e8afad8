using System.Collections.Generic;

using UnityEngine;

namespace alsanor.spiritbubbles.city
{
	public class ResourceProgressBar : MonoBehaviour
	{
		public SpriteRenderer fillRenderer;
		public SpriteRenderer fillEdgeRenderer;
		public SpriteRenderer resourceIconRenderer;
		public SpriteRenderer upgradeButtonRenderer;
		public SpriteRenderer lockedCapacityRenderer;

		public List<SpriteRenderer> capacitySeparators;

		private float _fillInitialScaleX;
		private float _lockedCapacityInitialScaleX;
		private int _upgradeTierIndex;
		private bool _isSetup;
		private List<float> _maxProgressesForTiers;

		/// <summary>
		/// Captures the authored scales so later scaling is relative to them.
		/// </summary>
		private void Awake()
		{
			_fillInitialScaleX = fillRenderer.transform.localScale.x;
			_lockedCapacityInitialScaleX = lockedCapacityRenderer.transform.localScale.x;
		}

		/// <summary>
		/// Runs only once; later calls are ignored even with other capacities. Needs at least one
		/// capacity, and the last one is treated as the maximum.
		/// </summary>
		public void Setup(List<int> capacities)
		{
			if (_isSetup == false)
			{
				_isSetup = true;

				_maxProgressesForTiers = new List<float>(capacities.Count);
				int maxCapacity = capacities[capacities.Count - 1]; // last capacity is maximum
				for (int i = 0; i < capacities.Count; i++)
				{
					// e.g. 20 30 70 on current tier 0 => max progress will be 20/70 = 0.285...
					_maxProgressesForTiers.Add(capacities[i] / (float)maxCapacity);
				}

				var renderBounds = fillRenderer.bounds;
				var minX = renderBounds.center.x - renderBounds.extents.x;
				var width = renderBounds.size.x;

				// Separator i sits at tier i's share of the bar width, e.g. 20 of 70 is 28.6%
				// along. Needs at least as many capacities as separators.
				for (int i = 0; i < capacitySeparators.Count; i++)
				{
					var capacitySeparator = capacitySeparators[i];
					// setup the separators
					capacitySeparator.transform.position = new Vector3(
						minX + _maxProgressesForTiers[i] * width,
						capacitySeparator.transform.position.y,
						capacitySeparator.transform.position.z);
				}
			}
		}

		/// <summary>
		/// Setup must run first. The locked part covers everything beyond the current tier's share,
		/// e.g. 1 - 20/70 ≈ 0.71.
		/// </summary>
		public void SetUpgradeTier(int upgradeTierIndex)
		{
			_upgradeTierIndex = upgradeTierIndex;

			// setup the upgrade bar (shows locked capacity)
			float scaleX = 1 - _maxProgressesForTiers[_upgradeTierIndex];
			lockedCapacityRenderer.transform.localScale = new Vector3(
				_lockedCapacityInitialScaleX * scaleX,
				lockedCapacityRenderer.transform.localScale.y,
				lockedCapacityRenderer.transform.localScale.z);

			if (_upgradeTierIndex == 2)
			{
				// We have three tiers but only two separators => Adapt to using only two tiers (0 and 1) => third tier is visualized as maximum size.
				capacitySeparators[1].sprite = capacitySeparators[0].sprite;
			}
		}

		/// <summary>
		/// Setup must run first. Progress is clamped to the current tier's share, so the fill never
		/// enters locked capacity.
		/// </summary>
		public void SetProgress(float progress)
		{
			progress = Mathf.Clamp(progress, 0, _maxProgressesForTiers[_upgradeTierIndex]);
			// setup the progress bar (shows usable capacity)
			fillRenderer.transform.localScale = new Vector3(
				_fillInitialScaleX * progress,
				fillRenderer.transform.localScale.y,
				fillRenderer.transform.localScale.z);
			// for some reason even though capacity can max out at 1, the fill bar scale is slightly offset from the full bar's position
			// => manually position the edge to be exactly 1:1 with the size of the fill bar
			fillEdgeRenderer.transform.position = new Vector3(
				fillRenderer.bounds.max.x,
				fillEdgeRenderer.transform.position.y,
				fillEdgeRenderer.transform.position.z);
		}
	}
}
