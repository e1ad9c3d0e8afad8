/*
 * Asks the spikes engine to create spikes for each spikes config, each with its own new
 * SpikesData.
 */
namespace alsanor.spiritbubbles.gameplay
{
	using gameplay.config;
	using foundation;

	public class BuildSpikesCommand : BaseCommand
	{
		[Inject]
		public ISpikesEngine _spikesEngine {private get; set;}

		public void Execute(LevelConfig levelConfig)
		{
			foreach (var spikesConfig in levelConfig.spikes)
			{
				_spikesEngine.CreateSpikes(new SpikesEngine.CreateSpikesVO(spikesConfig, new SpikesData()));
			}
		}
	}
}
