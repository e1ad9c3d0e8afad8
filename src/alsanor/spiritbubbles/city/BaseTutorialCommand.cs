/*
 * Base for city tutorial commands: gives subclasses the injected command factory and a feature
 * list that is empty unless overridden.
 */
using System.Collections.Generic;
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.city
{
    public abstract class BaseTutorialCommand : AsyncCommand
    {
        [Inject]
        public CommandFactory _commandFactory { protected get; set; }

        public virtual List<string> FeatureUnlocks => new List<string>();
    }
}
