/*
 * Turns the level's logic config into injected logic blocks. One LogicLineDeserializer built from
 * the config is shared by every block's Setup, and its logic lines are stored in LogicModel first.
 * Each block is created through CreateBlock and set up from its config, plus entities from the
 * reference mapping where a block needs them. Many block types are also appended to a list on
 * LogicModel. Grid group blocks are indexed by id as well, so the power-up attractor switches
 * built later can find them.
 */
using System.Collections.Generic;
using strange.extensions.injector.api;
using alsanor.spiritbubbles.application;
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.gameplay
{
	using gameplay.config;

	public class BuildLogicCommand : BaseCommand
	{
		[Inject]
		public LogicModel _logicModel { private get; set; }

		[Inject]
		public IInjectionBinder _injectionBinder { private get; set; }

		public void Execute(LevelConfig levelConfig, LevelElementsReferenceMapping referenceMapping)
		{
			var lineDeserializer = new LogicLineDeserializer(levelConfig);
			_logicModel.logicLines = lineDeserializer.LogicLines;

			//Create grid group blocks
			Dictionary<int, GridGroupBlock> gridGroupBlocks = new Dictionary<int, GridGroupBlock>();
			// Grid groups are keyed by config.id. A repeated id overwrites the earlier entry in
			// gridGroupBlocks, but both blocks stay in _logicModel.gridGroups.
			foreach (GridGroupConfig config in levelConfig.logic.gridGroups)
			{
				GridGroupBlock block = CreateBlock<GridGroupBlock>();
				// Setup receives the bubble and collectible maps filled by the earlier build
				// commands, so those commands must run before this one.
				block.Setup(config, lineDeserializer, referenceMapping.createdBubbles, referenceMapping.createdCollectibles);
				_logicModel.gridGroups.Add(block);
				gridGroupBlocks[config.id] = block;
			}

			//Create Logic Node blocks
			foreach (LogicNodeConfig config in levelConfig.logic.logicNodes)
			{
				LogicNodeBlock block = CreateBlock<LogicNodeBlock>();
				block.Setup(config, lineDeserializer);
				_logicModel.logicNodes.Add(block);
			}

			//Create cannon overwrite rule blocks
			foreach (var overwriteSwitchConfig in levelConfig.logic.cannonRuleOverwriteSwitches)
			{
				CannonRuleOverwriteSwitchBlock cannonRuleOverwriteSwitchBlock
					= CreateBlock<CannonRuleOverwriteSwitchBlock>();
				cannonRuleOverwriteSwitchBlock.Setup(overwriteSwitchConfig, lineDeserializer);
				_logicModel.cannonRuleOverwriteSwitches.Add(cannonRuleOverwriteSwitchBlock);
			}

			//Create powerup attractor block
			foreach (var attractorPowerUpLogicConfig in levelConfig.logic.powerUpAttractorSwitches)
			{
				PowerUpAttractorSwitchBlock attractorSwitchBlock
					= CreateBlock<PowerUpAttractorSwitchBlock>();
				// Attractor switches get the gridGroupBlocks map, which is why grid groups are
				// built before them.
				attractorSwitchBlock.Setup(attractorPowerUpLogicConfig, lineDeserializer, gridGroupBlocks);
				_logicModel.powerUpAttractorSwitches.Add(attractorSwitchBlock);
			}

			//Create trigger blocks
			foreach (var triggerConfig in levelConfig.logic.logicTriggers)
			{
				LogicTriggerBlock triggerBlock = CreateBlock<LogicTriggerBlock>();
				triggerBlock.Setup(triggerConfig, lineDeserializer);
				_logicModel.triggers.Add(triggerBlock);
			}

			//Create tutorial logic blocks
			foreach (var tutorialLogicConfig in levelConfig.logic.tutorialLogics)
			{
				// Tutorial, track funnel, story element, block input and objective balloon trigger
				// blocks are only created and set up; no reference to them is stored here.
				TutorialLogicBlock tutorialLogicBlock = CreateBlock<TutorialLogicBlock>();
				tutorialLogicBlock.Setup(tutorialLogicConfig, lineDeserializer);
			}

			//Create track funnel block
			foreach (var trackFunnelLogicConfig in levelConfig.logic.trackFunnelLogics)
			{
				TrackFunnelLogicBlock trackFunnelLogicBlock = CreateBlock<TrackFunnelLogicBlock>();
				trackFunnelLogicBlock.Setup(trackFunnelLogicConfig, lineDeserializer);
			}

			//Create story element block
			foreach (var gameplayStoryElementSwitchConfig in levelConfig.logic.storyElementSwitches)
			{
				GameplayStoryElementSwitchBlock gameplayStoryElementSwitchBlock
					= CreateBlock<GameplayStoryElementSwitchBlock>();
				gameplayStoryElementSwitchBlock.Setup(
					gameplayStoryElementSwitchConfig,
					lineDeserializer,
					referenceMapping.createdStoryElements
				);
			}

			//Create Lit fire logic blocks
			foreach (var litFireLogicConfig in levelConfig.logic.litFireLogics)
			{
				LitFireLogicBlock block = CreateBlock<LitFireLogicBlock>();
				// Fire logic reads createdObjectiveFlammable, which BuildObjectiveCommand passes
				// by ref to the fire objective builder.
				block.Setup(litFireLogicConfig, lineDeserializer, referenceMapping.createdObjectiveFlammable);
				_logicModel.litFireLogics.Add(block);
			}

			//Create Block input blocks
			foreach (var blockInputSwitchConfig in levelConfig.logic.blockInputSwitches)
			{
				BlockInputSwitchBlock block = CreateBlock<BlockInputSwitchBlock>();
				block.Setup(blockInputSwitchConfig, lineDeserializer);
			}

			foreach (var objectiveBalloonTriggerLogicConfig in levelConfig.logic.objectiveBalloonTriggers)
			{
				ObjectiveBalloonTriggerLogicBlock block = CreateBlock<ObjectiveBalloonTriggerLogicBlock>();
				block.Setup(objectiveBalloonTriggerLogicConfig, lineDeserializer);
			}
		}

		/// <summary>
		/// Creates a block with its parameterless constructor and runs the injector on it, so its
		/// [Inject] members are set before any Setup call uses them.
		/// </summary>
		private T CreateBlock<T>() where T : class, new()
		{
			T block = new T();
			_injectionBinder.injector.Inject(block);
			return block;
		}
	}
}
