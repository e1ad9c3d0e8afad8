/*
 * Links a collider object back to its lifting balloon behaviour.
 */
using UnityEngine;

namespace alsanor.spiritbubbles.gameplay
{
	public class LiftingBalloonColliderBehaviour : MonoBehaviour
	{		
		public LiftingBalloonBehaviour liftingBalloon;
	}
}
