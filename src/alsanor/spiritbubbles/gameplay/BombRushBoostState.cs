/*
 * Runs the bomb-rush boost as its own gameplay state. On start it enters bomb-rush mode right away
 * when the inventory holds a charge; otherwise it pauses the game and opens the boost shop, and
 * pops the state unless a purchase left a charge. In bomb-rush mode the cannon is hidden and a
 * coroutine waits for one of two things each frame: the bomb-rush button requests activation, or
 * the boost button is pressed again to exit. Activation spawns bombs while the button animation
 * plays, and the boost is charged only if at least one bomb appeared.
 */
using System.Collections;
using UnityEngine;

using alsanor.spiritbubbles.foundation;
using alsanor.spiritbubbles.application;

namespace alsanor.spiritbubbles.gameplay
{
	public class BombRushBoostState : State
	{
		[Inject] public ConfigService _configService { private get; set; }
		[Inject] public CoroutineRunner _coroutineRunner { private get; set; }
		[Inject] public GameplayUISignals _gameplayUISignals { private get; set; }
		[Inject] public GameplayNoAllocCommands _gameplayNoAllocCommands { private get; set; }
		[Inject] public CommandFactory _commandFactory { private get; set; }
		[Inject] public UserDataModel _userDataModel { private get; set; }
		[Inject] public GameStatisticsModel _gameStatisticsModel { private get; set; }
		[Inject] public ICannonEngine _cannonEngine { private get; set; }
		[Inject] public IBombRushButtonEngine _bombRushButtonEngine { private get; set; }

		/// <summary>
		/// Both flags are polled every frame by BombRushRoutine: this one is set by the
		/// boost-button listener and the next by the activation signal. Neither is reset anywhere
		/// in this class.
		/// </summary>
		bool _isExitRequested = false;
		bool _isActivationRequested = false;

		protected override void HandleStart(State previousState)
		{
			int boostAmount = _userDataModel.GetInventory().GetBoostAmount(BoostType.BombRush);

			if (boostAmount > 0) {
				StartBombRushMode();
			}
			else {
				_coroutineRunner.StartRoutine(ShowPurchaseDialog());
			}
		}

		IEnumerator ShowPurchaseDialog()
		{
			_gameplayNoAllocCommands.AddPauseStateCommand.Execute(PauseReason.GameLogic);
			var dialogCommand = _commandFactory.Get<ShowModalDialogCommand<BoostShopDialogRoot, BoostShopDialogRoot.UserAction>>();
			// The game stays paused under the GameLogic reason for exactly as long as the modal is
			// open. The inventory is read again afterwards because a purchase changes it.
			yield return dialogCommand.ExecuteAsync(root => root.Setup(BoostType.BombRush, true));
			_gameplayNoAllocCommands.RemovePauseStateCommand.Execute(PauseReason.GameLogic);

			int boostAmount = _userDataModel.GetInventory().GetBoostAmount(BoostType.BombRush);

			// Both conditions are needed, since the Buy action alone does not prove the inventory
			// now holds a charge. Any other outcome leaves the state through PopState.
			if (dialogCommand.UserAction == BoostShopDialogRoot.UserAction.Buy && boostAmount > 0) {
				StartBombRushMode();
			}
			else {
				PopState();
			}
		}

		void StartBombRushMode()
		{
			_gameplayUISignals.toUI.setBoostButtonActiveMode.Dispatch(BoostType.BombRush, true);
			// This listener is removed again in EndBombRushMode, which HandleEnd calls.
			_gameplayUISignals.fromUI.boostButtonPressed.AddListener(HandleBoostButton);
			_cannonEngine.Hide();

			_coroutineRunner.StartRoutine(BombRushRoutine());
		}

		IEnumerator BombRushRoutine()
		{
			_bombRushButtonEngine.Show();
			_gameplayNoAllocCommands.PlaySoundCommand.Execute(Sounds.Gameplay.BOMB_RUSH_BOOST_ACTIVATION, immediate: true);

			_bombRushButtonEngine.RequestActivationSignal.AddListener(HandleRequestActivation);
			// Pressing the boost button again sets the exit flag, which skips bomb spawning
			// entirely and goes straight to hiding the button.
			while (!_isExitRequested && !_isActivationRequested) {
				yield return null;
			}
			_bombRushButtonEngine.RequestActivationSignal.RemoveListener(HandleRequestActivation);

			// On the exit path this stays null, and yielding null in a Unity coroutine only waits
			// one frame.
			Coroutine bombSpawnRoutine = null;
			if (_isActivationRequested) {
				// Spawning runs on its own coroutine alongside the button animation. The outer
				// routine waits for the animation first, then for spawning to finish, before it
				// hides the button and pops the state.
				bombSpawnRoutine = _coroutineRunner.StartRoutine(BombSpawnRoutine());

				yield return _bombRushButtonEngine.PlayActivationAnimation();
			}

			yield return bombSpawnRoutine;

			_bombRushButtonEngine.Hide();
			_gameplayNoAllocCommands.PlaySoundCommand.Execute(Sounds.Gameplay.CANNON_SLIDE_IN, immediate: true);
			PopState();
		}

		IEnumerator BombSpawnRoutine()
		{
			_gameplayNoAllocCommands.PlaySoundCommand.Execute(Sounds.Gameplay.BOMB_RUSH_BOOST_BUTTON_PRESS, immediate: true);
			_gameplayNoAllocCommands.PlaySoundCommand.Execute(Sounds.Gameplay.BOMB_RUSH_BOOST_SPAWNING_SEQUENCE, immediate: true);
			yield return new WaitForSeconds(0.5f);

			int bombsSpawnedCount = 0;
			int spawnAmount = _configService.GetConfig<BalancingGeneralConfig>().boosts.bombRushBombCount;
			for (int i = 0; i < spawnAmount; ++i) {
				// The first bomb uses SpawnBombCommand and each later one uses
				// SpawnBombNearPowerUpCommand. With a configured count of 3, that is one plain
				// spawn and two near-power-up spawns, taking about 0.5 + 3 × 0.2 = 1.1 s.
				var spawnCommand = i == 0 ? (SpawnPowerUpCommand) _commandFactory.Get<SpawnBombCommand>()
				                          : (SpawnPowerUpCommand) _commandFactory.Get<SpawnBombNearPowerUpCommand>();

				spawnCommand.Execute(false);
				// A spawn command can report that nothing was placed. Only successful spawns are
				// counted, and each plays a sound configured with a random value from 0.8 to 1.2.
				if (spawnCommand.HasSpawned) {
					bombsSpawnedCount++;
					var data = new PlaySoundCommand.Data().ConfigureAsSFX(Sounds.Gameplay.BOMB_RUSH_BOOST_POWERUP_SPAWNING, Random.Range(0.8f, 1.2f));
					_gameplayNoAllocCommands.PlaySoundCommand.Execute(data);
				}

				yield return new WaitForSeconds(0.2f);
			}

			// The statistic, deduction and tracking happen only when at least one bomb spawned, so
			// a run that places nothing costs no charge.
			if (bombsSpawnedCount > 0) {
				_gameStatisticsModel.statistics.boostStatistics.bombRushBoostsUsed++;

				_commandFactory.Get<DeductBoostCommand>().Setup(BoostType.BombRush).Execute();
				_commandFactory.Get<TrackUseBoostCommand>().Execute(BoostType.BombRush);
			}
		}

		void HandleRequestActivation()
		{
			_isActivationRequested = true;
		}

		void EndBombRushMode()
		{
			_gameplayUISignals.toUI.setBoostButtonActiveMode.Dispatch(BoostType.BombRush, false);
			_gameplayUISignals.fromUI.boostButtonPressed.RemoveListener(HandleBoostButton);
			_cannonEngine.Show();
		}

		void HandleBoostButton(BoostType boostType)
		{
			_isExitRequested = true;
		}

		protected override void HandleEnd(State nextState)
		{
			EndBombRushMode();
		}
	}
}
