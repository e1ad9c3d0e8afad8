/*
 * Applies pending commands from the shared command bucket to the player's state and records the
 * outcome on each command. ConsumeCommandBucketCommand walks the bucket, skips commands already
 * stamped with a completion time, maps each remaining one by name to a per-type consumer from
 * CommandFactory, and saves the bucket once at the end. Each consumer derives from
 * BaseConsumeSbsCommand<T>, which checks the type, parses the JSON argument into T, runs the
 * subclass's ExecuteInternal, then writes completed_at, result and success back onto the same
 * SbsCommandData object. Most consumers change UserDataModel and run SaveUserDataCommand
 * themselves, so user data and the bucket are saved separately.
 */
using alsanor.spiritbubbles.foundation;
using Alsanor.LitJSON;

namespace alsanor.spiritbubbles.application
{
    public class ConsumeCommandBucketCommand : BaseCommand
    {
        [Inject]
        public CommandBucketModel _commandBucketModel { private get; set; }

        [Inject]
        public CommandFactory _commandFactory { private get; set; }

        /// <summary>
        /// The bucket save runs after the loop, so completion stamps set during the pass reach
        /// storage only when the whole loop finishes; if a consumer throws, stamps from this pass
        /// stay unsaved while user data saved by earlier consumers is already written.
        /// </summary>
        public void Execute()
        {
            SBDebug.AddBreadcrumb("Processing command bucket");
            // _commandBucketModel.commands must already be set, as CreateNewCommandBucketCommand
            // does with an empty bucket; a null value throws here.
            foreach (var sbsCommand in _commandBucketModel.commands.list)
            {
                // Consumed means completed_at > 0, which CompleteCommand sets on success and
                // failure alike, so a failed command is not retried on a later pass.
                if (!sbsCommand.WasConsumed())
                {
                    ConsumeSbsCommand(sbsCommand);
                }
            }

            _commandFactory.Get<SaveCommandBucketCommand>().Execute();
        }

        private void ConsumeSbsCommand(SbsCommandData sbsCommand) {
            SBDebug.AddBreadcrumb("Executing SBS Command: " + sbsCommand.name);

            // Dispatch uses the name-to-type mapping in SbsCommandData.GetCommandType; each
            // consumer checks the type again against its own Type before doing anything.
            switch (sbsCommand.GetCommandType()) {
              case SbsCommandType.AddMessage:
                _commandFactory.Get<ConsumeAddMessageSbsCommand>().Execute(sbsCommand);
                break;
              case SbsCommandType.AddCoins:
                _commandFactory.Get<ConsumeAddCoinsSbsCommand>().Execute(sbsCommand);
                break;
              case SbsCommandType.SetLives:
                _commandFactory.Get<ConsumeSetLivesSbsCommand>().Execute(sbsCommand);
                break;
              case SbsCommandType.AddLives:
                _commandFactory.Get<ConsumeAddLivesSbsCommand>().Execute(sbsCommand);
                break;
              case SbsCommandType.UnlockLevel:
                _commandFactory.Get<ConsumeUnlockLevelSbsCommand>().Execute(sbsCommand);
                break;
              case SbsCommandType.ResetPlayer:
                _commandFactory.Get<ConsumeResetProgressSbsCommand>().Execute(sbsCommand);
                break;
              case SbsCommandType.AddResource:
                _commandFactory.Get<ConsumeAddResourceSbsCommand>().Execute(sbsCommand);
                break;
              case SbsCommandType.UnlockExtendedLives:
                _commandFactory.Get<ConsumeUnlockExtendedLivesSbsCommand>().Execute(sbsCommand);
                break;
              case SbsCommandType.TriggerRateScreen:
                _commandFactory.Get<ConsumeTriggerRateScreenSbsCommand>().Execute(sbsCommand);
                break;
              case SbsCommandType.SetCitiesUnlocked:
                _commandFactory.Get<ConsumeSetCitiesUnlockedSbsCommand>().Execute(sbsCommand);
                break;
              // Unknown names map to None and land here; no completion is written, so such a
              // command stays pending and is logged again on every later pass.
              default:
                SBDebug.LogWarning("Unsupported SBS command: " + sbsCommand.name, null);
                break;
            }
        }
    }

    /// <summary>
    /// Template for one consumer: a subclass supplies the type it handles, whether an argument is
    /// expected, and ExecuteInternal, which reads _argument and may put a failure message in
    /// _result before returning false.
    /// </summary>
    public abstract class BaseConsumeSbsCommand<T> : BaseCommand
    {
        protected T _argument;
        /// <summary>
        /// Written back as the command's result, so a run that sets no message records an empty
        /// string.
        /// </summary>
        protected string _result = string.Empty;

        protected abstract SbsCommandType Type { get; }
        protected virtual bool HasArgument { get { return true; } }
        abstract protected bool ExecuteInternal();

        public void Execute(SbsCommandData sbsCommand)
        {
            // A mismatch returns before CompleteCommand, leaving completed_at untouched so the
            // command is still pending.
            if (sbsCommand.GetCommandType() != Type)
            {
                SBDebug.LogError("Command types don't match: ", sbsCommand.GetCommandType() + " and " + Type);
                return;
            }

            var canExecute = true;

            // Consumers without an argument skip parsing and run with _argument at its default,
            // which is null for the object-typed ones.
            if (HasArgument)
            {
                canExecute = ParseArgument(sbsCommand.argument);
            }

            // A parse failure still completes the command with "Invalid argument" and success
            // false, so a bad argument is not tried again.
            if (!canExecute)
            {
                CompleteCommand(sbsCommand, "Invalid argument", false);
                return;
            }

            bool success = ExecuteInternal();

            CompleteCommand(sbsCommand, _result, success);
        }

        /// <summary>
        /// LitJSON builds a T from the argument string, e.g. {"amount":5} yields a
        /// BaseConsumeSbsCommandIntData with amount 5; any exception is logged and turned into
        /// false, and _argument keeps its previous value.
        /// </summary>
        private bool ParseArgument(string jsonArgument) {
            bool success = false;
            try
            {
                _argument = JsonMapper.ToObject<T>(jsonArgument);
                success = true;
            }
            catch (System.Exception e)
            {
                SBDebug.LogError("Can't parse SBS command argument: ", jsonArgument + " " + e.Message);
            }

            return success;
        }

        private void CompleteCommand(SbsCommandData sbsCommand, string result, bool success)
        {
            // This stamp is what WasConsumed checks, and it runs on every path through
            // CompleteCommand.
            sbsCommand.completed_at = Alsanor.ThreadSafe.Time.EpochTime();

            sbsCommand.result = result;
            sbsCommand.success = success;

            if (!success)
            {
                SBDebug.AddBreadcrumb("Consume command failed: " + result);
            }
        }
    }

    /// <summary>
    /// Shared argument shape for consumers that take a single integer.
    /// </summary>
    [System.Serializable]
    public class BaseConsumeSbsCommandIntData
    {
        public int amount;
    }

    public class ConsumeAddCoinsSbsCommand : BaseConsumeSbsCommand<BaseConsumeSbsCommandIntData>
    {
        [Inject]
        public CommandFactory _commandFactory { private get; set; }

        [Inject]
        public UserDataModel _userDataModel { private get; set; }

        protected override SbsCommandType Type
        {
            get { return SbsCommandType.AddCoins; }
        }

        protected override bool ExecuteInternal()
        {
            _userDataModel.ModifyInventory(new CoinsTransaction(_argument.amount));
            _commandFactory.Get<SaveUserDataCommand>().Execute();
            return true;
        }
    }

    public class ConsumeAddLivesSbsCommand : BaseConsumeSbsCommand<BaseConsumeSbsCommandIntData>
    {
        [Inject]
        public CommandFactory _commandFactory { private get; set; }

        [Inject]
        public UserDataModel _userDataModel { private get; set; }

        protected override SbsCommandType Type
        {
            get { return SbsCommandType.AddLives; }
        }

        protected override bool ExecuteInternal()
        {
            // Adds with no bounds check, so a negative amount lowers the count, e.g. lives 3 with
            // amount -1 gives 2.
            _userDataModel.inventory.livesModel.lives += _argument.amount;
            _commandFactory.Get<SaveUserDataCommand>().Execute();
            return true;
        }
    }

    public class ConsumeAddMessageSbsCommand : BaseConsumeSbsCommand<ConsumeAddMessageSbsCommand.Data>
    {
        protected override SbsCommandType Type
        {
            get { return SbsCommandType.AddMessage; }
        }

        protected override bool ExecuteInternal()
        {
            return true;
        }

        [System.Serializable]
        public class Data
        {
            public string message;
        }
    }

    public class ConsumeAddResourceSbsCommand : BaseConsumeSbsCommand<ConsumeAddResourceSbsCommand.Data>
    {
        [Inject]
        public CommandFactory _commandFactory { private get; set; }

        [Inject]
        public UserDataModel _userDataModel { private get; set; }

        protected override SbsCommandType Type
        {
            get { return SbsCommandType.AddResource; }
        }

        protected override bool ExecuteInternal()
        {
            Resource.Type resourceType;
            // The type string must name a Resource.Type member, otherwise the command fails with
            // the parse message below.
            if (EnumUtils.TryParseEnum(_argument.type, out resourceType))
            {
                Resource resource = new Resource(resourceType, _argument.amount);
                // This check runs only once the type parsed, so an argument with both a bad type
                // and city 0 reports the type error.
                if (_argument.city < 1)
                {
                    _result = "City number lower than 1: " + _argument.city;
                    return false;
                }

                // For {"city":2,"type":...,"amount":5} the 5 units go into the gathered resources
                // of the progress returned for city 2.
                CityProgress progress = _userDataModel.progress.GetCityProgress(_argument.city);
                progress.gatheredResources.AddResource(resource);
                // Runs after AddResource so the invalidation covers the amount just added.
                progress.InvalidateCachedResources();
                _commandFactory.Get<SaveUserDataCommand>().Execute();
                return true;
            }

            _result = "Can't parse resource type string";
            return false;
        }

        [System.Serializable]
        public class Data
        {
            public int city;
            public string type;
            public int amount;
        }
    }

    public class ConsumeResetProgressSbsCommand : BaseConsumeSbsCommand<object>
    {
        [Inject]
        public CommandFactory _commandFactory { private get; set; }

        [Inject]
        public UserDataModel _userDataModel { private get; set; }

        protected override SbsCommandType Type
        {
            get { return SbsCommandType.ResetPlayer; }
        }

        protected override bool HasArgument { get { return false; } }

        protected override bool ExecuteInternal()
        {
            // The old priority is read before CreateNewUserProgressCommand runs, and the raised
            // value is written to the progress present afterwards; e.g. an old priority of 3 gives
            // 4.
            var oldPriorityInMerge = _userDataModel.progress.priorityInMerge;
            _commandFactory.Get<CreateNewUserProgressCommand>().Execute();

            // we want the client with a reset to always win
            _userDataModel.progress.priorityInMerge = oldPriorityInMerge + 1;

            _commandFactory.Get<SaveUserDataCommand>().Execute();
            return true;
        }
    }

    public class ConsumeSetCitiesUnlockedSbsCommand : BaseConsumeSbsCommand<BaseConsumeSbsCommandIntData>
    {
        [Inject]
        public CommandFactory _commandFactory { private get; set; }

        [Inject]
        public UserDataModel _userDataModel { private get; set; }

        protected override SbsCommandType Type
        {
            get { return SbsCommandType.SetCitiesUnlocked; }
        }

        protected override bool ExecuteInternal()
        {
            // Zero or negative amounts fail with a message; otherwise the value is assigned, not
            // added, so 2 sets citiesUnlocked to 2 whatever it held.
            if (_argument.amount < 1)
            {
                _result = "An argument must be >= 1";
                return false;
            }

            _userDataModel.progress.worldProgress.citiesUnlocked = _argument.amount;
            _commandFactory.Get<SaveUserDataCommand>().Execute();
            return true;
        }
    }

    public class ConsumeSetLivesSbsCommand : BaseConsumeSbsCommand<BaseConsumeSbsCommandIntData>
    {
        [Inject]
        public CommandFactory _commandFactory { private get; set; }

        [Inject]
        public UserDataModel _userDataModel { private get; set; }

        protected override SbsCommandType Type
        {
            get { return SbsCommandType.SetLives; }
        }

        protected override bool ExecuteInternal()
        {
            // Assigns the amount outright with no range check, where AddLives adds to the current
            // count.
            _userDataModel.inventory.livesModel.lives = _argument.amount;
            _commandFactory.Get<SaveUserDataCommand>().Execute();
            return true;
        }
    }

    public class ConsumeTriggerRateScreenSbsCommand : BaseConsumeSbsCommand<object>
    {
        protected override SbsCommandType Type
        {
            get { return SbsCommandType.TriggerRateScreen; }
        }

        protected override bool HasArgument { get { return false; } }

        protected override bool ExecuteInternal()
        {
            // Only LocalHistory is changed and saved; no user data save runs for this command.
            LocalHistory.Instance.OnForceTriggerRateScreen();
            LocalHistory.Save();
            return true;
        }
    }

    public class ConsumeUnlockExtendedLivesSbsCommand : BaseConsumeSbsCommand<object>
    {
        [Inject]
        public CommandFactory _commandFactory { private get; set; }

        protected override SbsCommandType Type
        {
            get { return SbsCommandType.UnlockExtendedLives; }
        }

        protected override bool HasArgument { get { return false; } }

        protected override bool ExecuteInternal()
        {
            // All work is delegated, and this consumer always reports success.
            _commandFactory.Get<UnlockExtendedLivesCommand>().Execute();
            return true;
        }
    }

    public class ConsumeUnlockLevelSbsCommand : BaseConsumeSbsCommand<ConsumeUnlockLevelSbsCommand.Data>
    {
        [Inject]
        public CommandFactory _commandFactory { private get; set; }

        [Inject]
        public UserDataModel _userDataModel { private get; set; }

        protected override SbsCommandType Type
        {
            get { return SbsCommandType.UnlockLevel; }
        }

        protected override bool ExecuteInternal()
        {
            city.TierPath fullTier = new city.TierPath(_argument.city, _argument.branch, _argument.level, _argument.tier);
            // IsValid decides which city, branch, level and tier combinations are accepted; a
            // rejected path fails before any progress is touched.
            if (!fullTier.IsValid())
            {
                _result = "Tier path is invalid";
                return false;
            }

            int cityNo = fullTier.City;
            int maxTier = fullTier.tier;

            CityProgress progress = _userDataModel.progress.GetCityProgress(cityNo);

            // Every level from 1 up to the target on the same branch gets progress, e.g. level 3
            // writes levels 1, 2 and 3 of that branch.
            for (int i = 1; i <= fullTier.Level; i++)
            {
                city.NodePath node = new city.NodePath(cityNo, fullTier.Branch, i);
                LevelProgress levelProgress = progress.GetLevelProgress(node);
                // Levels with no stored progress merge against an empty LevelProgress, so unplayed
                // and played levels go through the same path.
                if (levelProgress == null)
                {
                    levelProgress = new LevelProgress();
                }

                LevelProgress newProgress = new LevelProgress(maxTier, 1);

                // Merging with the stored entry instead of overwriting keeps whatever
                // LevelProgress.Merge retains from it.
                LevelProgress mergedProgress = LevelProgress.Merge(levelProgress, newProgress);
                progress.SetLevelProgress(node, mergedProgress);
            }

            _commandFactory.Get<SaveUserDataCommand>().Execute();
            return true;
        }

        [System.Serializable]
        public class Data
        {
            public int city;
            public int branch;
            public int level;
            public int tier;
        }
    }
}
