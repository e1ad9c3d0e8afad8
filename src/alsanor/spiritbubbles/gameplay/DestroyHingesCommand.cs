/*
 * Removes hinges from play, either as a list or one at a time, inside a gameplay state-change
 * bracket. Prepare starts the change, DestroyHinge unlinks each hinge from the level model and its
 * bubble, and Complete finishes. Complete marks the state dirty, reports any golden hinges to the
 * objective, drops grid nodes that no longer hang from anything, and ends the change. Golden
 * hinges also launch a flying icon from the hinge toward the objective display.
 */
using System.Collections.Generic;
using alsanor.spiritbubbles.application;
using alsanor.spiritbubbles.foundation;
using alsanor.spiritbubbles.gameplay.config;
using UnityEngine;

namespace alsanor.spiritbubbles.gameplay
{
	public class DestroyHingesCommand : BaseNoAllocCommand 
	{
		private const float EFFECT_DURATION = 0.6f;

		[Inject]
		public GameplayNoAllocCommands _gameplayNoAllocCommands { private get; set; }

		[Inject]
		public LevelModel _levelModel { private get; set; }

		[Inject]
		public IHingesEngine _hingesEngine { private get; set; }

		[Inject]
		public IScrollingOverlayEffectsEngine _scrollingOverlayEffectsEngine { private get; set; }

		[Inject]
		public CommandFactory _commandFactory { private get; set; }

		[Inject]
		public GameplayStateModel _gameplayStateModel { private get; set; }

		[Inject]
		public AuxEnginesHolder _auxScenesHolder { private get; set; }


		public void Execute(List<HingeData> hinges)
		{
			// An empty list skips the whole begin/end bracket, so no state change and no drop pass
			// run.
			if (hinges.Count > 0)
			{
				int goldenHingeDestroyedCount = 0; // <- used for updating objective counter

				Prepare();

				foreach (HingeData hinge in hinges)
				{
					DestroyHinge(hinge, ref goldenHingeDestroyedCount);
				}

				Complete(goldenHingeDestroyedCount);
			}
		}

		/// <summary>
		/// Unlike the list overload, this always runs the full bracket, even for a single
		/// non-golden hinge.
		/// </summary>
		public void Execute(HingeData hinge)
		{
			int goldenHingeDestroyedCount = 0; // <- used for updating objective counter

			Prepare();

			DestroyHinge(hinge, ref goldenHingeDestroyedCount);

			Complete(goldenHingeDestroyedCount);
		}

		/// <summary>
		/// The golden effect must play before _hingesEngine.Destroy, because it reads the hinge's
		/// world position from its behaviour, and Destroy despawns that behaviour.
		/// </summary>
		private void DestroyHinge(HingeData hingeData, ref int goldenHingeDestroyedCount)
		{
			if (HingeTypeHelper.IsHingeTypeGolden(hingeData.hingeType))
			{
				goldenHingeDestroyedCount++;
				PlayGoldenHingeEffect(hingeData);
			}
	
			_levelModel.hingeDataList.Remove(hingeData);

			// Both links between bubble and hinge are cleared, so neither side still points at a
			// hinge that has been removed.
			BubbleData bubbleData = hingeData.connectedBubble;
			bubbleData.hinge = null;

			hingeData.connectedBubble = null;

			_hingesEngine.Destroy(hingeData);
		}

		private void PlayGoldenHingeEffect(HingeData hingeData)
		{
			IFlyingIconOverlayEngine flyingIconOverlayEngine = _auxScenesHolder.flyingIconOverlayEngine;

			Sprite iconSprite = _scrollingOverlayEffectsEngine.GetGoldenHingeSprite();

			Vector2 fromPositionWorld = _hingesEngine.GetHingePosition(hingeData);

			Vector2 fromPositionScreen = _scrollingOverlayEffectsEngine.WorldToScreenPoint(fromPositionWorld);
			Vector2 toPositionScreen = _scrollingOverlayEffectsEngine.GetObjectiveTargetScreenPosition();

			float duration = EFFECT_DURATION;

			flyingIconOverlayEngine.AnimateFlyingIcon(FlyingIconOverlayRoot.SingleIconAnimationType.RotatingFly,
			                                          iconSprite,
			                                          fromPositionScreen, 
			                                          toPositionScreen,
			                                          Quaternion.identity, 
			                                          duration, 
			                                          0);
		}

		private void Prepare()
		{
			_gameplayNoAllocCommands.BeginGameplayStateChangeCommand.Execute();
		}

		/// <summary>
		/// Drop runs after the hinge is removed and before the state change ends, so bubbles left
		/// without a hinge fall within the same change.
		/// </summary>
		private void Complete(int goldenHingeDestroyedCount)
		{
			_gameplayStateModel.isDirty = true;

			if (goldenHingeDestroyedCount > 0)
			{
				UpdateGoldenHingeObjective(goldenHingeDestroyedCount);
			}

			_gameplayNoAllocCommands.DropUnhingedGridNodesCommand.Execute();

			_gameplayNoAllocCommands.EndGameplayStateChangeCommand.Execute();
		}

		private void UpdateGoldenHingeObjective(int goldenHingeDestroyedCount)
		{
			// The count is passed as one total, so destroying three golden hinges in one call
			// updates the objective once by 3 and plays the sound once.
			_commandFactory.Get<UpdateObjectiveCommand>().Execute(ObjectiveType.GoldenHinges, goldenHingeDestroyedCount);
			_gameplayNoAllocCommands.PlaySoundCommand.Execute(Sounds.Gameplay.KEY_COLLECTED, true);
		}
	}
}
