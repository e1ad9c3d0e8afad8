/*
 * A modal debug screen lists every city tutorial as a toggle, with buttons to check all, uncheck
 * all and dismiss. Start wires the buttons and builds one toggle per tutorial from
 * Tutorials.GetCityTutorials. Each toggle saves its own state through its change listener, so the
 * select buttons only flip isOn and let those listeners do the saving.
 */
using System.Collections.Generic;
using alsanor.spiritbubbles.city;
using alsanor.spiritbubbles.foundation;
using UnityEngine;
using UnityEngine.UI;

namespace alsanor.spiritbubbles.application
{
	public class DebugOptionsTutorialsRoot : ModalSceneRoot
	{
		public Button selectAllButton;
		public Button selectNoneButton;
		public Button dismissButton;
		public RectTransform content;
		public DebugOptionsTutorialsToggle togglePrefab;
		List<DebugOptionsTutorialsToggle> _toggles = new List<DebugOptionsTutorialsToggle>();

		void Start()
		{
			selectAllButton.onClick.AddListener(HandleSelectAllButtonPressed);
			selectNoneButton.onClick.AddListener(HandleSelectNoneButtonPressed);
			dismissButton.onClick.AddListener(HandleDismissButtonPressed);
			CreateToggles();
		}

		void CreateToggles()
		{
			List<CityTutorial> tutorials = Tutorials.GetCityTutorials();
			foreach (CityTutorial tutorial in tutorials)
			{
				DebugOptionsTutorialsToggle toggle = Instantiate(togglePrefab);
				toggle.transform.SetParent(content, false);
				toggle.SetupWithTutorial(tutorial);
				_toggles.Add(toggle);
			}
			// The template is deactivated only after the loop, so the clones, copied while it was
			// still active, stay active.
			togglePrefab.gameObject.SetActive(false);
		}

		private void HandleSelectAllButtonPressed()
		{
			foreach (var toggle in _toggles)
			{
				toggle.toggle.isOn = true;
			}
		}

		private void HandleSelectNoneButtonPressed()
		{
			foreach (var toggle in _toggles)
			{
				toggle.toggle.isOn = false;
			}
		}

		private void HandleDismissButtonPressed()
		{
			Dismiss();
		}
	}
}
