/*
 * Modal shown before play that displays the level objective through BeforeGamePanel and closes
 * when continue is pressed. On continue, it reports a funnel step for certain tier-1 node paths
 * and then dismisses itself.
 */
using System.Collections.Generic;
using alsanor.spiritbubbles.application;
using alsanor.spiritbubbles.city;

namespace alsanor.spiritbubbles.gameplay
{
	public class GameplayObjectiveDialogRoot : foundation.AnimatedModalSceneRoot
	{
		/// <summary>
		/// Only these node paths send a funnel event, and TrackFunnel skips any other path.
		/// </summary>
		private static Dictionary<string, FunnelStep> NODE_PATH_TO_FUNNEL_STEP = new Dictionary<string, FunnelStep>()
		{
			{"001-001-002", FunnelStep.level2_ingame_continue},
			{"001-001-003", FunnelStep.level3_ingame_continue}
		};
		
		[Inject] public foundation.CommandFactory _commandFactory { private get; set; }
		[Inject] public LevelModel _levelModel { private get; set; }

		public BeforeGamePanel beforeGamePanel;

		public override void OnPostConstruct() 
		{
			beforeGamePanel.continueButtonPressedSignal.AddListener(HandleBeforeGamePlayContinueButtonPressed);
		}
		
		public void ShowLevelObjective(config.LevelConfig levelConfig)
		{
			beforeGamePanel.Configure(levelConfig);
		}
		
		private void HandleBeforeGamePlayContinueButtonPressed() 
		{
			TrackFunnel();
			
			Dismiss();
		}
		
		protected override bool HandleBackButton()
		{
			return false;
		}

		private void TrackFunnel()
		{
			TierPath tierPath = _levelModel.gameplayParameters.tierPath;
			// An invalid path, or a tier other than 1, reports nothing.
			if (tierPath.IsValid() && tierPath.tier == 1)
			{
				string nodePath = tierPath.nodePath.ToString();
				if (NODE_PATH_TO_FUNNEL_STEP.ContainsKey(nodePath))
				{
					FunnelStep funnelStep = NODE_PATH_TO_FUNNEL_STEP[nodePath];
					_commandFactory.Get<TrackFunnelCommand>().Execute(funnelStep);
				}
			}
		}
	}
}
