/*
 * Scene root that exposes the city-art animator to the code that loads its scene.
 */
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.application
{
	public class LoadingScreenAnimatorRoot : SceneRoot 
	{
		public CityArtLoadingScreenAnimator animator;
	}
}
