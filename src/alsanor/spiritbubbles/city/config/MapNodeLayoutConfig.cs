/*
 * Layout of map node buttons, searched by branch index and level, with the root button checked
 * first.
 */
using System;
using UnityEngine;

namespace alsanor.spiritbubbles.city.config
{
	[Serializable]
	public class MapNodeLayoutConfig
	{
		public MapNodeButtonConfig RootNodeButton;
		public MapNodeButtonConfig[] Nodes;


	    public MapNodeButtonConfig FindNodeButtonConfig(NodePath nodePath)
	    {
	        if (RootNodeButton.branchIndex == nodePath.branch && RootNodeButton.Index == nodePath.level)
	        {
	            return RootNodeButton;
	        }

	        // Linear scan that returns the first button matching both branch and level.
	        foreach (var config in Nodes)
	        {
	            if (config.branchIndex == nodePath.branch && config.Index == nodePath.level)
	            {
	                return config;
	            }
	        }

	        // Null when no button matches.
	        return null;
	    }
	}
}
