/*
 * Builds a monument at a node. It then records the bridge funnel step when that node is the first
 * monument of city 1, branch 1, and unlocks the next city when the node ends the player's newest
 * unlocked city.
 */
using System.Collections;
using alsanor.spiritbubbles.city;
using alsanor.spiritbubbles.application;
using alsanor.spiritbubbles.city.config;

namespace alsanor.spiritbubbles.city
{
	public class BuildMonumentCommand : BaseCityTransactionAsyncCommand
	{
		public BuildMonumentCommand ()
		{
		}

		protected override IEnumerator ExecuteTransactionAsync(NodePath nodePath)
		{
			_cityModel.ModifyCity(new BuildMonumentTransaction(nodePath), _trackingData);
			TrackFunnel(nodePath);
			UnlockNextCityIfLastMonumentBuilt(nodePath);
			yield break;
		}

		private void TrackFunnel(NodePath nodePath)
		{
			if(nodePath.city == 1 && nodePath.branch == 1)
			{
				// Only the first configured monument counts; an empty monument list means no
				// funnel step.
				city.config.MonumentNodeConfig bridgeMonumentConfig = (_cityModel.cityConfig.monuments.Count > 0) ? _cityModel.cityConfig.monuments[0] : null;
				if(bridgeMonumentConfig != null && bridgeMonumentConfig.path == nodePath)
				{
					_commandFactory.Get<TrackFunnelCommand>().Execute(FunnelStep.bridge_build);
				}
			}
		}

		private void UnlockNextCityIfLastMonumentBuilt(NodePath nodePath)
		{
			// Comparing with citiesUnlocked means that finishing an earlier city leaves the count
			// unchanged, so each city is unlocked once.
			if(_cityModel.IsBuildingEndOfCity(nodePath) 
				&& nodePath.city == _userDataModel.progress.worldProgress.citiesUnlocked)
			{
				_userDataModel.progress.worldProgress.citiesUnlocked++;
				_commandFactory.Get<SaveUserDataCommand>().Execute();
			}
		}

		protected override string GetTransactionNameForTracking()
		{
			return "build_monument";
		}
	}
}
