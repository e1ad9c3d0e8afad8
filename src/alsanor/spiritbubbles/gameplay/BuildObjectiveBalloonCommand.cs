/*
 * For balloon objectives, creates one data entry per configured balloon, records it in the model
 * and sets up the engine with one VO per balloon. An empty balloon list leaves the engine
 * untouched.
 */
using UnityEngine;
using strange.extensions.injector.api;
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.gameplay
{
	using gameplay.config;

	public class BuildObjectiveBalloonCommand : BaseCommand
	{
		[Inject]
		public ObjectiveBalloonModel _objectiveBalloonModel { private get; set; }

		[Inject]
		public IObjectiveBalloonEngine _objectiveBalloonEngine {private get; set; }

		public void Execute(LevelConfig levelConfig)
		{
			if (levelConfig.objectiveBalloons.Count > 0)
			{
				var setupVo = new ObjectiveBalloonEngine.SetupBalloonVO[levelConfig.objectiveBalloons.Count];

				for (var i = 0; i < levelConfig.objectiveBalloons.Count; i++)
				{
					var balloonData = new ObjectiveBalloonData
					{
						hasReachedTheTop = false,
					};

					setupVo[i].balloonData = balloonData;
					setupVo[i].transformConfig = levelConfig.objectiveBalloons[i].transform;

					// Mathf.Ceil rounds up, so a y of 3.2 stores 4. The value is reassigned for
					// each balloon, in config order.
					_objectiveBalloonModel.currentHighestHeight =
						(int) Mathf.Ceil(levelConfig.objectiveBalloons[i].transform.pos.y);

					_objectiveBalloonModel.balloons.Add(balloonData);
				}

				_objectiveBalloonEngine.Setup(setupVo);
			}
		}
	}
}
