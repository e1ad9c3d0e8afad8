/*
 * Each property turns a named feature flag into a bool by layering debug overrides over the remote
 * config. It reads DebugOptions.Instance.featureFlagsOverrideEnable first, and if that field is
 * true the flag is on whatever the config says. Otherwise a true featureFlagsOverrideDisable field
 * turns the flag off. Only when neither override is set does the matching FeatureFlagsConfig field
 * decide. That config is fetched through the injected ConfigService on every property read, so
 * each answer follows the service's current config rather than a stored copy.
 */
using alsanor.spiritbubbles.application;

namespace alsanor.spiritbubbles
{
	public class FeatureFlags
	{
		[Inject] public ConfigService _configService { private get; set; }

		/// <summary>
		/// When the config service is not set up yet, this returns a newly constructed
		/// FeatureFlagsConfig, so its field defaults apply. That lets flags be read before
		/// configuration is loaded without calling GetConfig.
		/// </summary>
		private FeatureFlagsConfig CheckedGetFeatureFlagsConfig()
		{
			if (!_configService.IsSetup())
			{
				return new FeatureFlagsConfig();
			}
			return _configService.GetConfig<FeatureFlagsConfig>();
		}

		/// <summary>
		/// &amp;&amp; binds tighter than ||, so every flag here reads enable || (!disable
		/// &amp;&amp; config). With enable=false, disable=true and config=true the result is false.
		/// With enable=true it is true even if disable is also true.
		/// </summary>
		public bool chainReactionSlomo { get { return DebugOptions.Instance.featureFlagsOverrideEnable.chainReactionSlomo || !DebugOptions.Instance.featureFlagsOverrideDisable.chainReactionSlomo && CheckedGetFeatureFlagsConfig().chainReactionSlomo; } }

		public bool trackPerformance { get { return DebugOptions.Instance.featureFlagsOverrideEnable.trackPerformance || !DebugOptions.Instance.featureFlagsOverrideDisable.trackPerformance && CheckedGetFeatureFlagsConfig().trackPerformance; } }

		public bool helpshift { get { return DebugOptions.Instance.featureFlagsOverrideEnable.helpshift || !DebugOptions.Instance.featureFlagsOverrideDisable.helpshift && CheckedGetFeatureFlagsConfig().helpshift; } }

		public bool languageSwitch { get { return DebugOptions.Instance.featureFlagsOverrideEnable.languageSwitch || !DebugOptions.Instance.featureFlagsOverrideDisable.languageSwitch && CheckedGetFeatureFlagsConfig().languageSwitch; } }

		public bool beaversOnLevelNodes { get { return DebugOptions.Instance.featureFlagsOverrideEnable.beaversOnLevelNodes || !DebugOptions.Instance.featureFlagsOverrideDisable.beaversOnLevelNodes && CheckedGetFeatureFlagsConfig().beaversOnLevelNodes; } }

		public bool autoOpenLevels { get { return DebugOptions.Instance.featureFlagsOverrideEnable.autoOpenLevels || !DebugOptions.Instance.featureFlagsOverrideDisable.autoOpenLevels && CheckedGetFeatureFlagsConfig().autoOpenLevels; } }

		public bool showLevelUnlock { get { return DebugOptions.Instance.featureFlagsOverrideEnable.showLevelUnlock || !DebugOptions.Instance.featureFlagsOverrideDisable.showLevelUnlock && CheckedGetFeatureFlagsConfig().showLevelUnlock; } }

		public bool purchaseExtendedLives { get { return DebugOptions.Instance.featureFlagsOverrideEnable.purchaseExtendedLives || !DebugOptions.Instance.featureFlagsOverrideDisable.purchaseExtendedLives && CheckedGetFeatureFlagsConfig().purchaseExtendedLives; } }

		public bool dailyChallenge { get { return DebugOptions.Instance.featureFlagsOverrideEnable.dailyChallenge || !DebugOptions.Instance.featureFlagsOverrideDisable.dailyChallenge && CheckedGetFeatureFlagsConfig().dailyChallenge; } }

		public bool localNotifications { get { return DebugOptions.Instance.featureFlagsOverrideEnable.localNotifications || !DebugOptions.Instance.featureFlagsOverrideDisable.localNotifications && CheckedGetFeatureFlagsConfig().localNotifications; } }

		public bool videoAds { get { return DebugOptions.Instance.featureFlagsOverrideEnable.videoAds || !DebugOptions.Instance.featureFlagsOverrideDisable.videoAds && CheckedGetFeatureFlagsConfig().videoAds; } }

		public bool unskippableInGameTutorials { get { return DebugOptions.Instance.featureFlagsOverrideEnable.unskippableInGameTutorials || !DebugOptions.Instance.featureFlagsOverrideDisable.unskippableInGameTutorials && CheckedGetFeatureFlagsConfig().unskippableInGameTutorials; } }
	}
}
