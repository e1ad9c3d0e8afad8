/*
 * Pool that spawns and despawns lifting balloon behaviours.
 */
using UnityEngine;
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.gameplay
{
	public class LiftingBalloonPool : BehaviourPool<LiftingBalloonBehaviour>
	{
	}
}
