/*
 * Shows a roadblock node: the building once built, otherwise its blocking construction site
 * labelled with collected and needed builders. The node is clickable whenever visible.
 */
using UnityEngine;

namespace alsanor.spiritbubbles.city
{
	public class RoadblockNodeButton : BaseBuildingNodeButton
	{
		protected override void ShowNecessaryVisuals(UpdateData data)
		{
			ResetBuildingElements();

			if (data.isVisible)
			{
				if (data.isBuilt)
				{
					SetBuildingRendererActive();
				}
				else
				{
					var constructionSite =
						_buildingElements[BuildingElementType.BlockingConstructionSite].GetComponent<ConstructionSite>();
					SetBuildingElementActive(constructionSite.gameObject);

					constructionSite.progressLabel.text = data.buildable.buildersCollected + "/" +
					                                      data.buildable.buildersNeeded;
					constructionSite.SetupBuilderIcon(data.buildable.builderType);
					// For example, 1 of 3 builders shows "1/3" and Normal; 3 of 3 shows Ready with
					// balloons.
					ConstructionSite.State state = data.buildable.buildersCollected < data.buildable.buildersNeeded
						? ConstructionSite.State.Normal
						: ConstructionSite.State.Ready;
					constructionSite.SetupState(state);
				}
				_button.interactable = true;
			}
			else
			{
				_button.interactable = false;
			}
		}

		/// <summary>
		/// Uses the blocking site element, not the ordinary one, to release the balloons before the
		/// site is deactivated.
		/// </summary>
		public override void BeforeDeactivatingConstructionSite()
		{
			var constructionSite =
				_buildingElements[BuildingElementType.BlockingConstructionSite].GetComponent<ConstructionSite>();
			constructionSite.FreeBalloons();
		}
	}
}
