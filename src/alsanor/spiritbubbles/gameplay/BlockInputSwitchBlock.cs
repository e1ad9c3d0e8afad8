/*
 * Switch block that locks gameplay input when its on receiver fires. When off fires, it unlocks
 * input with the token from that lock, and the base class runs the unlock only after the lock.
 */
namespace alsanor.spiritbubbles.gameplay
{
	public class BlockInputSwitchBlock : BaseLogicSwitchBlock
	{
		[Inject]
		public IGameplayInputEngine _gameplayInputEngine { private get; set; }

		private BlockGameplayInputToken _blockInputToken;

		public void Setup(config.BlockInputSwitchConfig blockInputSwitchConfig, LogicLineDeserializer logicLineDeserializer)
		{
			SetupSwitchBase(blockInputSwitchConfig, logicLineDeserializer);
		}
			
		protected override void HandleOnInternal()
		{
			_blockInputToken = _gameplayInputEngine.LockInput();
		}

		protected override void HandleOffInternal()
		{
			_gameplayInputEngine.UnlockInput(_blockInputToken);
		}
	}
}
