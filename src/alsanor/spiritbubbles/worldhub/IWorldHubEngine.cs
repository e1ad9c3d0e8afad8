/*
 * Declares a world hub that takes city miniatures, moves its view to one by int index and reports
 * selections through a signal.
 */
using alsanor.spiritbubbles.application;

using UnityEngine;

namespace alsanor.spiritbubbles.worldhub
{
	public interface IWorldHubEngine
	{
		void AddMiniature (CityMiniatureRoot cityMiniatureRoot, WorldCityConfig worldCityConfig, bool isUnlocked, int masteryCount, int levelCount);

		/// <summary>
		/// Returning the Coroutine lets a caller yield on it from another coroutine.
		/// </summary>
		Coroutine ScrollToMiniature (int city, float snapTimeOverride);
		void ScrollToMiniatureNoAnimation (int city);

		RectTransform RectTransformOfMiniature (int city);

		ButtonSignal<int> MiniatureSelectedSignal { get; }
	}
}
