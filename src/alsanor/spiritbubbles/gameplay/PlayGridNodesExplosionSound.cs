/*
 * Picks and plays the explosion sound for a set of grid nodes. It plays nothing when no node holds
 * a bubble. Failed shots get a single "useless" sound. Otherwise it plays a base sound plus a tone
 * chosen by the current chain index.
 */
using UnityEngine;

using alsanor.spiritbubbles.application;

namespace alsanor.spiritbubbles.gameplay
{
	public class PlayGridNodesExplosionSound : BaseNoAllocCommand
	{
		[Inject]
		public ScoreModel _scoreModel { private get; set; }
		[Inject]
		public GameplayNoAllocCommands _gameplayNoAllocCommands { private get; set; }
		
		public void Execute(ExplodeGridNodesEffectData effectData)
		{
			int bubbleCount = 0;
			
			for (int i = 0; i < effectData.gridNodes.Count; i++) 
			{
				GridNodeData gridNode = effectData.gridNodes[i];
				if (gridNode.BubbleData != null)
				{
					bubbleCount++;
				}
			}
			
			if (bubbleCount > 0)
			{
				if (effectData.explosionReason == GridNodesExplosionReason.ShotBubbleRanOutOfLives
					|| effectData.explosionReason == GridNodesExplosionReason.ShotToSpikes)
				{
					_gameplayNoAllocCommands.PlaySoundCommand.Execute(Sounds.Gameplay.BUBBLE_EXPLOSION_USELESS, true);
				}
				else
				{
					// Volume rises linearly with the bubble count: 1 bubble gives 0.55, and 10 or
					// more give 1.
					float volumeRatio = Mathf.Lerp(0.5f, 1f, Mathf.Clamp01(bubbleCount / 10f));
					PlaySoundCommand.Data data = new PlaySoundCommand.Data().ConfigureAsSFX(Sounds.Gameplay.BUBBLE_EXPLOSION, volumeRatio);
					_gameplayNoAllocCommands.PlaySoundCommand.Execute(data);

					// The chain index is clamped into the available tone variations, so long
					// chains reuse the highest tone.
					int toneIndex = Mathf.Clamp(_scoreModel.ChainIndex, 0, Sounds.Gameplay.BUBBLE_EXPLOSION_TONE_VARIATIONS - 1);
					
					// The tone plays at 70% of the base sound's volume.
					PlaySoundCommand.Data data2 = new PlaySoundCommand.Data().ConfigureAsSFXVariation(Sounds.Gameplay.BUBBLE_EXPLOSION_TONE, toneIndex, volumeRatio * 0.7f);
					_gameplayNoAllocCommands.PlaySoundCommand.Execute(data2);
				}
			}
		}
	}
}
