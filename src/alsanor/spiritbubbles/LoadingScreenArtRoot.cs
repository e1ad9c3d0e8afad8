/*
 * Scene root for a city loading-screen art scene; its background image starts fully transparent so
 * that a show animation can fade it in.
 */
using UnityEngine;
using UnityEngine.UI;
using alsanor.spiritbubbles;

namespace alsanor.spiritbubbles
{
	public class LoadingScreenArtRoot : alsanor.spiritbubbles.foundation.SceneRoot 
	{
		public Image backgroundImage;

		void Awake()
		{
			backgroundImage.color = new Color(1f, 1f, 1f, 0f);
		}
	}
}
