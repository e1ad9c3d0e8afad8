/*
 * Serializable holder of the shared command bucket, replaced and read by commands.
 */
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.application
{
	[System.Serializable]
	public class CommandBucketModel
	{
        public SbsCommands commands;
		public CommandBucketModel() { }
	}
}
