/*
 * Turns a level's torches and room delimiters into fire-objective data. It groups the torches into
 * rooms by height, queues the rooms on the model, and hands both lists to the engine to create.
 * The caller's dictionary gets each torch's data keyed by torch id, and the scroll-blocking
 * command runs last.
 */
namespace alsanor.spiritbubbles.gameplay
{
	using System.Collections.Generic;
	using strange.extensions.command.impl;
	using alsanor.spiritbubbles.foundation;
	using alsanor.spiritbubbles.gameplay.config;

	public class BuildFireObjectiveCommand : BaseCommand
	{
		[Inject]
		public CommandFactory _commandFactory { private get; set; }

		[Inject]
		public FireObjectiveModel _fireObjectiveModel { private get; set; }

		[Inject]
		public IFireObjectiveEngine _fireObjectiveEngine { private get; set; }

		public void Execute(LevelConfig levelConfig, ref Dictionary<int, FireObjectiveFlammableData> createdObjectiveFlammable)
		{
			var flammableVOs = new List<FireObjectiveEngine.CreateFlammableVO>();
			var delimitersVOs = new List<FireObjectiveEngine.CreateDelimiterVO>();

			//Initialize all the flammables
			foreach (TorchConfig torch in levelConfig.torches)
			{
				var flammableData = new FireObjectiveFlammableData() { isLit = torch.isLit };
				// A repeated torch id overwrites the earlier dictionary entry, but both torches
				// still get a VO and are created.
				createdObjectiveFlammable[torch.id] = flammableData;
				flammableVOs.Add(new FireObjectiveEngine.CreateFlammableVO()
				{
					data = flammableData,
					config = torch
				});
			}

			//Initialize all the room delimiters
			foreach (TorchRoomDelimiterConfig delimiterConfig in levelConfig.torchRoomDelimiters)
			{
				var delimiterData = new FireObjectiveDelimiterData()
				{
					isOpen = false,
					yPosition = delimiterConfig.transform.pos.y,
				};

				delimitersVOs.Add(new FireObjectiveEngine.CreateDelimiterVO()
				{
					data = delimiterData,
					config = delimiterConfig
				});
			}

			//Harvest the information about where in the page should the torches go
			//Needed because each page may have a different number of delimiters
			for (int i = 0; i < delimitersVOs.Count; i++)
			{
				var roomData = new FireObjectiveRoom();
				roomData.delimiter = delimitersVOs[i].data;

				// Rooms follow config order, so the delimiters must be listed by rising y. Room i
				// covers y in (the previous delimiter's y, delimiter i's y], and the first room
				// has no lower bound. Example: delimiters at y=10 and y=20 give the rooms
				// (-inf,10] and (10,20]. A torch at 10 lands in the first room, and a torch at 25
				// lands in none.
				float minY = i == 0 ? float.MinValue : delimitersVOs[i - 1].config.transform.pos.y;
				float maxY = delimitersVOs[i].config.transform.pos.y;
				foreach (var flammableVO in flammableVOs)
				{
					bool inRoomDelimitation = minY < flammableVO.config.transform.pos.y && flammableVO.config.transform.pos.y <= maxY;
					if (inRoomDelimitation)
					{
						roomData.flammables.Add(flammableVO.data);
					}
				}
				_fireObjectiveModel.roomsQueue.Enqueue(roomData);
			}

			//Create flammables data and behaviour
			_fireObjectiveEngine.CreateFlammables(flammableVOs);

			//Create attachment points for delimiters
			_fireObjectiveEngine.CreateDelimiters(delimitersVOs);

			//Setup scroll blocking radius
			_commandFactory.Get<SetScrollBlockingLitFireCommand>().Execute();
		}
	}
}
