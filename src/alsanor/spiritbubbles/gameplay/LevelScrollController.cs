/*
 * Decides when the level scrolls, using a state and an idle timer kept in LevelScrollModel. Engine
 * sensor signals that matter for the current objective zero the timer and switch NotTriggered or
 * Moving to Triggered. Triggered brakes the scroll until 0.3 s pass with no trigger, then becomes
 * NotTriggered. NotTriggered starts moving once the same timer passes 1 s. Reaching the level top
 * parks the state in ReachedCeiling, and each time scrolling stops the ScrollComplete logic blocks
 * fire.
 */
using alsanor.spiritbubbles.gameplay.config;
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.gameplay
{
	public class LevelScrollController : BaseController
	{
		/// <summary>
		/// This and NOT_TRIGGERED_TIME_THRESHOLD read the same notTriggeredTime, which is not reset
		/// when Triggered hands over, so both count from the last trigger: a trigger at t=0 gives
		/// NotTriggered just after 0.3 s and Moving just after 1 s.
		/// </summary>
		private const float TIME_IDLE_BEFORE_SCROLLING = 1f;
		private const float NOT_TRIGGERED_TIME_THRESHOLD = 0.3f;

		[Inject]
		public LevelScrollModel _levelScrollModel { private get; set; }

		[Inject]
		public ObjectivesModel _objectivesModel { private get; set; }

		[Inject]
		public FireObjectiveModel _fireObjectiveModel { private get; set; }

		[Inject]
		public GameplayStateModel _gameplayStateModel { private get; set; }

		[Inject]
		public PigeonHouseModel _pigeonHouseModel { private get; set; }


		[Inject]
		public ILevelScrollEngine _levelScrollEngine { private get; set; }

		[Inject]
		public IUpdateEngine _updateEngine { private get; set; }

		[Inject]
		public IPigeonHouseEngine _pigeonHouseEngine { private get; set; }

		[Inject]
		public CommandFactory _commandFactory { private get; set; }

		[Inject]
		public GameplayNoAllocCommands _gameplayNoAllocCommands { private get; set; }

		/// <summary>
		/// Every listener added here is removed in OnDeconstruct, so the two lists must stay in
		/// step.
		/// </summary>
		protected override void OnPostConstruct()
		{
			_updateEngine.UpdateSignal.AddListener(HandleUpdate);

			_levelScrollEngine.GridNodeStaysInTriggerSignal.AddListener(HandleGridNodeStaysInTrigger);
			_levelScrollEngine.ObjectiveBalloonStaysInTriggerSignal.AddListener(HandleObjectiveBalloonStaysInLevelScrollTrigger);
			_levelScrollEngine.DelimiterStaysInTriggerSignal.AddListener(HandleDelimiterStaysInLevelScrollTrigger);
			_levelScrollEngine.MineCartStaysInTriggerSignal.AddListener(HandleMineCartStaysInLevelScrollTrigger);
			_levelScrollEngine.GameplayStoryElementStaysInTriggerSignal.AddListener(HandleGameplayStoryElementStaysInTrigger);
			_levelScrollEngine.PigeonHouseStaysInTriggerSignal.AddListener(HandePigeonHouseStaysInTrigger);
			_levelScrollEngine.FlammableStaysInTriggerSignal.AddListener(HandleFlammableStaysInTrigger);

			_levelScrollEngine.ReachedLevelTopSignal.AddListener(HandleLevelScrollReachedLevelTop);
			_levelScrollEngine.StoppedScrollingSignal.AddListener(HandleLevelStoppedScrolling);
		}

		protected override void OnDeconstruct()
		{
			_updateEngine.UpdateSignal.RemoveListener(HandleUpdate);

			_levelScrollEngine.GridNodeStaysInTriggerSignal.RemoveListener(HandleGridNodeStaysInTrigger);
			_levelScrollEngine.ObjectiveBalloonStaysInTriggerSignal.RemoveListener(HandleObjectiveBalloonStaysInLevelScrollTrigger);
			_levelScrollEngine.DelimiterStaysInTriggerSignal.RemoveListener(HandleDelimiterStaysInLevelScrollTrigger);
			_levelScrollEngine.MineCartStaysInTriggerSignal.RemoveListener(HandleMineCartStaysInLevelScrollTrigger);
			_levelScrollEngine.GameplayStoryElementStaysInTriggerSignal.RemoveListener(HandleGameplayStoryElementStaysInTrigger);
			_levelScrollEngine.PigeonHouseStaysInTriggerSignal.RemoveListener(HandePigeonHouseStaysInTrigger);
			_levelScrollEngine.FlammableStaysInTriggerSignal.RemoveListener(HandleFlammableStaysInTrigger);

			_levelScrollEngine.ReachedLevelTopSignal.RemoveListener(HandleLevelScrollReachedLevelTop);
			_levelScrollEngine.StoppedScrollingSignal.RemoveListener(HandleLevelStoppedScrolling);
		}

		private void HandleUpdate(float dt)
		{
			// Runs in every state, so a pigeon house keeps zeroing the timer even while braking or
			// waiting.
			CheckForPigeonHouses();

			switch(_levelScrollModel.state)
			{
				// WaitingForOverviewToFinish and ReachedCeiling do nothing here, and
				// HandleAnythingStaysInTrigger leaves them unchanged too.
				case LevelScrollState.WaitingForOverviewToFinish:
					break;
				case LevelScrollState.NotTriggered:
					HandleNotTriggered(dt);
					break;
				case LevelScrollState.Triggered:
					HandleTriggered(dt);
					break;
				case LevelScrollState.Moving:
					HandleMoving(dt);
					break;
				case LevelScrollState.ReachedCeiling:
					break;
			}

			// Copied after the state step, so readers of the model see the position after this
			// update's movement.
			_levelScrollModel.currentScreenTopY = _levelScrollEngine.GetCurrentScreenTopY();
			_levelScrollModel.currentCullingTopY = _levelScrollEngine.GetCurrentCullingTopY();
		}

		private void HandleNotTriggered(float dt)
		{
			_levelScrollModel.notTriggeredTime += dt;

			if (_levelScrollModel.notTriggeredTime > TIME_IDLE_BEFORE_SCROLLING)
			{
				_levelScrollModel.state = LevelScrollState.Moving;
				// Moves in the same update as the switch, so scrolling starts without a one-update
				// gap.
				_levelScrollEngine.Move(dt);
			}
		}

		private void HandleTriggered(float dt)
		{
			_levelScrollModel.notTriggeredTime += dt;
			// Only Triggered and NotTriggered advance the timer. Moving keeps its value until the
			// next trigger zeroes it.
			if (_levelScrollModel.notTriggeredTime > NOT_TRIGGERED_TIME_THRESHOLD)
			{
				_levelScrollModel.state = LevelScrollState.NotTriggered;
			}
			else
			{
				// Called every update while triggered, even once speed is zero; the engine then
				// stops again without raising a second stopped signal.
				_levelScrollEngine.StopWithDeceleration(dt);
			}
		}

		private void HandleMoving(float dt)
		{
			_levelScrollEngine.Move(dt);
		}

		private void HandleGridNodeStaysInTrigger(GridNodeData gridNode)
		{
			// Grid-node contacts count only for objectives other than Balloon and MineCart, which
			// rely on their own sensor signals.
			var isNotObjectiveTriggerTypePlaneReachesBalloon = (_objectivesModel.objectiveType != ObjectiveType.Balloon) &&
			                                                   (_objectivesModel.objectiveType != ObjectiveType.MineCart);

			var bubbleData = gridNode.BubbleData;
			var isHingeBubble = bubbleData != null && (bubbleData.hinge != null || bubbleData.pigeonHouse != null);
	
			if (isNotObjectiveTriggerTypePlaneReachesBalloon)
			{
				// Only nodes connected to other nodes, or bubbles carrying a hinge or pigeon
				// house, hold the scroll; other nodes are ignored.
				if (gridNode.IsConnectedToOtherNodes || isHingeBubble)
				{
					HandleAnythingStaysInTrigger();
				}
			}
		}

		private void HandleObjectiveBalloonStaysInLevelScrollTrigger()
		{
			if (_objectivesModel.objectiveType == ObjectiveType.Balloon)
			{
				HandleAnythingStaysInTrigger();
			}
		}

		private void HandleDelimiterStaysInLevelScrollTrigger()
		{
			if (_objectivesModel.objectiveType == ObjectiveType.Fire)
			{
				HandleAnythingStaysInTrigger();
			}
		}

		private void HandleMineCartStaysInLevelScrollTrigger()
		{
			if (_objectivesModel.objectiveType == ObjectiveType.MineCart)
			{
				HandleAnythingStaysInTrigger();
			}
		}

		/// <summary>
		/// Always zeroes the timer, but changes state only from NotTriggered or Moving. Triggered
		/// simply stays triggered longer, and other states are left alone.
		/// </summary>
		private void HandleAnythingStaysInTrigger()
		{
			_levelScrollModel.notTriggeredTime = 0f;
			if (_levelScrollModel.state == LevelScrollState.NotTriggered ||
				_levelScrollModel.state == LevelScrollState.Moving)
			{
				_levelScrollModel.state = LevelScrollState.Triggered;
			}
		}

		private void HandleGameplayStoryElementStaysInTrigger()
		{
			HandleAnythingStaysInTrigger();
		}

		private void HandePigeonHouseStaysInTrigger()
		{
			HandleAnythingStaysInTrigger();
		}

		private void HandleFlammableStaysInTrigger(FireObjectiveFlammableData data)
		{
			// Unlit flammables always hold the scroll; a lit one holds it only if it is the
			// model's scrollBlockingLitFire.
			if (!data.isLit || 
				_fireObjectiveModel.scrollBlockingLitFire == data)
			{
				HandleAnythingStaysInTrigger();
			}
		}

		private void HandleLevelScrollReachedLevelTop()
		{
			// The engine has already zeroed speed before raising this signal, so Stop raises no
			// extra stopped signal.
			_levelScrollModel.state = LevelScrollState.ReachedCeiling;
			_levelScrollEngine.Stop();
		}

		private void HandleLevelStoppedScrolling()
		{
			// The engine raises this whenever speed drops from above zero to exactly zero,
			// including at the level top. The dirty flag and the ScrollComplete triggers run
			// between the begin and end gameplay state change commands.
			_gameplayNoAllocCommands.BeginGameplayStateChangeCommand.Execute();

			_gameplayStateModel.isDirty = true;
			_commandFactory.Get<FireLogicTriggerBlocksCommand>().Execute (LogicTriggerType.ScrollComplete);

			_gameplayNoAllocCommands.EndGameplayStateChangeCommand.Execute();
		}

		private void CheckForPigeonHouses()
		{
			var lowestPigeonHouse = _pigeonHouseModel.LowestPigeonHouse;
			if (lowestPigeonHouse != null)
			{
				// Example: a house at y 10 with cameraScrollOffset 2 holds the scroll once the
				// screen top passes 12.
				if (_levelScrollEngine.GetCurrentScreenTopY() > _pigeonHouseEngine.GetHousePosition(lowestPigeonHouse).y + lowestPigeonHouse.cameraScrollOffset)
				{
					HandleAnythingStaysInTrigger();
				}
			}
		}
	}
}
