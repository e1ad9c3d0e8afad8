/*
 * Has the local service load stored commands, then saves the bucket straight away through
 * SaveCommandBucketCommand, so every load is followed by a write.
 */
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.application
{
	public class LoadCommandBucketCommand : BaseCommand
	{
        [Inject]
        public CommandFactory _commandFactory { private get; set; }

        [Inject]
        public LocalCommandBucketService _localCommandBucketService { private get; set; }

        public void Execute()
		{
            _localCommandBucketService.LoadCommands();
            _commandFactory.Get<SaveCommandBucketCommand>().Execute();
		}
	}
}
