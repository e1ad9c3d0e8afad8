/*
 * Saves the command bucket through the local service; Execute is virtual so a subclass can replace
 * how saving happens.
 */
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.application
{
	public class SaveCommandBucketCommand : BaseCommand
	{
        [Inject]
        public LocalCommandBucketService _localCommandBucketService { private get; set; }

        public virtual void Execute()
        {
            _localCommandBucketService.SaveCommands();
        }
	}
}
