/*
 * Builds a data object for each iron magnet in the level config, copying its state, strength and
 * radius. The engine creates the magnet at its config position, and the data is added to the iron
 * magnet model's list.
 */
namespace alsanor.spiritbubbles.gameplay
{
	using strange.extensions.command.impl;
	using UnityEngine;
	using alsanor.spiritbubbles.foundation;
	using alsanor.spiritbubbles.gameplay.config;

	public class BuildIronMagnetsCommand : BaseCommand
	{
		[Inject]
		public IronMagnetModel _ironMagnetModel { private get; set; }

		[Inject]
		public IIronMagnetEngine _ironMagnetEngine { private get; set; }

		public void Execute(LevelConfig levelConfig)
		{
			foreach (IronMagnetConfig ironMagnetConfig in levelConfig.ironMagnets)
			{
				CreateIronMagnet(ironMagnetConfig);
			}
		}

		private void CreateIronMagnet(IronMagnetConfig ironMagnetConfig)
		{
			var ironMagnetData = new IronMagnetData();
			ironMagnetData.state = ironMagnetConfig.state;
			ironMagnetData.strength = ironMagnetConfig.strength;
			ironMagnetData.radius = ironMagnetConfig.radius;

			// The stored position becomes a Vector3 and is cast to Vector2, which drops z.
			_ironMagnetEngine.CreateMagnet(ironMagnetData, (Vector2)ironMagnetConfig.transform.pos.ToVector3());

			_ironMagnetModel.ironMagnets.Add(ironMagnetData);
		}
	}
}
