/*
 * Builds a debug menu that opens each game dialog on demand with placeholder data. ReflectCalls
 * finds the non-public instance methods whose names start with Dialog_ and groups them by their
 * DialogCategory attribute. SetupButtons turns that grouping into one label per category, followed
 * by one button per method. The City entries prepare the injected MockCityModel before opening
 * their dialog. The screenshot button hands the same reflected list to ScreenShotAllCommand, which
 * invokes every entry in turn.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using alsanor.spiritbubbles.foundation;
using alsanor.spiritbubbles.application;
using alsanor.spiritbubbles.city;
using UnityEngine.SceneManagement;
using System.Reflection;

namespace alsanor.spiritbubbles.listofscreens
{
    public class ListOfScreensRoot : SceneRoot
    {
        public Camera uiCamera;
        public Button closeButton;
        public Button screenShotAllButton;
        public VerticalLayoutGroup content;
        public Button buttonPrefab;
        public Text labelPrefab;

        /// <summary>
        /// Marks a Dialog_ method with the category name that ReflectCalls groups it under and that
        /// SetupButtons shows as a label.
        /// </summary>
        public class DialogCategoryAttribute : System.Attribute
        {
            public DialogCategoryAttribute(string category)
            {
                Category = category;
            }

            public string Category { get; private set; }
        }

        [Inject]
        public CommandFactory _commandFactory { private get; set; }

        [Inject]
        public ApplicationSignals _applicationSignals { private get; set; }

        [Inject]
        public MockCityModel _cityModel { private get; set; }

        /// <summary>
        /// Runs the startup command and returns its coroutine, so the caller can yield until it
        /// finishes.
        /// </summary>
        public Coroutine Startup()
        {
            return _commandFactory.Get<ListOfScreensStartupCommand>().ExecuteAsync();
        }

        #region Dialogs

        #region Shop

        [DialogCategory("Shop")]
        void Dialog_Shop()
        {
            // Tracking data is filled with empty strings, zero and false. The only difference from
            // Dialog_ShopNoTabs is the second argument, false here and true there.
            var willOpenExternalSite = new PaymentFlowTrackingData(string.Empty, string.Empty, 0, false);
            _commandFactory.Get<ShowCoinsShopCommand>().ExecuteAsync(willOpenExternalSite, false);
        }

        [DialogCategory("Shop")]
        void Dialog_ShopNoTabs()
        {
            var willOpenExternalSite = new PaymentFlowTrackingData(string.Empty, string.Empty, 0, false);
            _commandFactory.Get<ShowCoinsShopCommand>().ExecuteAsync(willOpenExternalSite, true);
        }

        [DialogCategory("Shop")]
        void Dialog_PurchaseSuccessful()
        {
            // Null goes in the slot where the AlreadyBuilt entries pass a lambda that configures
            // the dialog.
            _commandFactory.Get<ShowModalDialogCommand<PurchaseSuccessfulRoot>>().ExecuteAsync(null);
        }

        [DialogCategory("Shop")]
        void Dialog_PurchaseFailed()
        {
            _commandFactory.Get<ShowModalDialogCommand<PurchaseFailedRoot>>().ExecuteAsync(null);
        }

        [DialogCategory("Shop")]
        private void Dialog_OutOfLives()
        {
            _commandFactory.Get<ShowModalDialogCommand<OutOfLivesRoot>>().ExecuteAsync(null);
        }

        [DialogCategory("Shop")]
        private void Dialog_OutOfCoins()
        {
            var trackingData = new SpendHardCurrencyTrackingData(string.Empty, 0, string.Empty, 0, string.Empty, string.Empty);
            _commandFactory.Get<ShowOutOfCoinsCommand>().ExecuteAsync(trackingData);
        }

        #endregion

        #region System

        [DialogCategory("System")]
        void Dialog_Quit()
        {
            _commandFactory.Get<ShowModalDialogCommand<QuitDialogRoot, QuitDialogRoot.UserAction>>().ExecuteAsync(null);
        }

        [DialogCategory("System")]
        void Dialog_ForceUpdate()
        {
            // Loads the scene additively, so this list stays loaded. ScreenShotAllCommand destroys
            // any ForceUpdateRoot afterwards.
            SceneManager.LoadScene("ForceUpdate", LoadSceneMode.Additive);
        }

        [DialogCategory("System")]
        void Dialog_SoftUpdate()
        {
            _commandFactory.Get<ShowModalDialogCommand<SoftUpdateRoot>>().ExecuteAsync(null);
        }

        [DialogCategory("System")]
        void Dialog_Error()
        {
            // Builds a parsed exception with fixed text for the error overlay to display.
            // ScreenShotAllCommand destroys the overlay afterwards.
            var bobException = new Alsanor.Services.ErrorAnalytics.ParsedException
            {
                errorClass = "errorClass",
                errorMessage = "errorMessage",
                stackTrace = "stack\ntrace\n..."
            };
            ErrorOverlay.ShowException(bobException);
        }

        [DialogCategory("System")]
        void Dialog_RateMe()
        {
            _commandFactory.Get<ShowRateMeDialogCommand>().ExecuteAsync();
        }

        [DialogCategory("System")]
        void Dialog_RateMeUpdate()
        {
            // Writes a stored version, then runs the same command as Dialog_RateMe. This write to
            // LocalHistory is the only difference between the two entries.
            LocalHistory.Instance.rateMe.versionWhereLastShowed = "0.0.1";
            _commandFactory.Get<ShowRateMeDialogCommand>().ExecuteAsync();
        }

        #endregion

        #region City

        [DialogCategory("City")]
        void Dialog_EndOfContent()
        {
            _commandFactory.Get<ShowModalDialogCommand<EndOfContentDialogRoot>>().ExecuteAsync(null);
        }

        [DialogCategory("City")]
        void Dialog_BuildFactoryDialog()
        {
            // Each City entry first calls a Setup method on the MockCityModel, which the bootstrap
            // also binds as CityModel. Code that receives CityModel therefore sees the prepared
            // state when the dialog opens.
            _cityModel.SetupFactory();
            // Most build entries pass default(NodePath); only the trader entry passes an explicit
            // NodePath(0,0,0).
            _commandFactory.Get<ShowBuildDialogCommand<BuildFactoryDialogRoot>>().ExecuteAsync(default(NodePath));
        }

        [DialogCategory("City")]
        void Dialog_BuildFactoryDialogWithOptions()
        {
            _cityModel.SetupSelectableFactory();
            _commandFactory.Get<ShowBuildDialogCommand<BuildFactoryDialogRoot>>().ExecuteAsync(default(NodePath));
        }

        [DialogCategory("City")]
        void Dialog_SelectFactoryTypeDialogRoot()
        {
            _cityModel.SetupSelectableFactory();
            _commandFactory.Get<ShowBuildDialogCommand<SelectFactoryTypeDialogRoot>>().ExecuteAsync(default(NodePath));
        }

        [DialogCategory("City")]
        void Dialog_BuildMonumentDialog()
        {
            _cityModel.SetupMonument();
            _commandFactory.Get<ShowBuildDialogCommand<BuildMonumentDialogRoot>>().ExecuteAsync(default(NodePath));
        }

        [DialogCategory("City")]
        void Dialog_AlreadyBuiltDialogMonument()
        {
            _cityModel.SetupMonument();
            // The lambda receives the created dialog and configures it with node path (0,0,0). The
            // monument, restaurant and trader variants differ only in which Setup method runs
            // first.
            _commandFactory.Get<ShowModalDialogCommand<AlreadyBuiltDialogRoot>>().ExecuteAsync(dialog => {
                dialog.Configure(new NodePath(0,0,0));
            });
        }

        [DialogCategory("City")]
        void Dialog_BuildRestaurantDialog()
        {
            _cityModel.SetupRestaurant();
            _commandFactory.Get<ShowBuildDialogCommand<BuildRestaurantDialogRoot>>().ExecuteAsync(default(NodePath));
        }

        [DialogCategory("City")]
        void Dialog_AlreadyBuiltDialogRestaurant()
        {
            _cityModel.SetupRestaurant();
            _commandFactory.Get<ShowModalDialogCommand<AlreadyBuiltDialogRoot>>().ExecuteAsync(dialog => {
                dialog.Configure(new NodePath(0,0,0));
            });
        }

        [DialogCategory("City")]
        void Dialog_BuildTraderDialog()
        {
            _cityModel.SetupTrader();
            _commandFactory.Get<ShowBuildDialogCommand<TraderDialogRoot>>().ExecuteAsync(new NodePath(0,0,0));
        }

        [DialogCategory("City")]
        void Dialog_AlreadyBuiltDialogTrader()
        {
            _cityModel.SetupTrader();
            _commandFactory.Get<ShowModalDialogCommand<AlreadyBuiltDialogRoot>>().ExecuteAsync(dialog => {
                dialog.Configure(new NodePath(0,0,0));
            });
        }

        #endregion

        #endregion

        public override void OnPostConstruct()
        {
            closeButton.onClick.AddListener(() =>
            {
                _applicationSignals.loadCitySignal.Dispatch(null);
            });
            screenShotAllButton.onClick.AddListener(() =>
            {
                ScreenShotAll();
            });
            SetupButtons();
        }

        /// <summary>
        /// Returns a map from category to Dialog_ methods. Only non-public instance methods are
        /// searched, so a Dialog_ method made public would be skipped. A method without the
        /// attribute lands under the empty-string key, and if several category attributes were
        /// present, the last one read wins. With the methods above this yields Shop with 6, System
        /// with 6 and City with 10 entries. GetMethods does not promise declaration order.
        /// </summary>
        public Dictionary<string, List<MethodInfo>> ReflectCalls()
        {
            var callsDictionary = new Dictionary<string, List<MethodInfo>>();
            foreach (var methodInfo in GetType().GetMethods(BindingFlags.Instance | BindingFlags.NonPublic))
            {
                if (methodInfo.Name.StartsWith("Dialog_"))
                {
                    var attributes = methodInfo.GetCustomAttributes(true);
                    var categoryString = string.Empty;
                    foreach (var attribute in attributes)
                    {
                        if (attribute is DialogCategoryAttribute)
                        {
                            categoryString = ((DialogCategoryAttribute)attribute).Category;
                        }    
                    }
                    // The list is created for the first method of each category and appended to
                    // afterwards.
                    if (!callsDictionary.ContainsKey(categoryString))
                    {
                        callsDictionary[categoryString] = new List<MethodInfo>();
                    }
                    callsDictionary[categoryString].Add(methodInfo);
                }
            }
            return callsDictionary;
        }

        void SetupButtons()
        {
            var callsDictionary = ReflectCalls();
            foreach (var pair in callsDictionary)
            {
                // Adds one label per category, placed before that category's buttons. Passing
                // false to SetParent keeps the clone's local transform values, so the layout group
                // positions it.
                var label = Instantiate(labelPrefab);
                label.transform.SetParent(content.transform, false);
                label.text = pair.Key;

                for (int i = 0; i < pair.Value.Count; i++)
                {
                    // methodInfo is declared inside the loop body, so each listener captures its
                    // own method rather than one shared variable.
                    var methodInfo = pair.Value[i];
                    var button = Instantiate(buttonPrefab);
                    button.transform.SetParent(content.transform, false);
                    // Dialog_ methods take no parameters, so an empty argument array is passed.
                    button.onClick.AddListener(()=> methodInfo.Invoke(this, new object[] { }));

                    var textComponent = button.GetComponentInChildren<Text>();
                    // The caption drops the prefix; for example, Dialog_OutOfLives becomes
                    // OutOfLives.
                    textComponent.text = methodInfo.Name.Replace("Dialog_", string.Empty);
                }
            }
            // The templates are hidden only after cloning. Clones copy the template's active state
            // at Instantiate time, so they stay visible while the templates disappear.
            buttonPrefab.gameObject.SetActive(false);
            labelPrefab.gameObject.SetActive(false);

        }

        void ScreenShotAll()
        {
            _commandFactory.Get<ScreenShotAllCommand>().ExecuteAsync();
        }
    }
}
