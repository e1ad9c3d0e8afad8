/*
 * Creates a level's plain bouncers and string bouncers through the bouncers engine, then links
 * each string bouncer to the one named by its referenceId. Links are made only after every string
 * bouncer exists, so a bouncer may reference one listed later in the config.
 */
namespace alsanor.spiritbubbles.gameplay
{
	using System.Collections.Generic;
	using strange.extensions.command.impl;
	using alsanor.spiritbubbles.foundation;
	using alsanor.spiritbubbles.gameplay.config;

	public class BuildBouncersCommand : BaseCommand
	{
		[Inject]
		public IBouncersEngine _bouncersEngine { private get; set; }

		public void Execute(LevelConfig levelConfig)
		{
			BuildBouncers(levelConfig.bouncers);
			BuildStringBouncers(levelConfig.stringBouncers);
		}

		private void BuildBouncers(List<BouncerConfig> bouncers)
		{
			foreach (BouncerConfig bouncer in bouncers)
			{
				_bouncersEngine.CreateBouncer(new BouncersEngine.CreateBouncerVO(bouncer, new BouncerData()));
			}
		}

		private void BuildStringBouncers(List<StringBouncerConfig> stringBouncers)
		{
			// Each VO is kept so the connection pass can find bouncers by config id and reach
			// their data.
			List<BouncersEngine.CreateStringBouncerVO> createdStringBouncers = new List<BouncersEngine.CreateStringBouncerVO>();
			foreach (StringBouncerConfig config in stringBouncers)
			{
				BouncersEngine.CreateStringBouncerVO vo = new BouncersEngine.CreateStringBouncerVO(config, new StringBouncerData());
				_bouncersEngine.CreateStringBouncer(vo);
				createdStringBouncers.Add(vo);
			}

			BuildStringBouncerConnections(createdStringBouncers);
		}

		private void BuildStringBouncerConnections(List<BouncersEngine.CreateStringBouncerVO> createdStringBouncers)
		{
			foreach (BouncersEngine.CreateStringBouncerVO stringBouncer in createdStringBouncers)
			{
				int referenceId = stringBouncer.config.referenceId;
				// A referenceId of -1, or the bouncer's own id, makes no link.
				if (referenceId != -1 && referenceId != stringBouncer.config.id)
				{
					// Each other referenceId must match the id of a created string bouncer. Find
					// yields null when none matches.
					BouncersEngine.CreateStringBouncerVO referencedBouncer = createdStringBouncers.Find(
						(BouncersEngine.CreateStringBouncerVO bouncerToCreate) =>
						{
							return bouncerToCreate.config.id == referenceId;
						});

					// If the first Add returns false, the && short-circuits, the reverse Add never
					// runs and no connection is made. So when two bouncers reference each other,
					// they get a single connection only if Add refuses an entry that is already
					// present.
					bool isConnectionPossible = stringBouncer.data.adjacentBouncers.Add(referencedBouncer.data) &&
												referencedBouncer.data.adjacentBouncers.Add(stringBouncer.data);

					if (isConnectionPossible)
					{
						// One connection object goes into both ends' connections lists, so both
						// sides hold the same instance.
						var connection = new StringBouncerConnectionData();
						connection.node1 = stringBouncer.data;
						connection.node2 = referencedBouncer.data;
						stringBouncer.data.connections.Add(connection);
						referencedBouncer.data.connections.Add(connection);
						
						_bouncersEngine.CreateStringBouncerConnection(connection);
					}
				}
			}
		}
	}
}
