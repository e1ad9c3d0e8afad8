/*
 * Loads a LevelConfig into result, either by decoding a prefixed JSON string or through the
 * current city content loader. When the level name override is enabled, it replaces the name first
 * and may itself be such a string. Shot count and objective goal overrides are patched only into
 * configs loaded from content.
 */
using System;
using System.Text;
using UnityEngine;
using alsanor.spiritbubbles.application;
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.gameplay
{
	using LitJson = Alsanor.LitJSON;
	using config;

	public class LoadLevelConfigCommand : BaseAsyncCommand
	{
		[Inject]
		public ContentService _contentService {private get; set;}

		public LevelConfig result;

		public Coroutine ExecuteAsync(string levelName, LevelTierOverrides overrides)
		{
			return StartCoroutine(Run(levelName, overrides));
		}

		public const string JSON_PREFIX = "!!!JSON:";

		private System.Collections.IEnumerator Run(string levelName, LevelTierOverrides overrides)
		{
			bool isPatchingName = overrides.levelName.isEnabled;
			if (isPatchingName)
			{
				string levelNamePatchValue = overrides.levelName.value;
				string breadcrumbMessage = levelNamePatchValue;
				// The breadcrumb logs a placeholder instead of the encoded level string.
				if (levelNamePatchValue.StartsWith(LoadLevelConfigCommand.JSON_PREFIX))
				{
					breadcrumbMessage = "JSON encoded level";
				}
				SBDebug.AddBreadcrumb("Patching level " + levelName + " to " + breadcrumbMessage);
				levelName = levelNamePatchValue;
			}

			bool canLoadRawJsonFromString = levelName.StartsWith(JSON_PREFIX);
			if (canLoadRawJsonFromString)
			{
				string prefixStrippedLevelName = levelName.Replace(JSON_PREFIX, string.Empty);
				// Maps URL-safe Base64 characters back to the standard ones before decoding; the
				// decoded bytes are read as UTF-8 JSON.
				string base64 = prefixStrippedLevelName.Replace('-', '+').Replace('_', '/');
				byte[] decodedBytes = Convert.FromBase64String(base64);
				string json = Encoding.UTF8.GetString(decodedBytes);

				result = LitJson.JsonMapper.ToObject<LevelConfig>(json);
				// Returns here, so PatchOverrides is not applied to JSON levels.
				yield break;
			}

			IAssetLoadOperation<LevelConfig> loadOperation = _contentService.GetCurrentCityContentLoader()
			                                                                .LoadLevelConfig(levelName);
			yield return loadOperation.Await();

			LevelConfig levelConfig = loadOperation.GetResult();
			PatchOverrides(levelConfig, overrides);
			result = levelConfig;
		}

		/// <summary>
		/// Each override is copied into the config only when enabled: numberOfShots enabled with 25
		/// sets 25 shots. Disabled overrides keep the config's values.
		/// </summary>
		public static void PatchOverrides(LevelConfig levelConfig, LevelTierOverrides overrides)
		{
			if (overrides.numberOfShots.isEnabled)
			{
				levelConfig.numberOfShots = overrides.numberOfShots.value;
			}
			if (overrides.objectiveGoal.isEnabled)
			{
				levelConfig.objectiveGoal = overrides.objectiveGoal.value;
			}
		}
	}
}
