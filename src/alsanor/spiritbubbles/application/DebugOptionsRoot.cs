/*
 * Debug dialog: each toggle mirrors a boolean option and saves on every change, and one toggle per
 * public FeatureFlagsConfig field is built from a template. The tutorials button opens another
 * modal dialog; dismiss closes this one.
 */
using System.Reflection;
using alsanor.spiritbubbles.foundation;
using UnityEngine;
using UnityEngine.UI;

namespace alsanor.spiritbubbles.application
{
	public class DebugOptionsRoot : ModalSceneRoot
	{
		[Inject]
		public CommandFactory _commandFactory { private get; set; }

		public Toggle dontUseLivesToggle;
		public Toggle infiniteShotsToggle;
		public Toggle deterministicColorGroupsToggle;
		public Toggle instantNotificationsToggle;
		public Toggle forceBundledConfigsToggle;
		public Button tutorialsButton;
		public Button dismissButton;
		public RectTransform featureFlagsContent;
		public DebugOptionsFeatureFlagsToggle featureFlagTogglePrefab;

		void Start()
		{
			// Keys must match DebugOptions field names exactly; a wrong one logs an error and
			// shows its toggle off.
			SetupToggle(dontUseLivesToggle, "dontUseLives");
			SetupToggle(infiniteShotsToggle, "infiniteShots");
			SetupToggle(deterministicColorGroupsToggle, "deterministicColorGroups");
			SetupToggle(instantNotificationsToggle, "instantNotifications");
			SetupToggle(forceBundledConfigsToggle, "forceBundledConfigs");
			tutorialsButton.onClick.AddListener(HandleTutorialsButtonPressed);
			dismissButton.onClick.AddListener(HandleDismissButtonPressed);
			CreateFeatureFlagToggles();
		}

		void SetupToggle(Toggle toggle, string key)
		{
			// isOn is set before the listener is added, so showing the stored value doesn't
			// trigger a save.
			toggle.isOn = DebugOptions.Get<bool>(key);
			toggle.onValueChanged.AddListener(val => DebugOptions.Set(key, val));
		}

		void CreateFeatureFlagToggles()
		{
			foreach (FieldInfo field in typeof(FeatureFlagsConfig).GetFields(BindingFlags.Public | BindingFlags.Instance))
			{
				DebugOptionsFeatureFlagsToggle toggle = Instantiate(featureFlagTogglePrefab);
				toggle.transform.SetParent(featureFlagsContent, false);
				toggle.SetupWithFlagKey(field.Name);
			}
			// The template is hidden only after the copies are made, since Instantiate copies its
			// active state and hiding it first would leave every copy inactive.
			featureFlagTogglePrefab.gameObject.SetActive(false);
		}

		private void HandleTutorialsButtonPressed()
		{
			_commandFactory.Get<ShowModalDialogCommand<DebugOptionsTutorialsRoot>>().ExecuteAsync();
		}

		private void HandleDismissButtonPressed()
		{
			Dismiss();
		}
	}
}
