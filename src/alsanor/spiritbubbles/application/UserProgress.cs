/*
 * Keeps the player's world, city, tutorial and shared inventory progress and moves it between
 * memory, local files, a PlayerPrefs backup and the remote data service. LocalUserDataService
 * writes each model to signed file storage and to a PlayerPrefs copy, and loads from the file
 * first, then the backup, then creates fresh data. RemoteUserDataService plugs UserProgress into
 * the generic remote service by naming the bucket, reading and writing the model and merging local
 * with server copies. UserProgress serializes at format version 4, upgrades older data through
 * chained migrations and merges two copies by priority or field by field.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Alsanor.LitJSON;
using Alsanor.Services.Core.Data;
using alsanor.spiritbubbles.city;
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.application
{
	public class RemoteUserDataService : RemoteDataService<UserProgress>
	{
		[Inject]
		public UserDataModel _userDataModel
		{
			private get;
			set;
		}

		/// <summary>
		/// Bucket under which progress is stored remotely; changing it points at different remote
		/// data.
		/// </summary>
		protected override string SbsBucketName
		{
			get
			{
				return "user_progress";
			}
		}

		protected override UserProgress LocalData
		{
			get
			{
				return _userDataModel.progress;
			}
			set
			{
				_userDataModel.progress = value;
			}
		}

		protected override bool IsDataNewerThanSupported(ISbsData sbsData)
		{
			return UserProgress.IsSbsDataNewerThanSupported(sbsData);
		}

		protected override UserProgress DataFromSbsData(ISbsData sbsData)
		{
			return UserProgress.FromSbsData(sbsData);
		}

		/// <summary>
		/// When the server holds a format this build cannot read, the local copy is kept as is;
		/// otherwise both are decoded, merged and re-encoded at the current format.
		/// </summary>
		protected override ISbsData MergeLocalDataWithPendingServerData(ISbsData myData, ISbsData serverData)
		{
			if (IsDataNewerThanSupported(serverData))
			{
				return myData;
			}
			UserProgress localProgress = UserProgress.FromSbsData(myData);
			UserProgress remoteProgress = UserProgress.FromSbsData(serverData);
			UserProgress userProgress = UserProgress.Merge(localProgress, remoteProgress);
			return userProgress.ToSbsData();
		}

		/// <summary>
		/// The opposite choice to the method above: a server copy in a newer format wins unchanged,
		/// so this build never overwrites it. After a merge it also sets the inherited
		/// unmerged-data flag, leaving its handling to the base service.
		/// </summary>
		protected override ISbsData WriteDataMergeHandler(ISbsData myData, ISbsData serverData)
		{
			if (IsDataNewerThanSupported(serverData))
			{
				return serverData;
			}
			UserProgress localProgress = UserProgress.FromSbsData(myData);
			UserProgress remoteProgress = UserProgress.FromSbsData(serverData);
			UserProgress userProgress = UserProgress.Merge(localProgress, remoteProgress);
			_doesServerHaveUnmergedData = true;
			return userProgress.ToSbsData();
		}
	}
	/// <summary>
	/// Init must run before any save or load, because the store is only created there; the load
	/// methods replace the model's inventory or progress.
	/// </summary>
	public class LocalUserDataService
	{
		private const string PLAYER_PREFS_PREFIX = "PPBACKUP_";

		private Alsanor.Services.Core.Storage.ISbsStorage _localStore;

		private bool _isSetup;

		[Inject]
		public UserDataModel _userDataModel
		{
			private get;
			set;
		}

		[Inject]
		public CommandFactory _commandFactory
		{
			private get;
			set;
		}

		/// <summary>
		/// Later calls keep the first store. Files go under the persistent data path, wrapped in
		/// signed storage.
		/// </summary>
		public void Init()
		{
			if (!_isSetup)
			{
				Alsanor.Services.Core.Storage.SbsBasePathStorage store = new Alsanor.Services.Core.Storage.SbsBasePathStorage(Alsanor.ThreadSafe.Unity3D.Paths.PersistentDataPath, new Alsanor.Services.Core.Storage.SbsFileStorage());
				_localStore = new Alsanor.Services.Core.Storage.SbsSignedStorage(store, "STORAGE_SIGNING_SECRET_PLACEHOLDER");
				_isSetup = true;
			}
		}

		/// <summary>
		/// Writes the inventory twice, to signed file storage and as a serialized copy under a
		/// PlayerPrefs key that LoadInventory falls back to. A null inventory is only logged.
		/// </summary>
		public void SaveInventory()
		{
			if (_userDataModel.inventory != null)
			{
				JsonSerializedSBSData jsonSerializedSBSData = _userDataModel.inventory.ToSbsData();
				_localStore.Save("user_inventory", jsonSerializedSBSData.Data, jsonSerializedSBSData.FormatVersion);
				UnityEngine.PlayerPrefs.SetString("PPBACKUP_user_inventory", jsonSerializedSBSData.Serialize());
				UnityEngine.PlayerPrefs.Save();
			}
			else
			{
				SBDebug.LogWarning("Trying to write null inventory");
			}
		}

		/// <summary>
		/// Same two-place write as the inventory, under the progress keys.
		/// </summary>
		public void SaveProgress()
		{
			if (_userDataModel.progress != null)
			{
				JsonSerializedSBSData jsonSerializedSBSData = _userDataModel.progress.ToSbsData();
				_localStore.Save("user_progress", jsonSerializedSBSData.Data, jsonSerializedSBSData.FormatVersion);
				UnityEngine.PlayerPrefs.SetString("PPBACKUP_user_progress", jsonSerializedSBSData.Serialize());
				UnityEngine.PlayerPrefs.Save();
			}
			else
			{
				SBDebug.LogWarning("Trying to write null progress");
			}
		}

		/// <summary>
		/// Load order is the signed file, then the PlayerPrefs backup, then a new inventory created
		/// by command when neither has data. Too-new data still reaches FromSbsData, which throws
		/// instead of falling back.
		/// </summary>
		public void LoadInventory()
		{
			ISbsData sbsData = _localStore.Load("user_inventory");
			if (sbsData == null || sbsData.Data == null)
			{
				string text = UnityEngine.PlayerPrefs.GetString("PPBACKUP_user_inventory");
				if (!string.IsNullOrEmpty(text))
				{
					sbsData = JsonSerializedSBSData.Deserialize(text);
					SBDebug.LogWarning("Using PlayerPrefs backup for inventory");
				}
			}
			if (sbsData == null || sbsData.Data == null)
			{
				_commandFactory.Get<CreateNewUserInventoryCommand>().Execute();
			}
			else
			{
				_userDataModel.inventory = UserInventory.FromSbsData(sbsData);
			}
		}

		/// <summary>
		/// Mirrors LoadInventory for progress, creating fresh progress when neither source has
		/// data.
		/// </summary>
		public void LoadProgress()
		{
			ISbsData sbsData = _localStore.Load("user_progress");
			if (sbsData == null || sbsData.Data == null)
			{
				string text = UnityEngine.PlayerPrefs.GetString("PPBACKUP_user_progress");
				if (!string.IsNullOrEmpty(text))
				{
					sbsData = JsonSerializedSBSData.Deserialize(text);
					SBDebug.LogWarning("Using PlayerPrefs backup for progress");
				}
			}
			if (sbsData == null || sbsData.Data == null)
			{
				_commandFactory.Get<CreateNewUserProgressCommand>().Execute();
			}
			else
			{
				_userDataModel.progress = UserProgress.FromSbsData(sbsData);
			}
		}

		/// <summary>
		/// Calls are compiled out unless the SPIRIT_BUBBLES_CI symbol is defined; clears both the
		/// files and the backups.
		/// </summary>
		[Conditional("SPIRIT_BUBBLES_CI")]
		public void CI_Reset()
		{
			_localStore.Delete("user_inventory");
			_localStore.Delete("user_progress");
			UnityEngine.PlayerPrefs.DeleteKey("PPBACKUP_user_inventory");
			UnityEngine.PlayerPrefs.DeleteKey("PPBACKUP_user_progress");
		}
	}
	/// <summary>
	/// Serialized as a whole to JSON, so every public field is part of the stored format.
	/// </summary>
	[Serializable]
	public class UserProgress : ISbsDataSerializable
	{
		private static class FormatVersion
		{
			public const int NUMBER = 4;
		}

		/// <summary>
		/// Decides merges outright: the copy with the higher value replaces the other wholesale,
		/// and only equal values merge field by field.
		/// </summary>
		public int priorityInMerge;

		public WorldProgress worldProgress = new WorldProgress();

		/// <summary>
		/// Keyed by city index as a string, e.g. city 3 under "3".
		/// </summary>
		public Dictionary<string, CityProgress> cityProgresses = new Dictionary<string, CityProgress>();

		public TutorialsProgress tutorialsProgress = new TutorialsProgress();

		public SharedInventory sharedInventory = new SharedInventory();

		public CityProgress GetCurrentCityProgress()
		{
			return GetCityProgress(worldProgress.currentCity);
		}

		/// <summary>
		/// Creates and stores an empty entry when the city is missing, so even read paths such as
		/// GetMaxTierPath add entries.
		/// </summary>
		public CityProgress GetCityProgress(int cityIndex)
		{
			string key = cityIndex.ToString();
			if (!cityProgresses.ContainsKey(key))
			{
				cityProgresses[key] = new CityProgress();
			}
			return cityProgresses[key];
		}

		/// <summary>
		/// Looks in the highest unlocked city first and falls back one city when that gives no
		/// valid path, e.g. a newly unlocked city with no level progress yet. With one city
		/// unlocked there is no fallback, and an invalid default may be returned.
		/// </summary>
		public TierPath GetMaxTierPath()
		{
			int citiesUnlocked = worldProgress.citiesUnlocked;
			TierPath maxTierPathInCity = GetMaxTierPathInCity(citiesUnlocked);
			if (!maxTierPathInCity.IsValid() && citiesUnlocked > 1)
			{
				maxTierPathInCity = GetMaxTierPathInCity(citiesUnlocked - 1);
			}
			return maxTierPathInCity;
		}

		/// <summary>
		/// Scans branch 1 only, from the level number equal to the stored level count down to 1,
		/// and returns the first level with progress together with its highest beaten tier. E.g. 5
		/// stored levels tries 5, 4, 3, 2, 1. An empty city returns the default path.
		/// </summary>
		private TierPath GetMaxTierPathInCity(int cityIndex)
		{
			CityProgress cityProgress = GetCityProgress(cityIndex);
			int count = cityProgress.levelsProgress.Count;
			TierPath result = default(TierPath);
			for (int num = count; num >= 1; num--)
			{
				NodePath nodePath = new NodePath(cityIndex, 1, num);
				LevelProgress levelProgress = cityProgress.GetLevelProgress(nodePath);
				if (levelProgress != null)
				{
					result = new TierPath(nodePath, levelProgress.highestBeatenTier);
					break;
				}
			}
			return result;
		}

		/// <summary>
		/// Adds the name only once, so the list behaves as a set.
		/// </summary>
		public void UnlockFeature(string feature)
		{
			if (!tutorialsProgress.featuresUnlocked.Contains(feature))
			{
				tutorialsProgress.featuresUnlocked.Add(feature);
			}
		}

		public bool IsFeatureUnlocked(string feature)
		{
			return tutorialsProgress.featuresUnlocked.Contains(feature);
		}

		public void CompleteTutorial(string tutorial)
		{
			if (!tutorialsProgress.tutorialsCompleted.Contains(tutorial))
			{
				tutorialsProgress.tutorialsCompleted.Add(tutorial);
			}
		}

		public bool IsTutorialCompleted(string tutorial)
		{
			return tutorialsProgress.tutorialsCompleted.Contains(tutorial);
		}

		public JsonSerializedSBSData ToSbsData()
		{
			return new JsonSerializedSBSData(JsonMapper.ToJson(this), 4);
		}

		/// <summary>
		/// Versions above 4 cannot be read by this build; callers use this check to leave such data
		/// untouched.
		/// </summary>
		public static bool IsSbsDataNewerThanSupported(ISbsData sbsData)
		{
			return 4 < sbsData.FormatVersion;
		}

		/// <summary>
		/// Throws for null input, a null payload or a version above 4; older versions are upgraded
		/// by ApplyMigrations after the JSON is read.
		/// </summary>
		public static UserProgress FromSbsData(ISbsData sbsData)
		{
			if (sbsData == null)
			{
				throw new UnityEngine.UnityException("sbsData was null");
			}
			if (sbsData.Data == null)
			{
				throw new UnityEngine.UnityException("sbsData.Data was null");
			}
			if (4 < sbsData.FormatVersion)
			{
				throw new UnityEngine.UnityException("FormatVersion of foreign UserProgress was higher.");
			}
			UserProgress userProgress = JsonMapper.ToObject<UserProgress>(sbsData.Data);
			if (userProgress == null)
			{
				throw new UnityEngine.UnityException("Could not load user progress");
			}
			ApplyMigrations(sbsData.FormatVersion, userProgress);
			UserProgress result = userProgress;
			return result;
		}

		/// <summary>
		/// Runs migrations in list order, each only when its source version equals the version
		/// reached so far, and then advances to its target. The list must stay in chain order: e.g.
		/// if the steps were 1 to 2, 2 to 3 and 3 to 4, data at version 2 skips the first and runs
		/// the other two, while version 4 data runs none.
		/// </summary>
		public static void ApplyMigrations(int dataFormatVersion, UserProgress data)
		{
			List<BaseMigration<UserProgress>> list = new List<BaseMigration<UserProgress>>();
			list.Add(new MigrateProgressForNewSanFrancisco());
			list.Add(new MigrateProgressForSFFactoriesAndCitiesUnlocked());
			list.Add(new MigrateGameFeaturesToTutorials());
			List<BaseMigration<UserProgress>> list2 = list;
			int num = dataFormatVersion;
			foreach (BaseMigration<UserProgress> item in list2)
			{
				if (item.FromFormatVersion == num)
				{
					item.Execute(data);
					num = item.ToFormatVersion;
				}
			}
		}

		/// <summary>
		/// When priorities differ it returns one of the inputs itself, not a copy. On a tie it
		/// builds a new object: unlocked cities and current city each take the larger value, the
		/// two string lists become unions without duplicates, city entries are combined with
		/// CityProgress.Merge, and the shared inventory merges by its own rule.
		/// </summary>
		public static UserProgress Merge(UserProgress localProgress, UserProgress remoteProgress)
		{
			if (localProgress.priorityInMerge > remoteProgress.priorityInMerge)
			{
				return localProgress;
			}
			if (localProgress.priorityInMerge < remoteProgress.priorityInMerge)
			{
				return remoteProgress;
			}
			UserProgress userProgress = new UserProgress();
			userProgress.priorityInMerge = localProgress.priorityInMerge;
			userProgress.worldProgress.citiesUnlocked = UnityEngine.Mathf.Max(localProgress.worldProgress.citiesUnlocked, remoteProgress.worldProgress.citiesUnlocked);
			// Taken independently of citiesUnlocked; e.g. local current 2 and remote current 3
			// gives 3.
			userProgress.worldProgress.currentCity = UnityEngine.Mathf.Max(localProgress.worldProgress.currentCity, remoteProgress.worldProgress.currentCity);
			userProgress.tutorialsProgress.featuresUnlocked = CollectionsMergeHelper.MergeWithoutDuplicates(localProgress.tutorialsProgress.featuresUnlocked, remoteProgress.tutorialsProgress.featuresUnlocked);
			userProgress.tutorialsProgress.tutorialsCompleted = CollectionsMergeHelper.MergeWithoutDuplicates(localProgress.tutorialsProgress.tutorialsCompleted, remoteProgress.tutorialsProgress.tutorialsCompleted);
			userProgress.cityProgresses = CollectionsMergeHelper.MergeWithoutConflictHandling(localProgress.cityProgresses, remoteProgress.cityProgresses, CityProgress.Merge);
			userProgress.sharedInventory = SharedInventory.Merge(localProgress.sharedInventory, remoteProgress.sharedInventory);
			return userProgress;
		}

		[Conditional("SPIRIT_BUBBLES_CI")]
		public void CI_DumpDebugInfo()
		{
			string text = string.Empty;
			text = text + "Cities open:" + worldProgress.citiesUnlocked + "\n";
			text = text + "Current city:" + worldProgress.currentCity + "\n";
			foreach (KeyValuePair<string, CityProgress> cityProgress in cityProgresses)
			{
				text = text + "City: " + cityProgress.Key + " : ";
				text += cityProgress.Value.ToString();
			}
		}
	}
	/// <summary>
	/// Both values start at 1, so new progress begins in the first city with one city unlocked.
	/// </summary>
	[Serializable]
	public class WorldProgress
	{
		public int currentCity = 1;

		public int citiesUnlocked = 1;
	}
	[Serializable]
	public class TutorialsProgress
	{
		public List<string> featuresUnlocked = new List<string>();

		public List<string> tutorialsCompleted = new List<string>();

		public List<Deprecated_GameFeatureType> unlockedFeatures = new List<Deprecated_GameFeatureType>();
	}
}
