/*
 * Shows a monument node: the building once built, otherwise its crime scene. The scene is Locked
 * and not clickable until the monument is unlocked, then Ready when it can be bought and Normal
 * when it can't.
 */
using UnityEngine;

using alsanor.spiritbubbles.application;


namespace alsanor.spiritbubbles.city
{
	public class MonumentNodeButton : BaseBuildingNodeButton
	{
		protected override void ShowNecessaryVisuals(UpdateData data)
		{
			ResetBuildingElements();

			if (data.isVisible)
			{
				// Fetched before the unlock check, so every visible monument needs a CrimeScene
				// element.
				var crimeScene = _buildingElements[BuildingElementType.CrimeScene].GetComponent<CrimeScene>();

				if (data.isUnlocked)
				{
					if (data.isBuilt)
					{
						SetBuildingRendererActive();
					}
					else
					{
						SetBuildingElementActive(crimeScene.gameObject);

						if (data.monument.canBuy)
						{
							crimeScene.Setup(CrimeScene.State.Ready);
						}
						else
						{
							crimeScene.Setup(CrimeScene.State.Normal);
						}
					}
					_button.interactable = true;
				}
				else
				{
					SetBuildingElementActive(crimeScene.gameObject);
					crimeScene.Setup(CrimeScene.State.Locked);
					_button.interactable = false;
				}
			}
			else
			{
				_button.interactable = false;
			}
		}
	}
}
