/*
 * Controls the loading scene through a static display count. Each Show raises the count and loads
 * the Loading scene if none is shown or loading, and each Hide lowers it. The scene instance
 * destroys itself in Update once the count is zero. An optional animator passed to Show is kept in
 * static state until the scene's Awake attaches it. Hide returns it when the count reaches zero,
 * so the caller can play its hide animation.
 */
using UnityEngine;
using DG.Tweening;
using TMPro;
using Alsanor.ThreadSafe;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.application
{
	public class LoadingRoot : SceneRoot 
	{
		public Canvas loadingCanvas;
		public GameObject defaultPanel;
		public TextMeshProUGUI loadingLabel;
		
		/// <summary>
		/// The count is static so that Show and Hide work before the scene instance exists; for
		/// example, two Shows and then one Hide leave 1, and the screen stays.
		/// </summary>
		private static int _displayCount;
		/// <summary>
		/// This is true from Show's scene load until the new instance's Awake, so repeated Shows in
		/// that gap do not load the scene again.
		/// </summary>
		private static bool _isLoading;
		private static BaseLoadingScreenAnimator _loadingScreenAnimator;
		
		private TimeoutBehaviour _timeoutBehaviour;

		void Awake() {
			_isLoading = false;

			// Keeps the loading screen across scene changes until Dismiss runs.
			DontDestroyOnLoad(gameObject);

			_timeoutBehaviour = gameObject.AddComponent<TimeoutBehaviour>();
			_timeoutBehaviour.timeoutAction = ErrorTimeoutIfLoadingTakesTooLong;
			// After 30 seconds the timeout logs an error; Dismiss stops it.
			_timeoutBehaviour.StartTimeoutRoutine(30.0f);

			if (_loadingScreenAnimator != null) 
			{
				// The animator's canvas is set one below the loading canvas, so it draws behind
				// it.
				_loadingScreenAnimator.AttachToLoadingRoot(transform, loadingCanvas.sortingOrder - 1);
				loadingLabel.gameObject.SetActive(false);
			}
			else 
			{
				AnimateLoadingLabel();
			}

			// The default panel is shown only when no animator supplies the visuals.
			defaultPanel.SetActive(_loadingScreenAnimator == null);
		}

		void AnimateLoadingLabel()
		{
			var loadingText = L.Format(LocaKeys.LOADING_loading);

			// Loops every 0.6 s without end: one, two and three dots at 0, 0.2 and 0.4 s. The
			// empty callback at 0.6 sets the loop length so that three dots stay for 0.2 s. The id
			// lets Dismiss kill the sequence.
			var loadingLabelAnimation = DOTween.Sequence()
				.SetRecyclable(true)
				.SetAutoKill(true)
				.SetLoops(-1)
				.SetId(this)
				.SetUpdate(true)
				.InsertCallback(0, ()  => { loadingLabel.text = loadingText + "."; })
					.InsertCallback(.2f, ()  => { loadingLabel.text = loadingText + ".."; })
					.InsertCallback(.4f, () => { loadingLabel.text = loadingText + "..."; })
					.InsertCallback(.6f, () => { });

			loadingLabelAnimation.Play();
		}

		void Dismiss() { 

			_timeoutBehaviour.StopTimeoutRoutine();
			DOTween.Kill(this);

			SBDebug.AddBreadcrumb("Dismiss Loading screen");
			Destroy(gameObject);
			SceneManager.UnloadScene("Loading");
			Resources.UnloadUnusedAssets();
		}

		/// <summary>
		/// Runs each frame, so a Hide or ForceHide that brings the count to zero dismisses on the
		/// next frame, even one that ran before the scene finished loading.
		/// </summary>
		void Update() {
			if (_displayCount == 0) {
				Dismiss();
			}
		}

		public static BaseLoadingScreenAnimator Hide() {
			if (_displayCount > 0) {
				_displayCount--;
			}
			else {
				SBDebug.LogWarning("Loading Root display count already 0");
			}

			BaseLoadingScreenAnimator oldAnimator = null;
			// Only the Hide that brings the count to zero gets the animator; earlier ones return
			// null.
			if (_displayCount <= 0) 
			{
				oldAnimator = _loadingScreenAnimator;
				_loadingScreenAnimator = null;
			}

			return oldAnimator;
		}

		public static void ForceHide() {
			// Zeroes the count without returning the animator, so the caller plays no hide
			// animation.
			_displayCount = 0;
		}

		public static void Show(BaseLoadingScreenAnimator loadingScreenAnimator = null) 
		{
			_displayCount++;

			if (loadingScreenAnimator != null)
			{
				// A second animator replaces the first one, which is destroyed.
				if (_loadingScreenAnimator != null)
				{
					SBDebug.LogWarning("Loading screen animator already set");
					_loadingScreenAnimator.Destroy();
					_loadingScreenAnimator = null;
				}

				_loadingScreenAnimator = loadingScreenAnimator;
				// Lets the animator survive the single-mode load of the Loading scene below.
				DontDestroyOnLoad(_loadingScreenAnimator);
			}

			if (!IsBeingDisplayedOrLoaded()) {
				_isLoading = true;
				SBDebug.AddBreadcrumb("Show Loading screen");
				SceneManager.LoadScene("Loading");
			}
		}

		public static bool IsBeingDisplayedOrLoaded() 
		{
			var instance = LoadingRoot.GetInstance<LoadingRoot>();
			// Counts as displayed when a LoadingRoot instance exists or its load is pending.
			return instance != null || _isLoading;
		}

		private void ErrorTimeoutIfLoadingTakesTooLong() 
		{
			SBDebug.LogError("Loading Screen timeout");
		}
	}
}
