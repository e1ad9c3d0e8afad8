/*
 * A debug-menu row for one feature flag key, whose two toggles map onto a single
 * FeatureFlagOverrideValue stored through DebugOptions.
 */
using UnityEngine.UI;

namespace alsanor.spiritbubbles.application
{
	public class DebugOptionsFeatureFlagsToggle : UnityEngine.MonoBehaviour
	{
		public Toggle toggleForceEnabled;
		public Toggle toggleForceDisabled;
		public Text label;

		public void SetupWithFlagKey(string key)
		{
			label.text = key;
			toggleForceEnabled.isOn = (DebugOptions.GetFeatureFlagOverride(key) == FeatureFlagOverrideValue.ForceEnabled);
			toggleForceDisabled.isOn = (DebugOptions.GetFeatureFlagOverride(key) == FeatureFlagOverrideValue.ForceDisabled);

			// Each listener recomputes the override from both toggles. In this handler
			// ForceDisabled wins, so turning enable on while disable is on stores ForceDisabled.
			toggleForceEnabled.onValueChanged.AddListener(val => 
				{
					FeatureFlagOverrideValue overrideValue = val ? FeatureFlagOverrideValue.ForceEnabled : FeatureFlagOverrideValue.Off;
					if (toggleForceDisabled.isOn)
					{
						overrideValue = FeatureFlagOverrideValue.ForceDisabled;
					}
					DebugOptions.SetFeatureFlagOverride(key, overrideValue);
				});
			// Here ForceEnabled wins instead, so with both toggles on, the stored value depends on
			// which toggle changed last. Turning one toggle off while the other stays on keeps the
			// other's value.
			toggleForceDisabled.onValueChanged.AddListener(val => 
				{
					FeatureFlagOverrideValue overrideValue = val ? FeatureFlagOverrideValue.ForceDisabled : FeatureFlagOverrideValue.Off;
					if (toggleForceEnabled.isOn)
					{
						overrideValue = FeatureFlagOverrideValue.ForceEnabled;
					}
					DebugOptions.SetFeatureFlagOverride(key, overrideValue);
				});
		}
	}
}
