/*
 * Loads the game's typed configuration objects from the SBS config service and swaps them in at
 * controlled points. Init creates the service, reads cached or bundled data into a pending holder,
 * applies it at once and starts a background fetch. Each read converts every raw config section to
 * JSON and maps it onto the class registered for it; only a fully successful read is staged.
 * SwitchToPendingConfigs is where staged data replaces the live dictionary and updates the tracked
 * A/B test groups. Fetches run one at a time, record their success time in PlayerPrefs and stage
 * fresh data for a later switch.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;
using Alsanor.Foundation.Json;
using Alsanor.LitJSON;
using Alsanor.Services.ConfigService;
using Alsanor.Tracking;

namespace alsanor.spiritbubbles.application
{
    /// <summary>
    /// Configs and A/B test groups from one successful read, kept together so they go live in the
    /// same switch.
    /// </summary>
    class PendingConfigsHolder
    {
        public Dictionary<Type, object> configs;
        public string abTestGroups;
    }


    public class ConfigService
    {
        const string PLAYER_PREFS_CONFIG_FETCH_TIMESTAMP = "PLAYER_PREFS_CONFIG_FETCH_TIMESTAMP";
        const string PLAYER_PREFS_AB_PINNING_KEY = "PLAYER_PREFS_AB_PINNING_KEY";

        /// <summary>
        /// Live configs keyed by config class; the whole dictionary is replaced on each switch
        /// rather than edited entry by entry.
        /// </summary>
        Dictionary<Type, object> _configs;
        /// <summary>
        /// Staged result of the last successful read; null when nothing is waiting to be switched
        /// in.
        /// </summary>
        PendingConfigsHolder _pendingConfigsHolder;
        /// <summary>
        /// Non-null once Init has run, which is what IsSetup and the double-init guard test.
        /// </summary>
        SbsConfigService _sbsConfigService;
        /// <summary>
        /// Set while a fetch is in flight so FetchConfigs does not start a second one; both promise
        /// callbacks clear it.
        /// </summary>
        bool _isBusyFetching;

        // editing config keys is discouraged, they are hard to migrate if not synced with server
        // add new configs as types to read, handing the type to GetConfig() in all cases is most convenient
        readonly Dictionary<Type, string> CONFIGS = new Dictionary<Type, string>() {
            { typeof(GeneralConfig), "general" },
            { typeof(FeatureFlagsConfig), "feature_flags" },
            { typeof(ExtraShotsConfig), "extra_shots" },
            { typeof(LivesConfig), "lives" },
            { typeof(LivesShopConfig), "lives_shop" },
            { typeof(CoinsShopConfig), "coins_shop" },
            { typeof(BoostShopConfig), "boost_shop" },
            { typeof(ScoringConfig), "scoring" },
            { typeof(alsanor.spiritbubbles.gameplay.config.CompanionsConfig), "companions" },
            { typeof(BalancingGeneralConfig), "balancing_general" },
            { typeof(ContentOverridesConfig), "content_overrides" },
            { typeof(ErrorWhitelistConfig), "error_whitelist" },
            { typeof(DailyChallengeConfig), "daily_challenge" },
            { typeof(NotificationsConfig), "notifications" },
            { typeof(VideoAdsConfig), "video_ads" }
        };

        //
        // public 
        //
        public virtual T GetConfig<T>() where T : IConfig
        {
            // Throws KeyNotFoundException for a type that was never read, such as one missing from
            // CONFIGS or any type when no read has succeeded yet.
            Type type = typeof(T);
            return (T)_configs[type];
        }

        public void Init()
        {
            // A second call only logs a warning and keeps the existing service and configs.
            if (_sbsConfigService != null)
            {
                SBDebug.LogWarning("ConfigService was already initialized");
                return;
            }

            // Starts with an empty live set; if neither read below succeeds it stays empty until a
            // later read is staged and switched in.
            _configs = new Dictionary<Type, object>();
            _pendingConfigsHolder = null;

            var key = SbsEnvironment.CurrentConfigPublicKey;
            _sbsConfigService = Alsanor.Services.SBS.GetConfigService();
            _sbsConfigService.Init(key);

            SBDebug.AddBreadcrumb("CONFIG : READING CONFIGS FROM FILE");
            // A failed read of the cached data clears the cache so the retry reads the bundled
            // copy; if the retry also fails nothing is staged and the switch below does nothing.
            if (ReadConfigs() == false) // invalide local data => try bundled config
            {
                SBDebug.LogWarning("CONFIG : LOCAL DATA CORRUPTED -> SWITCHING TO BUNDLED VERSION");
                _sbsConfigService.ClearConfigsCache();
                ReadConfigs();
            }
            // Applies the staged read immediately, so configs are usable as soon as Init returns,
            // without waiting for the fetch.
            SwitchToPendingConfigs();
            FetchConfigs();
        }

        [Conditional("SPIRIT_BUBBLES_CI")]
        void CI_ForceBundledConfigsCheck()
        {
            // Clearing the cache and setting BundledOnly makes later reads use bundled data only;
            // calls are compiled out unless SPIRIT_BUBBLES_CI is defined.
            if (DebugOptions.Instance.forceBundledConfigs)
            {
                SBDebug.AddBreadcrumb("CONFIG : BUNDLED CONFIGS ONLY");
                _sbsConfigService.ClearConfigsCache();
                _sbsConfigService.BundledOnly = true;
            }
        }

        [Conditional("SPIRIT_BUBBLES_CI")]
        public void CI_OverrideABTests()
        {
            string abTestGroups = null;
            if (!string.IsNullOrEmpty(abTestGroups))
            {
                _sbsConfigService.ReloadConfigs(abTestGroups);
                ReadConfigs();
            }
        }

        bool ReadConfigs()
        {
            var success = true;
            var configs = new Dictionary<Type, object>();

            // Every registered type must be found and mapped for the result to be staged; any
            // failure leaves the previous staged state untouched.
            foreach (var type in CONFIGS.Keys)
            {
                try
                {
                    // The raw config is serialized back to JSON text and mapped onto the
                    // registered class, so the JSON shape must match that class's public members.
                    var config = _sbsConfigService.GetConfig(CONFIGS[type]);

                    if (config != null)
                    {
                        var serialized = JSON.Serialize(config, false, 1, ' ');
                        var data = JsonMapper.ToObject(serialized, type);
                        if (data != null)
                        {
                            configs[type] = data;
                        }
                        else
                        {
                            SBDebug.LogError("CONFIG : COULD NOT MAP CONFIG TO CLASS", type.ToString());
                            success = false;
                        }
                    }
                    else
                    {
                        SBDebug.LogError("CONFIG : CONFIG NOT FOUND", type.ToString());
                        success = false;
                        // A missing section ends the loop, so later types are neither read nor
                        // logged; mapping failures and exceptions instead move on to the next
                        // type.
                        break;
                    }
                }
                catch (Exception e)
                {
                    SBDebug.LogError("CONFIG : CONFIG NOT FOUND", type + " : " + e.ToString());
                    success = false;
                }
            }

            if (success)
            {
                // Staged, not applied: the new configs and their A/B groups only go live on
                // SwitchToPendingConfigs.
                _pendingConfigsHolder = new PendingConfigsHolder();
                _pendingConfigsHolder.configs = configs;
                _pendingConfigsHolder.abTestGroups = _sbsConfigService.abTesting.abTestGroups;
            }
            else
            {
                SBDebug.LogError("CONFIG : COULD NOT READ CONFIG");
            }

            return success;
        }


        [Conditional("UNITY_EDITOR")]
        public void ReloadAllConfigsFromDisk()
        {
            // Drops the cache, rereads and applies at once instead of waiting for the next switch
            // point; calls exist only in editor builds.
            _sbsConfigService.ClearConfigsCache();
            ReadConfigs();
            SwitchToPendingConfigs();
        }

        public bool IsFetching()
        {
            return _isBusyFetching;
        }

        public virtual bool IsSetup()
        {
            return _sbsConfigService != null;
        }

        public void SwitchToPendingConfigs()
        {
            // Does nothing when no read has been staged since the last switch.
            if (_pendingConfigsHolder != null)
            {
                SBDebug.AddBreadcrumb("SWITCHING CONFIGS");
                _configs = _pendingConfigsHolder.configs;

                try
                {
                    // A failure to set the tracking groups is logged and does not undo the switch;
                    // the configs are already live at this point.
                    Tracking.abTestGroups = _pendingConfigsHolder.abTestGroups;
                }
                catch (Exception e)
                {
                    SBDebug.LogError(e);
                }

                // Clearing the holder means each staged read is applied only once.
                _pendingConfigsHolder = null;
            }
        }

        public void FetchConfigs()
        {
            // Ignored before Init and while a fetch is in flight, so at most one fetch runs at a
            // time.
            if (_sbsConfigService == null || _isBusyFetching)
            {
                return;
            }

            _isBusyFetching = true;
            SBDebug.AddBreadcrumb("CONFIG : CHECKING FOR NEW CONFIG ...");

            // Success stages a new read but never switches it in; it becomes live on the next
            // SwitchToPendingConfigs call.
            Promises.Promise<SbsConfigLoader.FetchResult>.Fulfilled success = (obj) =>
            {
                SbsConfigLoader.FetchResult result = obj;
                switch (result)
                {
                    case SbsConfigLoader.FetchResult.Success:
                        // The time is recorded before reading, so a fetch counts as recent even if
                        // its data then fails to map.
                        MarkSuccessfulFetchTime();
                        if (ReadConfigs())
                        {
                            SBDebug.AddBreadcrumb("CONFIG : FETCHED NEW CONFIG");
                        }
                        else
                        {
                            // Clearing the cache makes later reads fall back to bundled data
                            // instead of rereading the download that failed to map.
                            _sbsConfigService.ClearConfigsCache(); // server broke its promise, remove junk
                            SBDebug.AddBreadcrumb("CONFIG : FAILED TO READ IN SERVER CONFIG");
                        }
                        break;
                    case SbsConfigLoader.FetchResult.NotModified:
                        // NotModified also counts as a successful fetch, since the cached config
                        // is still current.
                        MarkSuccessfulFetchTime();
                        SBDebug.AddBreadcrumb("CONFIG : CONFIG NOT MODIFIED");
                        break;
                    // Rejected and Failed leave the timestamp unchanged, so
                    // ConfigServiceSwitchAndFetchCommand may wait for configs on a later run.
                    case SbsConfigLoader.FetchResult.Rejected:
                        SBDebug.AddBreadcrumb("CONFIG : SERVER CONFIG INVALID -> REJECTED");
                        break;
                    case SbsConfigLoader.FetchResult.Failed:
                        SBDebug.AddBreadcrumb("CONFIG : FAILED TO FETCH CONFIG [1]");
                        break;
                }
                _isBusyFetching = false;
            };
            Promises.Promise<SbsConfigLoader.FetchResult>.Failed failed = (error) =>
            {
                SBDebug.AddBreadcrumb("CONFIG : SBS CONFIG SERVICE FETCH ALL EXCEPTION = " + error.Message);
                SBDebug.AddBreadcrumb("CONFIG : FAILED TO FETCH CONFIG [2]");
                _isBusyFetching = false;
            };

            // IsConfigServiceValidationCorrect is passed as the check applied to downloaded data.
            _sbsConfigService.FetchAsync(IsConfigServiceValidationCorrect).QueueOnMainThread(success, failed);
        }

        public DateTime TimeOfLastSuccessfulFetch()
        {
            // Reports DateTime.MinValue when no fetch has succeeded or the stored text does not
            // parse, which makes the time since the last fetch very large.
            if (!PlayerPrefs.HasKey(PLAYER_PREFS_CONFIG_FETCH_TIMESTAMP))
            {
                return DateTime.MinValue;
            }
            string saveTimestampString = PlayerPrefs.GetString(PLAYER_PREFS_CONFIG_FETCH_TIMESTAMP);
            DateTime timeStamp = DateTime.MinValue;
            DateTime.TryParse(saveTimestampString, out timeStamp);
            return timeStamp;
        }

        private void MarkSuccessfulFetchTime()
        {
            // Written as UTC to match the DateTime.UtcNow that callers compare it against, and
            // saved at once so the value survives until the next run.
            string nowString = DateTime.UtcNow.ToString();
            PlayerPrefs.SetString(PLAYER_PREFS_CONFIG_FETCH_TIMESTAMP, nowString);
            PlayerPrefs.Save();
        }

        public static void ResetSuccessfulFetchTime()
        {
            // Without the key TimeOfLastSuccessfulFetch reports MinValue, as if no fetch had ever
            // succeeded.
            PlayerPrefs.DeleteKey(PLAYER_PREFS_CONFIG_FETCH_TIMESTAMP);
            PlayerPrefs.Save();
        }

        [Conditional("SPIRIT_BUBBLES_CI")]
        public void CI_GetAbTests(ref List<SbsAbTestConfig> abTests)
        {
            abTests = _sbsConfigService.GetApplicableAbTests();
        }

        [Conditional("SPIRIT_BUBBLES_CI")]
        public void CI_GetCurrentAbGroups(ref string abTestGroups)
        {
            abTestGroups = _sbsConfigService.abTesting.abTestGroups;
        }

        [Conditional("SPIRIT_BUBBLES_CI")]
        static void CI_GetAbPinning(ref string abPinning)
        {
            abPinning = PlayerPrefs.GetString(PLAYER_PREFS_AB_PINNING_KEY, string.Empty);
        }

        [Conditional("SPIRIT_BUBBLES_CI")]
        public static void CI_SetAbPinning(string abTestGroups)
        {
            PlayerPrefs.SetString(PLAYER_PREFS_AB_PINNING_KEY, abTestGroups);
            PlayerPrefs.Save();
        }


        //
        // private
        //
        bool IsConfigServiceValidationCorrect(Alsanor.Foundation.Json.JSONNode data)
        {
            // Accepts data only if it has a config root holding a key for every section in
            // CONFIGS; the first missing key is logged and rejects the whole download, while extra
            // keys are allowed.
            if (data.HasKey("config") == false)
            {
                SBDebug.LogWarning("Config is missing root key \"config\"");
                return false;
            }
            else
            {
                Alsanor.Foundation.Json.JSONNode configRoot = data["config"];

                foreach (var type in CONFIGS.Keys)
                {
                    if (configRoot.HasKey(CONFIGS[type]) == false)
                    {
                        SBDebug.LogWarning("Config is missing key", CONFIGS[type]);
                        return false;
                    }
                }
            }
            return true;
        }
    }
}
