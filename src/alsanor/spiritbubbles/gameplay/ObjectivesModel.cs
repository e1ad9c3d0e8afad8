/*
 * Objective type and progress toward a goal; for example, 5 of 5 counts as complete.
 */
using System;
using UnityEngine;

namespace alsanor.spiritbubbles.gameplay
{
	[Serializable]
	public class ObjectivesModel
	{
		public config.ObjectiveType objectiveType;
		
		public int progress;
		public int goal;
		
		public bool IsComplete { get { return progress >= goal; }}
	}
}
