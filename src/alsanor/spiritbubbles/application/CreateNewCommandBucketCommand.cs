/*
 * Resets the shared bucket model to an empty SbsCommands, dropping any commands it held in memory;
 * nothing is saved here.
 */
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.application
{
	public class CreateNewCommandBucketCommand : BaseCommand
	{
        [Inject]
        public CommandBucketModel _commandBucketModel { private get; set; }

		public void Execute()
		{
            SBDebug.AddBreadcrumb("Creating new CommandBucket");
			_commandBucketModel.commands = new SbsCommands();
		}
	}
}
