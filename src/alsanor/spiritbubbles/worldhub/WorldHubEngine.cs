/*
 * Places each city's miniature in a container, spaced horizontally by city index. Each miniature's
 * button click is forwarded as MiniatureSelectedSignal carrying that index. Scrolling moves the
 * container so the chosen miniature sits at its origin, either with a DOTween animation or at
 * once. Miniatures are kept by city index so their RectTransform can be looked up.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using alsanor.spiritbubbles.application;

namespace alsanor.spiritbubbles.worldhub
{
	/// <summary>
	/// Lays the city miniatures out in a row and scrolls between them.
	/// </summary>
	public class WorldHubEngine : MonoBehaviour, IWorldHubEngine
	{
		public RectTransform miniaturesContainer;
		public float miniatureSpacing = 800f;

		private readonly Dictionary<int, CityMiniatureRoot> _miniatures = new Dictionary<int, CityMiniatureRoot>();

		public WorldHubEngine()
		{
			MiniatureSelectedSignal = new ButtonSignal<int>();
		}

		public ButtonSignal<int> MiniatureSelectedSignal { get; private set; }

		public void AddMiniature(CityMiniatureRoot cityMiniatureRoot, WorldCityConfig worldCityConfig, bool isUnlocked, int masteryCount, int levelCount)
		{
			int city = worldCityConfig.cityIndex;
			cityMiniatureRoot.gameObject.name = "Miniature" + city;
			cityMiniatureRoot.transform.SetParent(miniaturesContainer, false);
			cityMiniatureRoot.transform.localPosition = new Vector3(MiniatureX(city), 0f, 0f);
			cityMiniatureRoot.Setup(worldCityConfig, isUnlocked, masteryCount, levelCount);
			cityMiniatureRoot.selectButton.onClick.AddListener(() => MiniatureSelectedSignal.Dispatch(city));
			_miniatures[city] = cityMiniatureRoot;
		}

		public Coroutine ScrollToMiniature(int city, float snapTimeOverride)
		{
			// Killing any running tween on the container first keeps an earlier scroll from
			// fighting this one.
			miniaturesContainer.DOKill();
			Tween scroll = miniaturesContainer.DOLocalMoveX(-MiniatureX(city), snapTimeOverride).SetEase(Ease.OutQuad);
			return StartCoroutine(WaitForTween(scroll));
		}

		public void ScrollToMiniatureNoAnimation(int city)
		{
			miniaturesContainer.DOKill();
			Vector3 position = miniaturesContainer.localPosition;
			miniaturesContainer.localPosition = new Vector3(-MiniatureX(city), position.y, position.z);
		}

		public RectTransform RectTransformOfMiniature(int city)
		{
			// Throws KeyNotFoundException for a city that was never added.
			return (RectTransform)_miniatures[city].transform;
		}

		private float MiniatureX(int city)
		{
			// City 1 sits at x 0. With a spacing of 800, city 3 sits at 1600, and scrolling to it
			// moves the container to -1600.
			return (city - 1) * miniatureSpacing;
		}

		private System.Collections.IEnumerator WaitForTween(Tween tween)
		{
			yield return tween.WaitForCompletion();
		}
	}
}
