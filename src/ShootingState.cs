/*
 * Drives the normal shooting phase. While active it reacts to boost button presses, gameplay state
 * changes and objective changes. A boost press pushes the matching boost state on top. A gameplay
 * change re-derives the cannon lock from whether a shot bubble is active, and any change re-checks
 * the end condition, switching to EndState once objectives are complete or shots run out. Entering
 * enables the pause button and runs the same lock and end checks immediately. Calls to the CI_
 * methods are kept only when SPIRIT_BUBBLES_CI is defined.
 */
using System.Collections.Generic;
using System.Diagnostics;
using alsanor.spiritbubbles;
using strange.extensions.mediation.impl;
using alsanor.spiritbubbles.gameplay;
using alsanor.spiritbubbles.foundation;
using Debug = UnityEngine.Debug;
using alsanor.spiritbubbles.application;

public class ShootingState : State
{
	#region Inject

	[Inject]
	public GameplayNoAllocCommands _gameplayNoAllocCommands { private get; set; }

	[Inject]
	public GameplayUISignals _gameplayUISignals { private get; set; }

	[Inject]
	public GameplaySignals _gameplaySignals { private get; set; }

	[Inject]
	public GameplayStateModel _gameplayStateModel { private get; set; }

	[Inject]
	public ObjectivesModel _objectivesModel { private get; set; }

	[Inject]
	public CannonModel _cannonModel { private get; set; }

	[Inject]
	public LevelModel _levelModel { private get; set; }

	[Inject]
	public CommandFactory _commandFactory { private get; set; }

	[Inject]
	public ICannonEngine _cannonEngine { private get; set; }

	[Inject]
	public IGridNodeEngine _gridNodeEngine { private get; set; }

	#endregion


	protected override void HandleStart(State previousState)
	{
		_gameplayUISignals.fromUI.boostButtonPressed.AddListener(HandleBoostButton);
		_gameplaySignals.gameplayStateChangedSignal.AddListener(HandleGameplayStateChanged);
		_gameplaySignals.objectiveStateChangedSignal.AddListener(HandleObjectiveStateChanged);

		_gameplayUISignals.toUI.setPauseButtonEnabled.Dispatch(true);

		// The signals only fire on later changes, so the lock and end checks run once here to
		// cover a state that already requires them on entry.
		_cannonEngine.UpdateLock(IsCannonLockRequired());
		CheckEndCondition();
	}

	protected override void HandleEnd(State nextState)
	{
		// Leaving always locks the cannon, whatever IsCannonLockRequired would return.
		_cannonEngine.UpdateLock(true);

		_gameplayUISignals.fromUI.boostButtonPressed.RemoveListener(HandleBoostButton);
		_gameplaySignals.gameplayStateChangedSignal.RemoveListener(HandleGameplayStateChanged);
		_gameplaySignals.objectiveStateChangedSignal.RemoveListener(HandleObjectiveStateChanged);
	}

	/// <summary>
	/// Each press creates a new boost state and pushes it on top of this one rather than replacing
	/// it.
	/// </summary>
	void HandleBoostButton(BoostType boostType)
	{
		if(boostType == BoostType.RemoveHinge)
		{
			PushState(new RemoveHingeBoostState());
		}
		else if(boostType == BoostType.Fireball)
		{
			PushState(new FireballBoostState());
		}
		else if(boostType == BoostType.BombRush)
		{
			PushState(new BombRushBoostState());
		}
		else
		{
			// Any other boost type is only logged; no state is pushed.
			SBDebug.LogError("Invalid boost type", boostType.ToString() );
		}
	}

	void HandleGameplayStateChanged()
	{
		// The lock is updated before the end check, so the cannon reflects the new state even if
		// the level then ends.
		_cannonEngine.UpdateLock(IsCannonLockRequired());
		CheckEndCondition();
	}

	void HandleObjectiveStateChanged()
	{
		CheckEndCondition();
	}

	void CheckEndCondition()
	{
		if(IsEndStateRequired())
		{
			// ChangeState replaces this state, unlike the pushes used for boosts.
			ChangeState(new EndState());
		}
	}

	bool IsCannonLockRequired()
	{
		// Example: while activeShotBubble is non-null the result is true and the cannon stays
		// locked.
		bool isCannonLockRequired = _gameplayStateModel.activeShotBubble != null;
		return isCannonLockRequired;
	}

	bool IsEndStateRequired()
	{
		// Either condition alone ends the level; for example, completed objectives end it even
		// with shots left.
		return _objectivesModel.IsComplete || _cannonModel.IsOutOfShots;
	}

	/// <summary>
	/// Because of the Conditional attribute, calls to this method are removed from builds without
	/// SPIRIT_BUBBLES_CI.
	/// </summary>
	[Conditional("SPIRIT_BUBBLES_CI")]
	void CI_AddDebugButtonListener()
	{
		_gameplayUISignals.fromUI.skipButtonDown.AddListener(HandleSkipButtonDown);
		_gameplayUISignals.fromUI.beatLevel.AddListener(HandleBeatLevel);
		_gameplayUISignals.fromUI.loseLevel.AddListener(HandleLoseLevel);
	}

	[Conditional("SPIRIT_BUBBLES_CI")]
	void CI_RemoveDebugButtonListener()
	{
		_gameplayUISignals.fromUI.skipButtonDown.RemoveListener(HandleSkipButtonDown);
		_gameplayUISignals.fromUI.beatLevel.RemoveListener(HandleBeatLevel);
		_gameplayUISignals.fromUI.loseLevel.RemoveListener(HandleLoseLevel);
	}

	void HandleSkipButtonDown()
	{}

	void HandleBeatLevel()
	{}

	void HandleLoseLevel()
	{}

	/// <summary>
	/// Explodes only the occupied, undropped grid node with the smallest y. Starting from
	/// float.MaxValue lets the first candidate always win. Example: with nodes at y 2.0 and -1.5,
	/// the -1.5 node is picked; on equal y the first one found stays. If no node qualifies, nothing
	/// explodes.
	/// </summary>
	[Conditional("SPIRIT_BUBBLES_CI")]
	void CI_HandleSkipButtonDown()
	{
		GridNodeData lowestGridNode = null;
		float yOfLowestGridNode = float.MaxValue;

		foreach(GridNodeData gridNodeData in _levelModel.gridNodeList)
		{
			if(gridNodeData.BubbleData != null && !gridNodeData.isDropped)
			{
				float yOfCurrentGridNode = _gridNodeEngine.GetGridNodePosition(gridNodeData).y;
				if(yOfLowestGridNode > yOfCurrentGridNode)
				{
					yOfLowestGridNode = yOfCurrentGridNode;
					lowestGridNode = gridNodeData;
				}
			}
		}

		if(lowestGridNode != null)
		{
			_gameplayNoAllocCommands.ExplodeGridNodesCommand.
				Execute(new ExplodeGridNodesEffectData(new List<GridNodeData>{lowestGridNode}, GridNodesExplosionReason.FallingBubbleExpired));
		}
	}

	[Conditional("SPIRIT_BUBBLES_CI")]
	void CI_HandleBeatLevel()
	{
		// Adds exactly the remaining amount to the objective. Example: goal 30 and progress 12 add
		// 18.
		_commandFactory.Get<UpdateObjectiveCommand>().Execute(_objectivesModel.objectiveType, _objectivesModel.goal - _objectivesModel.progress);
	}

	[Conditional("SPIRIT_BUBBLES_CI")]
	void CI_HandleLoseLevel()
	{}
}
