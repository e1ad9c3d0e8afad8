/*
 * One debug row per city tutorial, whose toggle adds or removes that tutorial's id in the
 * tutorialsToIgnore list stored through DebugOptions.
 */
using System.Collections.Generic;
using alsanor.spiritbubbles.city;
using UnityEngine;
using UnityEngine.UI;

namespace alsanor.spiritbubbles.application
{
	public class DebugOptionsTutorialsToggle : MonoBehaviour
	{
		public Text label;
		public Toggle toggle;
		static string TUTORIALS_TO_IGNORE = "tutorialsToIgnore";

		public void SetupWithTutorial(CityTutorial tutorial)
		{
			label.text = string.Format("{0}, {1}\n{2}", tutorial.tutorialId, tutorial.path, tutorial.trigger);
			toggle.isOn = GetTutorialsToIgnore().Contains(tutorial.tutorialId);

			toggle.onValueChanged.AddListener(val => 
				{
					// The list is read again from DebugOptions on every change and written back
					// whole, so rows edited one after another build on each other's saved state.
					// The Contains check keeps each id in the list only once.
					List<string> tutorialsToIgnore = GetTutorialsToIgnore();
					if (val)
					{
						if (!tutorialsToIgnore.Contains(tutorial.tutorialId))
						{
							tutorialsToIgnore.Add(tutorial.tutorialId);	
						}
					}
					else
					{
						tutorialsToIgnore.Remove(tutorial.tutorialId);
					}
					DebugOptions.Set(TUTORIALS_TO_IGNORE, tutorialsToIgnore);
				});
		}

		private List<string> GetTutorialsToIgnore()
		{
			return DebugOptions.Get<List<string>>(TUTORIALS_TO_IGNORE);
		}
	}
}
