/*
 * Hands out the camera assigned in the scene to code that asks for the gameplay camera.
 */
using UnityEngine;
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.gameplay
{
	public class GameplayCameraEngine : MonoBehaviour, IBaseEngine, IGameplayCameraEngine
	{
		public Camera cameraHere;

		public Camera GetCamera()
		{
			return cameraHere;
		}
	}
}
