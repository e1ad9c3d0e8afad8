/*
 * Hands out one rising sortingOrder per call from a process-wide counter: 100, 101, 102, and so
 * on; Reset starts the sequence again at 100.
 */
using UnityEngine;

namespace alsanor.spiritbubbles.gameplay
{
	public static class SortingLayerIndexProvider
	{
		private const int LOWEST_MANAGED_SORTING_INDEX = 100;
		
		private static int _layerSortingIndex = LOWEST_MANAGED_SORTING_INDEX;

		public static void Reset()
		{
			_layerSortingIndex = LOWEST_MANAGED_SORTING_INDEX;
		}

		public static void ApplyNextIndexToSpriteRenderer(SpriteRenderer spriteRenderer)
		{
			spriteRenderer.sortingOrder = _layerSortingIndex;
			_layerSortingIndex++;
		}
	}
}
