/*
 * Scene root that holds a reference to a city-art loading screen animator set on the object.
 */
using alsanor.spiritbubbles.foundation;

namespace Assets.Scripts.Application.Loading
{
	public class LoadingScreenAnimatorRoot : SceneRoot
	{
		public CityArtLoadingScreenAnimator animator;
	}
}
