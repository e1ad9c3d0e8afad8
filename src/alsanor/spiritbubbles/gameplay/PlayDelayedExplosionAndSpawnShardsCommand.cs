/*
 * Plays a bubble's destruction. Chain reactions first get a flash under a pause state with a
 * slow-motion sound. Then comes the delayed explosion, and then shards spawn at the bubble's
 * position. Execute reads the color, position and rotation up front, because the routine runs
 * later on the coroutine runner.
 */
using System.Collections;
using UnityEngine;

using alsanor.spiritbubbles.application;

namespace alsanor.spiritbubbles.gameplay
{
	public class PlayDelayedExplosionAndSpawnShardsCommand : BaseNoAllocCommand
	{
		[Inject]
		public IBubblesEngine _bubblesEngine { private get; set; }
		
		[Inject]
		public IOverlayEffectsEngine _overlayEffectsEngine { private get; set; }
		
		[Inject]
		public CoroutineRunner _coroutineRunner { private get; set; }
		
		[Inject]
		public GameplayNoAllocCommands _gameplayNoAllocCommands { private get; set; }
		
		[Inject]
		public PauseModel _pauseModel { private get; set; }
		
		public void Execute(BubbleData bubbleData, ExplodeGridNodesEffectData explosionEffectData)
		{
			BubbleColor color = bubbleData.color;
	
			Vector2 position = _bubblesEngine.GetBubblePosition(bubbleData);
			Quaternion rotation = _bubblesEngine.GetBubbleRotation(bubbleData);
			
			// The delay grows with distance from the initiator at 25 units per second, so 50 units
			// away gives 2 s. With no initiator the delay is 0.
			float delay = explosionEffectData.hasInitiatorPosition ? (explosionEffectData.initiatorPosition - position).magnitude / 25f : 0f;
			// Only grid-caused explosions flash, and not while fireworks have switched the effect
			// off.
			bool isChainReaction = explosionEffectData.explosionReason == GridNodesExplosionReason.GridOrFallingToGrid && !_pauseModel.isChainReactionEffectDisabledByFireworks;
			
			_coroutineRunner.StartRoutine(Run(color, position, rotation, delay, isChainReaction));
		}
		
		IEnumerator Run(BubbleColor color, Vector2 position, Quaternion rotation, float delay, bool isChainReaction)
		{
			if (isChainReaction)
			{
				_gameplayNoAllocCommands.AddPauseStateCommand.Execute(PauseReason.ChainReaction);
					
				PlaySoundCommand.Data data = new PlaySoundCommand.Data().ConfigureAsSFX(Sounds.Gameplay.SLOWMOTION_START, 0.3f, 1f);
				_gameplayNoAllocCommands.PlaySoundCommand.Execute(data);
				
				yield return _overlayEffectsEngine.FlashBubble(color, position, rotation);
				
				// The pause reason is removed only after the flash has finished.
				_gameplayNoAllocCommands.RemovePauseStateCommand.Execute(PauseReason.ChainReaction);
			}
			
			yield return _overlayEffectsEngine.ExplodeBubble(color, position, rotation, delay);
			
			// The shards spawn once ExplodeBubble's routine ends, which is after the delay, while
			// the pop is still animating.
			_gameplayNoAllocCommands.SpawnShardsCommand.Execute(position, color);
		}
	}
}
