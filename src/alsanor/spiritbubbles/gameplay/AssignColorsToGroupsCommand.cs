/*
 * Fills the bubble color model's group-to-color map for a level. Groups named in the reward
 * mappings take the color of their resource, and every other group draws from the colors that no
 * resource claims. With no mappings at all, Group_4 is fixed to Red instead. The resource-to-color
 * table is reset to the hardcoded mapping first so both steps read the same table, and
 * BuildInverse runs last, after every group has its final color.
 */
namespace alsanor.spiritbubbles.gameplay
{
	using System.Collections.Generic;
	using strange.extensions.command.impl;
	using UnityEngine;
	using alsanor.spiritbubbles.application;
	using alsanor.spiritbubbles.city.config;
	using alsanor.spiritbubbles.foundation;
	using alsanor.spiritbubbles.gameplay.config;

	public class AssignColorsToGroupsCommand : BaseCommand
	{
		[Inject]
		public BubbleColorModel _bubbleColorModel { private get; set; }

		public void Execute(ResourceRewards rewards)
		{
			_bubbleColorModel.allResourcesToColorsMap = BubbleColorModel.HardcodedResourceToColorMapping();
			List<ColorGroup> remainingGroups = EnumUtils.GetValues<ColorGroup>();
			List<BubbleColor> remainingColors = EnumUtils.GetValues<BubbleColor>();
			foreach (var pair in _bubbleColorModel.allResourcesToColorsMap)
			{
				// Every color that the hardcoded table gives to any resource leaves the pool, so
				// the leftover groups below never draw a resource's color.
				remainingColors.Remove(pair.Value);
			}
			
			//We first iterate through mappings from resource --> color group

			if (rewards.mappings.Count > 0)
			{
				foreach (ResourceColorGroupMapping mapping in rewards.mappings)
				{
					ColorGroup colorGroup = mapping.colorGroup;
					Resource.Type resourceType = mapping.resourceType;
					// The resource must have an entry in the hardcoded table, or the indexer
					// throws. A repeated group in the mappings is overwritten by the later entry,
					// and its second Remove does nothing.
					BubbleColor bubbleColor = _bubbleColorModel.allResourcesToColorsMap[resourceType];

					_bubbleColorModel.configuredResourceColorGroups[colorGroup] = resourceType;
					remainingGroups.Remove(colorGroup);
					_bubbleColorModel.groupToColorMap[colorGroup] = bubbleColor;
				}
			}
			else
			{
				_bubbleColorModel.groupToColorMap[ColorGroup.Group_4] = BubbleColor.Red;
				remainingGroups.Remove(ColorGroup.Group_4);
			}

			// Then we randomize the remaining resources across other groups
			foreach (ColorGroup remainingGroup in remainingGroups)
			{
				if(DebugOptions.Instance.deterministicColorGroups)
				{
					// The pool must hold at least as many colors as there are leftover groups.
					// Taking index 0 follows list order, so the result does not change between
					// runs.
					var bubbleColor = remainingColors[0];
					remainingColors.RemoveAt(0);
					_bubbleColorModel.groupToColorMap[remainingGroup] = bubbleColor;
				}
				else
				{
					BubbleColor bubbleColor = remainingColors.PopAny();
					_bubbleColorModel.groupToColorMap[remainingGroup] = bubbleColor;
				}
			}

			_bubbleColorModel.BuildInverse();
		}
	}
}
