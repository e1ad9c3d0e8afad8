using System.Collections.Generic;

namespace alsanor.spiritbubbles.gameplay
{
	using gameplay.config;

	/// <summary>
	///     Can be used to map the id in the config file with the data or engine that was created from that id.
	/// </summary>
	public class LevelElementsReferenceMapping
	{
		/// <summary>
		/// Each dictionary is keyed by the id in the level config. One instance is shared across a
		/// single level build: early builders fill it and later ones read it.
		/// </summary>
		public Dictionary<int, GridNodeData> createdGridNodes = new Dictionary<int, GridNodeData>();
		public Dictionary<int, BubbleData> createdBubbles = new Dictionary<int, BubbleData>();
		public Dictionary<int, ObjectiveCollectibleData> createdCollectibles = new Dictionary<int, ObjectiveCollectibleData>();
		public Dictionary<int, GameplayStoryElementData> createdStoryElements = new Dictionary<int, GameplayStoryElementData>();
		public Dictionary<int, FireObjectiveFlammableData> createdObjectiveFlammable = new Dictionary<int, FireObjectiveFlammableData>();
	}
}
