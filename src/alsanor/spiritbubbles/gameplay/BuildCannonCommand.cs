/*
 * Resets the cannon model's shot counters from the level config. It then stacks one cannon rule,
 * built from the first spawning rule and the group-to-color map.
 */
namespace alsanor.spiritbubbles.gameplay
{
	using strange.extensions.command.impl;
	using UnityEngine;
	using alsanor.spiritbubbles.foundation;
	using alsanor.spiritbubbles.gameplay.config;

	public class BuildCannonCommand : BaseCommand
	{
		[Inject]
		public CannonModel _cannonModel { private get; set; }

		[Inject]
		public BubbleColorModel _bubbleColorModel { private get; set; }

		public void Execute(LevelConfig levelConfig)
		{
			_cannonModel.numberOfShotsFromLevelConfig = levelConfig.numberOfShots;
			_cannonModel.shotsLeft = levelConfig.numberOfShots;
			_cannonModel.shotsFired = 0;

			// A null or empty rule array throws, but only after the shot counters are already set.
			if (levelConfig.cannonSpawningRules == null || levelConfig.cannonSpawningRules.Length == 0)
			{
				throw new UnityException("Missing cannon spawning rules in levelConfig");
			}

			// Only rule index 0 is used here.
			_cannonModel.StackCannonRule(new CannonRule(levelConfig.cannonSpawningRules[0], _bubbleColorModel.groupToColorMap));
		}
	}
}
