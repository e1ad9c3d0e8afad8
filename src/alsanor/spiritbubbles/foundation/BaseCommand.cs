/*
 * Empty common base that lets commands satisfy IBaseCommand for the factory.
 */
using strange.extensions.command.impl;

namespace alsanor.spiritbubbles.foundation
{
	public abstract class BaseCommand : IBaseCommand
	{
	}
}
