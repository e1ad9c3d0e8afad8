/*
 * Counts the bubbles gathered during a level by color group and turns them into resource rewards.
 * The model is fed from two places: cauldron collections through the controller's listener, and
 * bubble explosions elsewhere. The calculate command converts the counts to resources using the
 * level's per-color-group rates, and the update command pushes that result to the UI. The award
 * command applies each resource to the current city progress as a transaction and then saves user
 * data.
 */
using alsanor.spiritbubbles.city.config;
using alsanor.spiritbubbles.gameplay.config;
using alsanor.spiritbubbles.application;
using alsanor.spiritbubbles.city;
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.gameplay
{
	#region Resource transactions

	public class AwardGatheredResourcesTransaction : BaseCityTransaction
	{
		private Resource _resource;

		public AwardGatheredResourcesTransaction(Resource resource)
		{
			_resource = resource;
		}

		/// <summary>
		/// Only the city progress changes; the config and tracking data go unused here.
		/// </summary>
		public override void Execute(CityConfig cityConfig, CityProgress cityProgress, System.Collections.Generic.Dictionary<string, object> trackingData)
		{
			cityProgress.gatheredResources.AddResource(_resource);
		}
	}

	#endregion

	public class AwardGatheredResourcesCommand : BaseCommand
	{
		[Inject]
		public CommandFactory _commandFactory { private get; set; }

		[Inject]
		public ContentService _contentService { private get; set; }

		[Inject]
		public ConfigService _configService { private get; set; }

		[Inject]
		public UserDataModel _userDataModel { private get; set; }

		public void Execute(ResourceCollection resources)
		{
			// A new city model is set up from the current city config and progress on each call,
			// and the transactions go through it rather than touching progress directly.
			CityModel cityModel = new CityModel();

			CityConfig cityConfig = _contentService.GetCurrentCityContentLoader().GetCityConfig();
			BalancingGeneralConfig generalConfig = _configService.GetConfig<BalancingGeneralConfig>();
			cityModel.Setup(cityConfig, _userDataModel.progress.GetCurrentCityProgress(), _userDataModel.progress.tutorialsProgress, generalConfig, null);

			foreach (Resource resource in resources)
			{
				// Each resource gets its own tracking dictionary and is applied as a separate
				// transaction.
				var trackingData = new System.Collections.Generic.Dictionary<string, object>();
				cityModel.ModifyCity(new AwardGatheredResourcesTransaction(resource), trackingData);
			}

			// Saving runs once, after all resources are applied, and it also runs when the
			// collection is empty.
			_commandFactory.Get<SaveUserDataCommand>().Execute();
		}
	}

	public class CalculateGatheredResourcesCommand : BaseCommand
	{
		[Inject]
		public GatheredResourcesModel _gatheredResourcesModel { private get; set; }

		[Inject]
		public LevelModel _levelModel { private get; set; }

		public ResourceCollection Execute()
		{
			ResourceRewards resourceRewards = _levelModel.gameplayParameters.resourceRewards;

			ResourceCollection gatheredResources = new ResourceCollection();

			foreach (ResourceColorGroupMapping mapping in resourceRewards.mappings)
			{
				int countBubbles = _gatheredResourcesModel.GetCollectedBubbles(mapping.colorGroup);
				// Rounds up per mapping: a rate of 0.3 with 7 collected bubbles gives 2.1,
				// rewarded as 3; zero bubbles give 0, which is still added as a resource entry.
				int rewardAmount = UnityEngine.Mathf.CeilToInt(mapping.resourcesPerDroppedBubble * countBubbles);

				gatheredResources.AddResource(new Resource(mapping.resourceType, rewardAmount));
			}

			return gatheredResources;
		}
	}

	public class UpdateGatheredResourcesCommand : BaseCommand
	{
		[Inject]
		public GameplayUISignals _gameplayUISignals { private get; set; }

		[Inject]
		public GameplayNoAllocCommands _gameplayNoAllocCommands { private get; set; }

		public void Execute()
		{
			ResourceCollection gatheredResources = _gameplayNoAllocCommands.CalculateGatheredResourcesCommand.Execute();

			_gameplayUISignals.toUI.updateGatheredResources.Dispatch(gatheredResources);
		}
	}

	public class GatheredResourcesController : BaseCommandController
	{
		[Inject]
		public ICauldronsEngine _cauldronsEngine { private get; set; }

		[Inject]
		public BubbleColorModel _bubbleColorModel { private get; set; }

		[Inject]
		public GatheredResourcesModel _gatheredResourcesModel { private get; set; }

		protected override void OnPostConstruct()
		{
			// The listener lives from post-construction until deconstruction, matched by the
			// removal below.
			_cauldronsEngine.BubbleCollectedSignal.AddListener(HandleBubbleCollected);
		}

		protected override void OnDeconstruct()
		{
			_cauldronsEngine.BubbleCollectedSignal.RemoveListener(HandleBubbleCollected);
		}

		private void HandleBubbleCollected(BubbleData bubbleData)
		{
			ColorGroup colorGroup = _bubbleColorModel.ColorGroupFromColor(bubbleData.color);

			_gatheredResourcesModel.CollectBubble(colorGroup);
		}
	}

	public class GatheredResourcesModel
	{
		/// <summary>
		/// Indexed by the integer value of ColorGroup, with one counter per group.
		/// </summary>
		private int[] _collectedBubbles;

		private int ColorGroupToInt(ColorGroup colorGroup)
		{
			return (int)colorGroup;
		}

		[PostConstruct]
		public void OnPostConstruct()
		{
			// The array has five slots, so each ColorGroup value must lie from 0 to 4, or the
			// index access in CollectBubble and GetCollectedBubbles throws.
			int countColorGroups = 5;
			_collectedBubbles = new int[countColorGroups];
		}

		/// <summary>
		/// The Conditional attribute removes calls to this method from builds that do not define
		/// SPIRIT_BUBBLES_CI.
		/// </summary>
		[System.Diagnostics.Conditional("SPIRIT_BUBBLES_CI")]
		private void CI_ValidateArrayIsLargeEnough()
		{
			// This method ensures that the ColorGroup enum is sequential, to prevent the int cast above from accidentally making us access outside the bounds of the array.

			System.Collections.Generic.List<ColorGroup> colorGroups = EnumUtils.GetValues<ColorGroup>();
			foreach (ColorGroup colorGroup in colorGroups)
			{
				int intPosition = ColorGroupToInt(colorGroup);
				if (intPosition < 0 || intPosition >= _collectedBubbles.Length)
				{
					throw new UnityEngine.UnityException("Color group enum is not sequential. This will break.");
				}
			}
		}

		public void CollectBubble(ColorGroup colorGroup)
		{
			_collectedBubbles[ColorGroupToInt(colorGroup)]++;
		}

		public int GetCollectedBubbles(ColorGroup colorGroup)
		{
			return _collectedBubbles[ColorGroupToInt(colorGroup)];
		}
	}
}
