/*
 * Describes a group of grid nodes being exploded, the reason, and optionally the world point the
 * explosion started from.
 */
using System.Collections.Generic;
using UnityEngine;

namespace alsanor.spiritbubbles.gameplay
{
	public struct ExplodeGridNodesEffectData
	{
		public readonly List<GridNodeData> gridNodes;
		public readonly GridNodesExplosionReason explosionReason;
		public readonly bool hasInitiatorPosition;
		public readonly Vector2 initiatorPosition;
		
		public ExplodeGridNodesEffectData(List<GridNodeData> gridNodes, GridNodesExplosionReason explosionReason)
		{
			this.gridNodes = gridNodes;
			this.explosionReason = explosionReason;
			// Without an initiator the flag is false and the position is zero, so readers must
			// check hasInitiatorPosition first.
			this.hasInitiatorPosition = false;
			this.initiatorPosition = new Vector2();
		}
		
		/// <summary>
		/// Chains to the two-argument constructor, then overwrites the initiator fields.
		/// </summary>
		public ExplodeGridNodesEffectData(List<GridNodeData> gridNodes, Vector2 initiatorPosition, GridNodesExplosionReason explosionReason) : this (gridNodes, explosionReason)
		{
			this.hasInitiatorPosition = true;
			this.initiatorPosition = initiatorPosition;
		}
	}
}
