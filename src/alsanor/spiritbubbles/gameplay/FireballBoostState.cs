/*
 * Runs the fireball boost as a pushed state. With the boost in stock it swaps in the fireball
 * cannon at once; otherwise it shows the shop under a game-logic pause and continues only if the
 * player chose Buy and now holds the boost. In fireball mode, drag, tap and update input go to the
 * fireball cannon engine, whose shoot request launches the projectile and deducts one boost.
 * Projectile signals explode touched grid nodes and balloons, explode every node in a radius when
 * the fireball blows up, and pop the state once the explosion ends. HandleEnd always runs
 * EndFireballCannonMode, which restores the normal cannon and removes the listeners.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using strange.extensions.mediation.impl;
using strange.extensions.injector.api;
using alsanor.spiritbubbles;
using alsanor.spiritbubbles.application;
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.gameplay
{
	public class FireballBoostState : State
	{
		/// <summary>
		/// Passed as the radius of the CircularAreaVO searched around the explosion point.
		/// </summary>
		const float EXPLOSION_RADIUS = 3.5f;

		/// <summary>
		/// Set when the fireball is launched. From then on, boost button, drag and tap input are
		/// ignored, so the state then pops only from HandleFireballHasExploded.
		/// </summary>
		bool _isFireballShot;

		/* Injections */
		[Inject]
		public CoroutineRunner _coroutineRunner { private get; set; }

		[Inject]
		public GameplayUISignals _gameplayUISignals { private get; set; }

		[Inject]
		public CommandFactory _commandFactory { private get; set; }

		[Inject]
		public GameplayNoAllocCommands _gameplayNoAllocCommands { private get; set; }

		[Inject]
		public UserDataModel _userDataModel { private get; set; }

		[Inject]
		public GameStatisticsModel _gameStatisticsModel { private get; set; }

		[Inject]
		public ICannonEngine _cannonEngine { private get; set;}

		[Inject]
		public IFireballCannonEngine _fireballCannonEngine { private get; set; }

		[Inject]
		public IFireballProjectileEngine _fireballProjectileEngine { private get; set;}

		[Inject]
		public IGameplayInputEngine _gameplayInputEngine { private get; set;}

		[Inject]
		public IUpdateEngine _updateEngine { private get; set;}

		[Inject]
		public IGridNodeEngine _gridNodeEngine { private get; set; }

		[Inject]
		public ICameraShakeEngine _cameraShakeEngine { private get; set; }
		
		protected override void HandleStart(State previousState)
		{
			int boostAmount = _userDataModel.GetInventory().GetBoostAmount (BoostType.Fireball);

			if(boostAmount > 0)
			{
				StartFireballCannonMode();
			}
			else
			{
				_coroutineRunner.StartRoutine(ShowPurchaseDialog());
			}
		}

		protected override void HandleEnd(State nextState)
		{
			EndFireballCannonMode();
		}

		IEnumerator ShowPurchaseDialog()
		{
			// The pause covers only the dialog and is removed before the outcome is decided.
			_gameplayNoAllocCommands.AddPauseStateCommand.Execute(PauseReason.GameLogic);

			var dialogCommand = _commandFactory.Get<ShowModalDialogCommand<BoostShopDialogRoot, BoostShopDialogRoot.UserAction>>();
			yield return dialogCommand.ExecuteAsync(delegate(BoostShopDialogRoot root)
				{
					root.Setup(BoostType.Fireball, true);
				});

			_gameplayNoAllocCommands.RemovePauseStateCommand.Execute(PauseReason.GameLogic);

			// The inventory is read again after the dialog, so Buy counts only if a boost is
			// actually held now. Example: Buy with 0 boosts pops.
			int boostAmount = _userDataModel.GetInventory().GetBoostAmount (BoostType.Fireball);

			if(dialogCommand.UserAction == BoostShopDialogRoot.UserAction.Buy && boostAmount > 0)
			{
				StartFireballCannonMode();
			}
			else
			{
				PopState();
			}
		}

		void StartFireballCannonMode()
		{
			// Starts the cannon and input listeners before subscribing to the shot and projectile
			// signals.
			ActivateFireballCannon();

			_gameplayUISignals.fromUI.boostButtonPressed.AddListener(HandleBoostButton);
			_fireballCannonEngine.RequestShootFireball.AddListener(HandleShootFireball);

			_fireballProjectileEngine.FireballIsExploding.AddListener(HandleFireballIsExploding);
			_fireballProjectileEngine.FireballHasExploded.AddListener(HandleFireballHasExploded);
			_fireballProjectileEngine.FireballTouchedGridNode.AddListener(HandleFireballTouchedGridNode);
			_fireballProjectileEngine.FireballTouchedLiftingBalloon.AddListener(HandleFireballTouchedLiftingBalloon);

			_gameplayUISignals.toUI.setBoostButtonActiveMode.Dispatch(BoostType.Fireball, true);
		}

		void EndFireballCannonMode()
		{
			ResetCannon();

			_gameplayUISignals.fromUI.boostButtonPressed.RemoveListener(HandleBoostButton);
			_fireballCannonEngine.RequestShootFireball.RemoveListener(HandleShootFireball);

			_fireballProjectileEngine.FireballIsExploding.RemoveListener(HandleFireballIsExploding);
			_fireballProjectileEngine.FireballHasExploded.RemoveListener(HandleFireballHasExploded);
			_fireballProjectileEngine.FireballTouchedGridNode.RemoveListener(HandleFireballTouchedGridNode);
			_fireballProjectileEngine.FireballTouchedLiftingBalloon.RemoveListener(HandleFireballTouchedLiftingBalloon);

			_gameplayUISignals.toUI.setBoostButtonActiveMode.Dispatch(BoostType.Fireball, false);
		}

		/// <summary>
		/// A second press before shooting cancels the boost. No boost is deducted, because
		/// deduction happens only in HandleShootFireball.
		/// </summary>
		void HandleBoostButton (BoostType boostType)
		{ 
			if(!_isFireballShot)
			{
				_gameplayNoAllocCommands.PlaySoundCommand.Execute(Sounds.Gameplay.CANNON_SLIDE_IN, true);

				PopState();
			}
		}

		void ActivateFireballCannon ()
		{
			_cannonEngine.Hide();
			_fireballCannonEngine.Show();

			_gameplayNoAllocCommands.PlaySoundCommand.Execute(Sounds.Gameplay.FIREBALL_BOOST_ACTIVATION, true);

			_gameplayInputEngine.DragSignal.AddListener(HandleDrag);
			_gameplayInputEngine.TapSignal.AddListener(HandleTap);
			_updateEngine.UpdateSignal.AddListener(HandleUpdate);
		}

		/// <summary>
		/// Mirrors ActivateFireballCannon, removing the same three input and update listeners it
		/// added.
		/// </summary>
		void ResetCannon()
		{
			_cannonEngine.Show();
			_fireballCannonEngine.Hide();

			_gameplayInputEngine.DragSignal.RemoveListener(HandleDrag);
			_gameplayInputEngine.TapSignal.RemoveListener(HandleTap);
			_updateEngine.UpdateSignal.RemoveListener(HandleUpdate);
		}

		void HandleDrag(Vector2 position, GameplayInputEngine.DragInputState state)
		{
			if(!_isFireballShot)
			{
				_fireballCannonEngine.HandleDragInput (position, state);
			}
		}

		void HandleTap(Vector2 position)
		{
			if(!_isFireballShot)
			{
				_fireballCannonEngine.HandleTapInput(position);
			}
		}

		/// <summary>
		/// Unlike drag and tap, updates keep reaching the fireball cannon after the shot.
		/// </summary>
		void HandleUpdate(float dt)
		{
			_fireballCannonEngine.HandleUpdate(dt);
		}

		void HandleShootFireball(FireballCannonEngine.ShootFireballVO shootFireballVO)
		{
			_fireballCannonEngine.Shoot();

			// The number 7 is passed to the shake engine unchanged.
			_cameraShakeEngine.ShakeWithGridNodesExploded(7);
			_fireballProjectileEngine.LaunchFireball(shootFireballVO.startPosition, shootFireballVO.angle);

			_gameplayNoAllocCommands.PlaySoundCommand.Execute(Sounds.Gameplay.FIREBALL_BOOST_SHOT, true);
			// The burn loop started here keeps playing until HandleFireballIsExploding stops it.
			_gameplayNoAllocCommands.PlaySoundCommand.Execute(Sounds.Gameplay.FIREBALL_BOOST_BURN_LOOP, true);

			// The flag is set here, so input that arrives after this handler is ignored.
			_isFireballShot = true;

			_gameStatisticsModel.statistics.boostStatistics.fireballBoostsUsed++;
			// The boost is deducted only when a fireball is actually fired.
			_commandFactory.Get<DeductBoostCommand>().Setup(BoostType.Fireball).Execute();
			_commandFactory.Get<TrackUseBoostCommand>().Execute(BoostType.Fireball);
		}

		void HandleFireballIsExploding(Vector2 position)
		{
			// Collects every grid node within EXPLOSION_RADIUS of the explosion point and explodes
			// them in a single command.
			List<GridNodeData> explodedNodes =
				_gridNodeEngine.FindGridNodesInArea(new CircularAreaVO { center = position, radius = EXPLOSION_RADIUS });

			_gameplayNoAllocCommands.ExplodeGridNodesCommand.
				Execute(new ExplodeGridNodesEffectData(explodedNodes, GridNodesExplosionReason.Boost));

			_gameplayNoAllocCommands.StopSoundCommand.Execute(Sounds.Gameplay.FIREBALL_BOOST_BURN_LOOP);
			_gameplayNoAllocCommands.PlaySoundCommand.Execute(Sounds.Gameplay.FIREBALL_BOOST_EXPLOSION, true);
		}

		void HandleFireballHasExploded()
		{
			_gameplayNoAllocCommands.PlaySoundCommand.Execute(Sounds.Gameplay.CANNON_SLIDE_IN, true);

			PopState();
		}

		/// <summary>
		/// Each touched node is exploded on its own, wrapped in a one-element list.
		/// </summary>
		void HandleFireballTouchedGridNode(GridNodeData gridNodeData)
		{
			_gameplayNoAllocCommands.ExplodeGridNodesCommand.
				Execute(new ExplodeGridNodesEffectData(new List<GridNodeData>{gridNodeData}, GridNodesExplosionReason.Boost));
		}

		void HandleFireballTouchedLiftingBalloon(LiftingBalloonData liftingBalloon)
		{
			_gameplayNoAllocCommands.DestroyLiftingBalloonCommand.Execute(liftingBalloon);
		}
	}
}
