/*
 * Debug modal that lists screens for manual testing. On construction it uses reflection to create
 * one button for each non-public instance method whose name starts with "Dialog_". Each button
 * invokes its method, which runs a show-dialog command, loads a scene or shows the error overlay.
 * Adding another method with that prefix adds another button.
 */
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Alsanor.Services;
using alsanor.spiritbubbles.applicationlauncher;
using alsanor.spiritbubbles.city;
using alsanor.spiritbubbles.foundation;

/*
    Place this root in a scene you want to show all available screens.
    If you need something special for some screen these methods can be altered specially for that specific screen.
    If you add more screens, simply add a new "Dialog_" method and the list will automatically update and include it.
*/
namespace alsanor.spiritbubbles.application
{
	public class DebugListOfScreensRoot : ModalSceneRoot
    {
	    /// <summary>
	    /// Filled by injection. The Dialog_ methods use it to get their commands.
	    /// </summary>
	    [Inject]
	    public CommandFactory _commandFactory { private get; set; }

        public Button closeButton;
        public VerticalLayoutGroup content;
        public Button buttonPrefab;

	    void Dialog_Quit()
	    {
		    _commandFactory.Get<ShowModalDialogCommand<QuitDialogRoot, QuitDialogRoot.UserAction>>().ExecuteAsync();
	    }

	    void Dialog_PurchaseSuccessful()
		{
		    _commandFactory.Get<ShowModalDialogCommand<PurchaseSuccessfulRoot>>().ExecuteAsync();
	    }
	    void Dialog_PurchaseFailed()
		{
		    _commandFactory.Get<ShowModalDialogCommand<PurchaseFailedRoot>>().ExecuteAsync();
	    }

	    void Dialog_ForceUpdate()
	    {
		    SceneManager.LoadScene( "ForceUpdate" );
	    }
	    
	    void Dialog_SoftUpdate()
		{
			_commandFactory.Get<ShowModalDialogCommand<SoftUpdateRoot>>().ExecuteAsync();
		}

	    void Dialog_Error()
	    {
		    // Builds a placeholder exception so the error overlay can be shown without a real
		    // failure.
		    var exception = new Alsanor.Services.ErrorAnalytics.ParsedException
		    {
			    errorClass = "errorClass",
                errorMessage = "errorMessage",
                stackTrace = "stack\ntrace\n...",
		    };
		    ErrorOverlay.ShowException( exception );
	    }

	    void Dialog_EndOfContent()
	    {
		    _commandFactory.Get<ShowModalDialogCommand<EndOfContentDialogRoot>>().ExecuteAsync();
	    }

	    void Dialog_RateMe()
	    {
		    _commandFactory.Get<ShowRateMeDialogCommand>().ExecuteAsync();
	    }
	    void Dialog_RateMeUpdate()
	    {
		    // Overwrites the rate-me history's last-shown version with "0.0.1" before running the
		    // same command as Dialog_RateMe.
		    LocalHistory.Instance.rateMe.versionWhereLastShowed = "0.0.1";
		    _commandFactory.Get<ShowRateMeDialogCommand>().ExecuteAsync();
	    }

        public override void OnPostConstruct() {
            closeButton.onClick.AddListener(()=>{

                Dismiss();
            });
            // Returns the private Dialog_ methods declared here. Reflection gives no fixed order,
            // so button order may vary.
            var methods = GetType().GetMethods( BindingFlags.Instance | BindingFlags.NonPublic );
            foreach ( var methodInfo in methods )
            {
	            if ( methodInfo.Name.StartsWith( "Dialog_" ) )
	            {
		            var button = Instantiate( buttonPrefab );
		            button.transform.SetParent( content.transform , false );
		            // Each loop iteration captures its own methodInfo, so each button invokes the
		            // method it was made for.
		            button.onClick.AddListener(() =>
		            {
			            methodInfo.Invoke( this , new object[]{} );
		            });
					// Label is the method name without the prefix, e.g. "Dialog_RateMe" becomes
					// "RateMe".
					button.GetComponentInChildren<Text>().text = methodInfo.Name.Replace( "Dialog_" , string.Empty );
	            }
            }
            // Deactivated only after all clones exist, so the clones start active and only the
            // template is hidden.
            buttonPrefab.gameObject.SetActive( false );
        }
    }
}
