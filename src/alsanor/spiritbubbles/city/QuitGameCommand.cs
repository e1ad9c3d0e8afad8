/*
 * Quits the application through Unity's Application.Quit, which has no effect in the editor.
 */
using UnityEngine;
using alsanor.spiritbubbles.foundation;
using alsanor.spiritbubbles.application;
using alsanor.spiritbubbles.city;

namespace alsanor.spiritbubbles.city
{
	public class QuitGameCommand : BaseCommand
	{
		public void Execute()
		{
			Application.Quit();
		}
	}
}
