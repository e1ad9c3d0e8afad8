/*
 * Runs the remove-hinge boost as a pushed state. On start it collects the hinges of fully visible
 * bubbles, pauses game logic and listens for the boost button. It then removes a hinge if the
 * player owns the boost and hinges exist, shows the shop first if none are owned, or pops at once.
 * Removal shows one tap target per hinge and polls each frame for a tap stored by the input
 * handler, until a hinge is removed or the boost button cancels. HandleEnd removes the pause and
 * button listener added in HandleStart.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using strange.extensions.mediation.impl;
using alsanor.spiritbubbles;
using alsanor.spiritbubbles.gameplay;
using alsanor.spiritbubbles.application;
using alsanor.spiritbubbles.foundation;

public class RemoveHingeBoostState : State
{
	[Inject]
	public GameplayUISignals _gameplayUISignals { private get; set; }

	[Inject]
	public IGameplayInputEngine _gameplayInputEngine { private get; set; }

	[Inject]
	public IHingesEngine _hingesEngine { private get; set; }

	[Inject]
	public ITapTargetOverlayEngine _tapTargetOverlayEngine { private get; set; }

	[Inject]
	public CommandFactory _commandFactory { private get; set; }

	[Inject]
	public GameplayNoAllocCommands _gameplayNoAllocCommands { private get; set; }

	[Inject]
	public UserDataModel _userDataModel { private get; set; }

	[Inject]
	public GameplayStateModel _gameplayStateModel { private get; set; }

	[Inject]
	public CoroutineRunner _coroutineRunner { private get; set; }

	/// <summary>
	/// Captured once in HandleStart and read by both the purchase path and the removal loop; later
	/// changes to the bubbles on screen do not update it.
	/// </summary>
	List<HingeData> _hingesOnScreen;

	/// <summary>
	/// Set by the boost button and read by the removal loop, which stops on its next frame without
	/// removing a hinge.
	/// </summary>
	bool _isCancelledByUser;
	/// <summary>
	/// Handoff between HandleGameplayInputTap and the removal loop: the handler sets it with
	/// _tapPosition, and the loop consumes and clears it. If several taps arrive in one frame, only
	/// the last position is used.
	/// </summary>
	bool _hasTapped;
	Vector2 _tapPosition;
	/// <summary>
	/// Stays null unless a tap was processed, so on a cancel with no taps no tap target is hidden
	/// as removed.
	/// </summary>
	HingeData _removedHinge;

	protected override void HandleStart(State previousState)
	{
		var bubblesOnScreen = _gameplayStateModel.completelyOnScreenBubbles;
		var bubblesWithHinges = bubblesOnScreen.FindAll(
			delegate(BubbleData bubbleData)
			{
				return (bubbleData.hinge != null);
			});

		_hingesOnScreen = bubblesWithHinges.ConvertAll<HingeData>(delegate(BubbleData bubbleData)
		{
			return bubbleData.hinge;
		});

		_gameplayUISignals.fromUI.boostButtonPressed.AddListener(HandleBoostButton);
		// Pausing before the branch means every outcome, including the immediate PopState, happens
		// while paused.
		_gameplayNoAllocCommands.AddPauseStateCommand.Execute(PauseReason.GameLogic);

		int boostAmount = _userDataModel.GetInventory ().GetBoostAmount (BoostType.RemoveHinge);

		// Example: 2 boosts and 0 hinges pops at once, while 0 boosts shows the shop whether or
		// not hinges exist.
		if(boostAmount > 0 && _hingesOnScreen.Count > 0)
		{
			_coroutineRunner.StartRoutine(StartRemoval());
		}
		else if(boostAmount <= 0)
		{
			_coroutineRunner.StartRoutine(ShowPurchaseDialog());
		}
		else
		{
			PopState();
		}
	}

	void HandleBoostButton(BoostType boostType)
	{
		_isCancelledByUser = true;
	}

	IEnumerator ShowPurchaseDialog()
	{
		var dialogCommand = _commandFactory.Get<ShowModalDialogCommand<BoostShopDialogRoot, BoostShopDialogRoot.UserAction>>();
		yield return dialogCommand.ExecuteAsync(delegate(BoostShopDialogRoot root)
			{
				root.Setup(BoostType.RemoveHinge, true);
			});

		// Only Buy with hinges captured at start continues; any other dialog result pops the
		// state.
		if(dialogCommand.UserAction == BoostShopDialogRoot.UserAction.Buy && _hingesOnScreen.Count > 0)
		{
			// Yielding on the nested coroutine waits for it to finish; StartRemoval pops the state
			// itself.
			yield return _coroutineRunner.StartRoutine(StartRemoval());
		}
		else
		{
			PopState();
		}
	}

	IEnumerator StartRemoval()
	{
		var tapTargets = new List<TapTargetData>(_hingesOnScreen.Count);

		foreach(HingeData hinge in _hingesOnScreen)
		{
			TapTargetData tapTarget = new TapTargetData();
			tapTarget.position = _hingesEngine.GetHingePosition(hinge);
			tapTarget.hingeData = hinge;
			// Each target keeps its hinge so it can be matched against _removedHinge when it is
			// hidden.
			_tapTargetOverlayEngine.ShowTapTarget(tapTarget);
			tapTargets.Add(tapTarget);
		}

		_gameplayUISignals.toUI.setBoostButtonActiveMode.Dispatch(BoostType.RemoveHinge, true);
		_gameplayNoAllocCommands.PlaySoundCommand.Execute(Sounds.Gameplay.REMOVE_HINGE_BOOST_ACTIVATION, true);
		bool didRemoveHinge = false;
		_gameplayInputEngine.TapSignal.AddListener(HandleGameplayInputTap);
		// A tap that removes nothing leaves didRemoveHinge false, so the loop keeps waiting for
		// another tap.
		while(!didRemoveHinge && !_isCancelledByUser)
		{
			if(_hasTapped)
			{
				RemoveHingeBoostAtPositionCommand.Result removeHingeResult = _commandFactory.Get<RemoveHingeBoostAtPositionCommand>().Execute(_tapPosition, _hingesOnScreen);
				didRemoveHinge = removeHingeResult.didRemoveHinge;
				_removedHinge = removeHingeResult.hingeData;
				// Cleared after use so the same tap is not processed again on the next frame.
				_hasTapped = false;
			}
			yield return null;
		}

		_gameplayInputEngine.TapSignal.RemoveListener(HandleGameplayInputTap);

		_gameplayUISignals.toUI.setBoostButtonActiveMode.Dispatch(BoostType.RemoveHinge, false);
		foreach(TapTargetData tapTargetData in tapTargets)
		{
			// The flag is true only for the target whose hinge matches the one the command
			// reported.
			_tapTargetOverlayEngine.HideTapTarget(tapTargetData, _removedHinge == tapTargetData.hingeData);
		}

		PopState();
	}

	void HandleGameplayInputTap(Vector2 position)
	{
		_hasTapped = true;
		_tapPosition = position;
	}
	
	protected override void HandleEnd(State nextState)
	{
		_gameplayUISignals.fromUI.boostButtonPressed.RemoveListener(HandleBoostButton);
		_gameplayNoAllocCommands.RemovePauseStateCommand.Execute(PauseReason.GameLogic);
	}
}
