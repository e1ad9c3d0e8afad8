/*
 * Keeps developer switches as one JSON object in PlayerPrefs, loaded on first access and rewritten
 * whole on each change. String keys name public fields, which are read and written through
 * reflection. Feature flag overrides pair two FeatureFlagsConfig copies, so each flag is off,
 * forced on, or forced off.
 */
using System.Collections.Generic;
using System.Reflection;
using Alsanor.LitJSON;
using UnityEngine;

namespace alsanor.spiritbubbles.application
{
	/// <summary>
	/// Three override states for one feature flag, stored as a pair of booleans.
	/// </summary>
	public enum FeatureFlagOverrideValue
	{
		Off,
		ForceEnabled,
		ForceDisabled
	}

	// Developer switches, kept in PlayerPrefs; all off unless set from the debug dialogs.
	public class DebugOptions
	{
		private const string PLAYER_PREFS_DEBUG_OPTIONS = "PLAYER_PREFS_DEBUG_OPTIONS";
		private static DebugOptions _instance;

		public bool dontUseLives;
		public bool infiniteShots;
		public bool deterministicColorGroups;
		public bool instantNotifications;
		public bool forceBundledConfigs;
		public List<string> tutorialsToIgnore = new List<string>();
		public FeatureFlagsConfig featureFlagsOverrideEnable = new FeatureFlagsConfig();
		public FeatureFlagsConfig featureFlagsOverrideDisable = new FeatureFlagsConfig();

		public static DebugOptions Instance
		{
			get
			{
				if (_instance == null)
				{
					string json = PlayerPrefs.GetString(PLAYER_PREFS_DEBUG_OPTIONS);
					// Missing or empty prefs, or JSON that maps to null, fall back to fresh
					// defaults; the instance is then kept for the rest of the process.
					_instance = string.IsNullOrEmpty(json) ? null : JsonMapper.ToObject<DebugOptions>(json);
					if (_instance == null)
					{
						_instance = new DebugOptions();
					}
				}
				return _instance;
			}
		}

		/// <summary>
		/// Reads a field by name, e.g. Get&lt;bool&gt;("infiniteShots"); an unknown name logs an
		/// error and returns default(T), false for bool, and a T that doesn't match the field's
		/// type throws on the cast.
		/// </summary>
		public static T Get<T>(string key)
		{
			FieldInfo field = GetField(typeof(DebugOptions), key);
			return field != null ? (T)field.GetValue(Instance) : default(T);
		}

		/// <summary>
		/// Saves at once; an unknown key changes nothing and saves nothing.
		/// </summary>
		public static void Set<T>(string key, T value)
		{
			FieldInfo field = GetField(typeof(DebugOptions), key);
			if (field != null)
			{
				field.SetValue(Instance, value);
				Save();
			}
		}

		public static FeatureFlagOverrideValue GetFeatureFlagOverride(string key)
		{
			FieldInfo field = GetField(typeof(FeatureFlagsConfig), key);
			if (field == null)
			{
				return FeatureFlagOverrideValue.Off;
			}
			// The enable copy is checked first, so if both copies hold true the flag reads as
			// ForceEnabled.
			if ((bool)field.GetValue(Instance.featureFlagsOverrideEnable))
			{
				return FeatureFlagOverrideValue.ForceEnabled;
			}
			if ((bool)field.GetValue(Instance.featureFlagsOverrideDisable))
			{
				return FeatureFlagOverrideValue.ForceDisabled;
			}
			return FeatureFlagOverrideValue.Off;
		}

		public static void SetFeatureFlagOverride(string key, FeatureFlagOverrideValue value)
		{
			FieldInfo field = GetField(typeof(FeatureFlagsConfig), key);
			if (field != null)
			{
				// Both copies are written every time, so they never both hold true; Off clears the
				// flag in each.
				field.SetValue(Instance.featureFlagsOverrideEnable, value == FeatureFlagOverrideValue.ForceEnabled);
				field.SetValue(Instance.featureFlagsOverrideDisable, value == FeatureFlagOverrideValue.ForceDisabled);
				Save();
			}
		}

		private static FieldInfo GetField(System.Type type, string key)
		{
			// Only public instance fields match, and the name must match exactly.
			FieldInfo field = type.GetField(key, BindingFlags.Public | BindingFlags.Instance);
			if (field == null)
			{
				SBDebug.LogError("Unknown debug option", key);
			}
			return field;
		}

		private static void Save()
		{
			PlayerPrefs.SetString(PLAYER_PREFS_DEBUG_OPTIONS, JsonMapper.ToJson(Instance));
			PlayerPrefs.Save();
		}
	}
}
