/*
 * Links a branch number and name to the path of its root node.
 */
using System;
using UnityEngine;

namespace alsanor.spiritbubbles.city.config
{
	[Serializable]
	public class CityBranchRootConfig 
	{
		public int branch;
		public string branchName;
		public NodePath root;
	}
}
