/*
 * Keeps per-reason notification opt-outs in memory and stores them as JSON in one PlayerPrefs
 * entry. Init loads the stored settings and must run before the getter or setter, and each change
 * is saved at once.
 */
using System;
using System.Collections.Generic;
using Alsanor.LitJSON;

namespace alsanor.spiritbubbles.application
{
	public class UserSettingsService : IUserSettingsService
	{
		[Serializable]
		public class UserSettingsSerialized
		{
			public Dictionary<string, bool> notificationOptOuts = new Dictionary<string, bool>();
		}

		private const string PLAYER_PREFS_USER_SETTINGS = "PLAYER_PREFS_USER_SETTINGS";

		private UserSettingsSerialized _userSettings;

		public void Init()
		{
			Load();
		}

		public bool GetNotificationOptOutFor(NotificationReason reason)
		{
			// Keys are enum names, so a reason with no stored entry reads as not opted out, and
			// renaming an enum member loses its saved choice.
			string key = reason.ToString();
			return _userSettings.notificationOptOuts.ContainsKey(key) && _userSettings.notificationOptOuts[key];
		}

		public void SetNotificationOptOutFor(NotificationReason reason, bool status)
		{
			string key = reason.ToString();
			_userSettings.notificationOptOuts[key] = status;
			Save();
		}

		private void Load()
		{
			string json = UnityEngine.PlayerPrefs.GetString("PLAYER_PREFS_USER_SETTINGS");
			_userSettings = JsonMapper.ToObject<UserSettingsSerialized>(json);
			if (_userSettings == null)
			{
				_userSettings = new UserSettingsSerialized();
			}
		}

		private void Save()
		{
			if (_userSettings != null)
			{
				string value = JsonMapper.ToJson(_userSettings);
				UnityEngine.PlayerPrefs.SetString("PLAYER_PREFS_USER_SETTINGS", value);
				UnityEngine.PlayerPrefs.Save();
			}
		}
	}
}
