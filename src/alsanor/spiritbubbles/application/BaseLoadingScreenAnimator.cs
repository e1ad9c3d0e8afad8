/*
 * Base for the loading-screen animators that LoadingRoot holds. Subclasses return coroutines for
 * their show and hide animations, and callers yield on them. The shared methods place the animator
 * under the loading root, detach it, and destroy it.
 */
using UnityEngine;

namespace alsanor.spiritbubbles.application
{
	/// <summary>
	/// Defines the start and end animations for the loading screen.
	/// </summary>
	public abstract class BaseLoadingScreenAnimator : MonoBehaviour
	{
		public Canvas canvas;

		public abstract Coroutine PlayShowAnimation();
		public abstract Coroutine PlayHideAnimation();

		public void AttachToLoadingRoot(Transform loadingRoot, int sortingOrder) 
		{
			// Passing false keeps the local position, rotation and scale, so the animator lays out
			// relative to the loading root rather than keeping its world placement.
			transform.SetParent(loadingRoot, false);
			canvas.sortingOrder = sortingOrder;
		}

		public void Unparent()
		{
			transform.SetParent(null, false);
		}

		public void Destroy()
		{
			GameObject.Destroy(gameObject);
			Resources.UnloadUnusedAssets();
		}
	}
}
