/*
 * Adapts the generic remote data service to the command bucket: it names the server bucket,
 * exposes the model's commands as the local data and supplies conversion and merge steps. Both
 * merge handlers combine local and server commands with SbsCommands.Merge, but they differ when
 * the server holds data newer than this client supports.
 */
using Alsanor.Services.Core.Data;
using alsanor.spiritbubbles.foundation;


namespace alsanor.spiritbubbles.application
{
    public class RemoteCommandBucketService : RemoteDataService<SbsCommands>
    {
        [Inject]
        public CommandBucketModel _commandBucketModel { private get; set; }

        protected override string SbsBucketName
        {
            get { return "Command"; }
        }


        protected override SbsCommands LocalData
        {
            get { return _commandBucketModel.commands; }
            set { _commandBucketModel.commands = value; }
        }


        protected override bool IsDataNewerThanSupported(ISbsData sbsData)
        {
            return SbsCommands.IsSbsDataNewerThanSupported(sbsData);
        }

        protected override SbsCommands DataFromSbsData(ISbsData sbsData)
        {
            return SbsCommands.FromSbsData(sbsData);
        }

        protected override ISbsData MergeLocalDataWithPendingServerData(ISbsData myData, ISbsData serverData)
        {
            if (IsDataNewerThanSupported(serverData))
            {
                return myData; // don't merge with newer server data, overwrite the server with the data in memory
            }

            // Both sides are parsed into commands and merged, then turned back into storage data.
            var newCommands = SbsCommands.FromSbsData(myData);
            var serverCommands = SbsCommands.FromSbsData(serverData);
            var merged = SbsCommands.Merge(newCommands, serverCommands);
            return merged.ToSbsData();
        }

        /// <summary>
        /// When the server's data is newer than supported, this handler takes it as is, whereas
        /// MergeLocalDataWithPendingServerData keeps the local data in that case.
        /// </summary>
        protected override ISbsData WriteDataMergeHandler(ISbsData myData, ISbsData serverData)
        {
            if (IsDataNewerThanSupported(serverData)) // there is a newer version available, use it
            {
                return serverData;
            }
            var newCommands = SbsCommands.FromSbsData(myData);
            var serverCommands = SbsCommands.FromSbsData(serverData);
            var merged = SbsCommands.Merge(newCommands, serverCommands);
            // Sets the base class's flag that the server holds data not yet merged into the local
            // model.
            _doesServerHaveUnmergedData = true;
            return merged.ToSbsData();
        }
    }
}
