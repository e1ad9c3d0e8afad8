/*
 * Base for loading-screen animators: UI objects that the loading root parents under itself at a
 * given canvas sorting order, can later detach, and destroys while unloading unused assets.
 * Subclasses supply show and hide animations as coroutines that callers can yield on.
 */
using DG.Tweening;
using UnityEngine;

namespace Assets.Scripts.Application.Loading
{
    public abstract class BaseLoadingScreenAnimator : MonoBehaviour
    {
        public Canvas canvas;
        
        public abstract Coroutine PlayShowAnimation();
        public abstract Coroutine PlayHideAnimation();
        
        public void AttachToLoadingRoot(Transform loadingRoot, int sortingOrder)
        {
            transform.SetParent(loadingRoot, false);
            canvas.sortingOrder = sortingOrder;
        }
    
        public void Unparent()
        {
            transform.SetParent(null, false);
        }
        
        public void Destroy()
        {
            // Destroy only takes effect at the end of the frame, so the asset unload that follows
            // may not yet free this object's assets.
            Object.Destroy(gameObject);
            Resources.UnloadUnusedAssets();
        }
    }
}
