/*
 * Tells the resource bar engine, reached through the injected engines holder, to freeze its
 * displayed amount labels.
 */
using alsanor.spiritbubbles.foundation;
using alsanor.spiritbubbles.application;

namespace alsanor.spiritbubbles.city
{
	public class FreezeResourceBarLabelsCommand : BaseCommand
	{
		public FreezeResourceBarLabelsCommand ()
		{
		}

		[Inject]
		public AuxEnginesHolder _auxScenesHolder {private get; set;}

		public void Execute()
		{
			_auxScenesHolder.resourceBarEngine.FreezeDisplayAmountLabels();
		}
	}
}
