/*
 * Starts the application: Awake sets up error analytics first, so later startup failures are
 * reported, then initializes SBS and tracking; Start authenticates SBS, initializes Facebook,
 * image cache and Helpshift, and loads the "Application" scene additively behind the loading
 * screen. Every reported exception passes through HandleException, which either only logs a
 * breadcrumb for whitelisted errors or records a crash and shows the error overlay.
 */
using System.Collections;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using alsanor.spiritbubbles.application;
using Alsanor.Services.ErrorAnalytics;

namespace alsanor.spiritbubbles.applicationlauncher {

	public class ApplicationLauncher : MonoBehaviour
	{
	    public TrackingService trackingService;
	    public FacebookService facebookService;
	    public HelpshiftService helpshiftService;
	    public ImageCacheService imageCacheService;

		public InitialLoadingScreenAnimatorBehaviour loadingScreen;

		private void Awake()
		{
			SetupErrorAnalytics();

            SbsService.InitSBS();

	        trackingService.Init();
		}

	    private void Start()
	    {
	        // Relies on InitSBS having run in Awake; Unity calls this object's Awake before its
	        // Start.
	        SbsService.AuthenticateSBS();
	        facebookService.Initialize();
	        imageCacheService.Initialize();
            helpshiftService.Init();

	        StartCoroutine(LoadApplicationRoutine());
	    }

		private void SetupErrorAnalytics()
		{
		    int timeOut = 50;
		    string tag = SbsEnvironment.CurrentId;
		    bool treatZeroErrorCodesAsException = false;

		    ErrorAnalytics.Init(tag, timeOut, treatZeroErrorCodesAsException);
		    // From here on, reported exceptions reach HandleException.
		    ErrorAnalytics.SetExceptionCallback(HandleException);
		    SBDebug.AddBreadcrumb("Setup ErrorAnalytics");
		}

		private IEnumerator LoadApplicationRoutine() {
		    // Keeps the screen awake and requests 60 frames per second for the whole session.
		    Screen.sleepTimeout = SleepTimeout.NeverSleep;
		    Application.targetFrameRate = 60;

			SBDebug.AddBreadcrumb("Load Application");
			LoadingRoot.Show(loadingScreen);

			yield return SceneManager.LoadSceneAsync("Application", LoadSceneMode.Additive);
		}

		/// <summary>
		/// Handles an exception reported by the error analytics. A whitelisted exception is only written to the breadcrumbs;
		/// any other exception marks the local history as crashed, saves it and shows the error overlay.
		/// </summary>
		/// <param name="exception"> An Exception that has been thrown during game play.</param>
		public void HandleException(ParsedException exception) {
			bool isWhitelisted = IsExceptionWhitelisted(exception);
			AddBreadcrumbForException(exception, isWhitelisted);
			if (!isWhitelisted) {
				LocalHistory.Instance.OnCrash();
				LocalHistory.Save();
                ErrorOverlay.ShowException(exception);
			}
		}

		private bool IsExceptionWhitelisted(ParsedException exception) {
			// Any missing link, such as services or configs not yet loaded, leaves the error not
			// whitelisted, so it shows the overlay.
			bool isWhitelisted = false;
			ApplicationServicesHolder services = ApplicationServicesHolder.FindInstance();
			if (services != null) {
				ConfigService configs = services.ConfigService;
				if (configs != null) {
					ErrorWhitelistConfig errorWhitelist = configs.GetConfig<ErrorWhitelistConfig>();
					if (errorWhitelist != null) {
						isWhitelisted = errorWhitelist.IsErrorWhitelisted(exception);
					}
				}
			}
			return isWhitelisted;
		}

		private void AddBreadcrumbForException(ParsedException exception, bool isWhitelisted) {
			StringBuilder stringBuilder = new StringBuilder();
			stringBuilder.Append("ERR");
			if (isWhitelisted) {
				stringBuilder.Append("(white)");
			}
			stringBuilder.Append(" : ");
			stringBuilder.Append(exception.errorClass);
			// Keeps at most 40 message characters; e.g. class "IOException" with message "Disk
			// full" gives "ERR : IOExceptionDisk full", or "ERR(white) : ..." when whitelisted.
			if (exception.errorMessage.Length > 40) {
				stringBuilder.Append(exception.errorMessage.Substring(0, 40));
			} else {
				stringBuilder.Append(exception.errorMessage);
			}
			SBDebug.AddBreadcrumb(stringBuilder.ToString());
		}
	}
}
