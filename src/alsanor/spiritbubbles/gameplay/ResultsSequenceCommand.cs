/*
 * Plays the end-of-level sequence as an async command. It plays a win or loss sound, then shows
 * either the results dialog or the lost dialog and waits for it to close. A win tracks the funnel
 * step for the level and leaves gameplay for the city. A loss acts on the lost dialog's choice:
 * Close goes to the city and Restart restarts. Funnel tracking looks up the level's tier path in a
 * fixed table and reports only the levels listed there.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using strange.extensions.command.impl;
using strange.extensions.injector.api;
using alsanor.spiritbubbles;
using alsanor.spiritbubbles.application;
using alsanor.spiritbubbles.foundation;
using alsanor.spiritbubbles.city;

namespace alsanor.spiritbubbles.gameplay
{
	public class ResultsSequenceCommand : BaseAsyncCommand
	{
		/// <summary>
		/// Keys are matched against TierPath.ToString(); a tier path not in this table produces no
		/// funnel event.
		/// </summary>
		static private Dictionary<string, FunnelStep> TIER_PATH_TO_FUNNEL_STEP = new Dictionary<string, FunnelStep>()
		{
			{"001-001-001-1", FunnelStep.level1_end_claim},
			{"001-001-002-1", FunnelStep.level2_end_claim},
			{"001-001-003-1", FunnelStep.level3_end_claim},
			{"001-001-004-1", FunnelStep.level4_end_claim},
			{"001-001-005-1", FunnelStep.level5_end_claim},
			{"001-001-006-1", FunnelStep.level6_end_claim},
			{"001-001-007-1", FunnelStep.level7_end_claim},
			{"001-001-008-1", FunnelStep.level8_end_claim},
			{"001-001-009-1", FunnelStep.level9_end_claim},
			{"001-001-010-1", FunnelStep.level10_end_claim},
			{"001-001-011-1", FunnelStep.level11_end_claim},
			{"001-001-012-1", FunnelStep.level12_end_claim}
		};

		[Inject]
		public CommandFactory _commandFactory
		{
			private get;
			set;
		}

		[Inject]
		public LevelModel _levelModel
		{
			private get;
			set;
		}

		/// <summary>
		/// Returns the coroutine so a caller can yield on it until the dialog has closed and the
		/// leave command has been issued.
		/// </summary>
		public Coroutine ExecuteAsync(GameplayResultsParameters gameplayResultsParameters)
		{
			return StartCoroutine(Run(gameplayResultsParameters));
		}

		protected IEnumerator Run(GameplayResultsParameters gameplayResultsParameters)
		{
			string sound = (gameplayResultsParameters.isObjectiveComplete) ? Sounds.Gameplay.LEVEL_WON : Sounds.Gameplay.LEVEL_LOST;
			_commandFactory.Get<PlaySoundCommand>().Execute(new PlaySoundCommand.Data().
				ConfigureAsSFX(sound));

			if(gameplayResultsParameters.isObjectiveComplete)
			{
				var showGameplayResultsDialogCommand = _commandFactory.Get<ShowModalDialogCommand<GameplayResultsRoot>>();
				// Yielding waits for the dialog to close before tracking and leaving, so the
				// results stay on screen until the player dismisses them.
				yield return showGameplayResultsDialogCommand.ExecuteAsync(delegate(GameplayResultsRoot root)
					{
						root.Configure(gameplayResultsParameters);
					});

				TrackFunnel();

				_commandFactory.
					Get<LeaveGameplayCommand>().
					Execute(LeaveGameplayCommand.Action.GoToCity, gameplayResultsParameters);
			}
			else
			{
				var lostDialogCommand = _commandFactory.Get<ShowModalDialogCommand<GameplayLostDialogRoot, GameplayLostDialogRoot.UserAction>>();
				yield return lostDialogCommand.ExecuteAsync(delegate(GameplayLostDialogRoot root)
					{
						root.Configure(gameplayResultsParameters);
					});

				GameplayLostDialogRoot.UserAction userAction = lostDialogCommand.UserAction;
				HandleLostDialogUserAction(gameplayResultsParameters, userAction);
			}
		}

		private void HandleLostDialogUserAction(GameplayResultsParameters gameplayResultsParameters, GameplayLostDialogRoot.UserAction userAction)
		{
			// Close leaves for the city with the same parameters that configured the dialog.
			if (userAction == GameplayLostDialogRoot.UserAction.Close)
			{
				if(gameplayResultsParameters.isObjectiveComplete)
				{
					TrackFunnel();
				}

				_commandFactory.
					Get<LeaveGameplayCommand>().
					Execute(LeaveGameplayCommand.Action.GoToCity, gameplayResultsParameters);

				return;
			}

			if (userAction == GameplayLostDialogRoot.UserAction.Restart)
			{
				_commandFactory.
					Get<LeaveGameplayCommand>().
					Execute(LeaveGameplayCommand.Action.Restart, gameplayResultsParameters);

				return;
			}

			// Only Close and Restart are handled; any other action throws, so a new dialog action
			// needs a branch here.
			throw new UnityException("Unknown user action: " + userAction);
		}

		private void TrackFunnel()
		{
			TierPath tierPath = _levelModel.gameplayParameters.tierPath;

			// An invalid tier path skips the lookup entirely.
			if(tierPath.IsValid())
			{
				string tierPathString = tierPath.ToString();

				// Checking the key first avoids the exception the dictionary indexer throws for a
				// missing key.
				if(TIER_PATH_TO_FUNNEL_STEP.ContainsKey(tierPathString))
				{
					FunnelStep funnelStep = TIER_PATH_TO_FUNNEL_STEP[tierPathString];
					_commandFactory.Get<TrackFunnelCommand>().
						Execute(funnelStep);
				}
			}
		}
	}
}
