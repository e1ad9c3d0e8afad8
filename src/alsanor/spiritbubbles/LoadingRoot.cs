/*
 * Loading screen managed through static state. Show increments a display count, stores an optional
 * animator, and loads the "Loading" scene unless an instance already exists or a load is pending.
 * On Awake the instance persists, starts a 30 s timeout, and either attaches the animator or
 * animates a plain label. Hide decrements the count and, on reaching zero, hands the animator back
 * to the caller. The instance's Update destroys it and unloads the scene once the count reads
 * zero.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles
{
	public class LoadingRoot : SceneRoot
	{
		public Canvas loadingCanvas;
		public GameObject defaultPanel;
		public TextMeshProUGUI loadingLabel;

		/// <summary>
		/// Number of Show calls not yet matched by Hide. ForceHide zeroes it.
		/// </summary>
		private static int _displayCount;
		/// <summary>
		/// Set when the "Loading" scene load is requested and cleared in Awake, so calls to Show in
		/// between do not load the scene again.
		/// </summary>
		private static bool _isLoading;

		private TimeoutBehaviour _timeoutBehaviour;
		private static Assets.Scripts.Application.Loading.BaseLoadingScreenAnimator _loadingScreenAnimator;


		
		void Awake()
		{
			_isLoading = false;
			
			DontDestroyOnLoad( gameObject );

			_timeoutBehaviour = gameObject.AddComponent<TimeoutBehaviour>();
			_timeoutBehaviour.timeoutAction = ErrorTimeoutIfLoadingTakesTooLong;
			// If Dismiss has not stopped the timeout after 30 s, an error is logged. The screen
			// stays up.
			_timeoutBehaviour.StartTimeoutRoutine( 30f );
			
			if (_loadingScreenAnimator != null)
			{
				// One below the loading canvas's sorting order, so the animator draws behind that
				// canvas.
				_loadingScreenAnimator.AttachToLoadingRoot(transform, loadingCanvas.sortingOrder - 1);
				loadingLabel.gameObject.SetActive(false);
			} else
			{
				AnimateLoadingLabel();
			}
			
			// The default panel is shown only when no animator was provided.
			defaultPanel.SetActive(_loadingScreenAnimator == null);
			
		}

		private void AnimateLoadingLabel()
		{
			string loadingText = L.Format( LocaKeys.LOADING_loading );
			
			// Loops forever on unscaled time and is linked to this object, so it is killed when
			// the object is destroyed. The empty callback at 0.6 s makes each loop last 0.6 s,
			// which keeps "..." on screen for 0.2 s before the cycle starts again with ".".
			DOTween.Sequence().SetRecyclable( true ).SetAutoKill( true ).SetLoops( -1 ).SetUpdate( true ).SetLink( gameObject )
			       .InsertCallback( 0 , () => loadingLabel.text = loadingText + "." )
			       .InsertCallback( 0.2f , () => loadingLabel.text = loadingText + ".." )
			       .InsertCallback( 0.4f , () => loadingLabel.text = loadingText + "..." )
			       .InsertCallback( 0.6f , () => {} )
			       .Play();
		}

		private void Dismiss()
		{
			_timeoutBehaviour.StopTimeoutRoutine();
			SBDebug.AddBreadcrumb( "Dismiss Loading screen" );
			Destroy( gameObject );
			SceneManager.UnloadScene( "Loading" );
			Resources.UnloadUnusedAssets();
		}

		private void Update()
		{
			// Checked every frame. Once Hide or ForceHide leaves the count at zero, the screen is
			// dismissed on the next Update.
			if ( _displayCount == 0 )
			{
				Dismiss();
			}
		}

		/// <summary>
		/// Returns the animator only when this call brings the count to zero, and clears the static
		/// field so the caller takes over playing its hide and destroying it. For example, after
		/// two Show calls the first Hide returns null (count 1) and the second returns the
		/// animator. At zero, a further Hide logs a warning and returns whatever animator is still
		/// stored.
		/// </summary>
		public static Assets.Scripts.Application.Loading.BaseLoadingScreenAnimator  Hide()
		{
			if ( _displayCount > 0 )
			{
				--_displayCount;
			}
			else
			{
				SBDebug.LogWarning( "Loading Root display count already 0" );
			}

			Assets.Scripts.Application.Loading.BaseLoadingScreenAnimator result = null;
			
			if (_displayCount <= 0)
			{
				result = _loadingScreenAnimator;
				_loadingScreenAnimator = null;
			}
			
			return result;
		}

		public static void ForceHide()
		{
			// Leaves the stored animator in place, so a later Hide can still return it.
			_displayCount = 0;
		}
		
		public static void Show( Assets.Scripts.Application.Loading.BaseLoadingScreenAnimator loadingScreenAnimator = null )
		{
			++_displayCount;

			if ( loadingScreenAnimator != null )
			{
				// Only one animator is kept. A new one replaces and destroys the previous one.
				if ( _loadingScreenAnimator != null )
				{
					SBDebug.LogWarning( "Loading screen animator already set" );
					_loadingScreenAnimator.Destroy();
					_loadingScreenAnimator = null;
				}
				
				_loadingScreenAnimator = loadingScreenAnimator;
				// Keeps the animator's object alive when the "Loading" scene is loaded.
				DontDestroyOnLoad( _loadingScreenAnimator );
			}
			
			if ( !IsBeingDisplayedOrLoaded() )
			{
				_isLoading = true;

				SBDebug.AddBreadcrumb( "Show Loading screen" );
				SceneManager.LoadScene( "Loading" );
			}
		}

		public static bool IsBeingDisplayedOrLoaded()
		{
			// True when a LoadingRoot instance exists or its scene load has been requested.
			var instance = GetInstance<LoadingRoot>();
			return instance != null || _isLoading;
		}

		private void ErrorTimeoutIfLoadingTakesTooLong()
		{
			SBDebug.LogError( "Loading Screen timeout" );
		}
	}
}
