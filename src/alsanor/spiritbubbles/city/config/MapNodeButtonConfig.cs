/*
 * Serializable position and identity of one map node button, with a check for the main branch's
 * first node.
 */
using System;
using UnityEngine;

namespace alsanor.spiritbubbles.city.config
{
	[Serializable]
	public class MapNodeButtonConfig 
	{
		public string BranchName;
		public int Index;
		public Vec2 Position;
		public string buildingId;
		public int branchIndex;

		public MapNodeButtonConfig()
		{
			BranchName = string.Empty;
			// Indexes start at the offset, not at 0.
			Index = BranchConstants.NODE_INDEX_OFFSET;
			Position = new Vec2(0, 0);
			buildingId = string.Empty;
		}

		public MapNodeButtonConfig(string branchName, int index, Vector2 position, string buildingId)
		{
			BranchName = branchName;
			Index = index;
			Position = new Vec2(position);
			this.buildingId = buildingId;
		}

		public bool IsRoot
		{
			get 
			{ 
				// Root means branch name "main" at the first index; branchIndex is not consulted.
				return BranchName == BranchConstants.MAIN &&
				Index == BranchConstants.NODE_INDEX_OFFSET; 
			}
		}
	}
}
