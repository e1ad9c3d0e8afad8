/*
 * GetCommand builds commands through the injected CommandFactory, so each command's own injections
 * are filled in.
 */
using strange.extensions.command.api;

namespace alsanor.spiritbubbles.foundation {
	public abstract class BaseCommandController : BaseController {
		[Inject]
		public CommandFactory _commandFactory { protected get; set; }

		protected T GetCommand<T>() where T : BaseCommand, new() {
			return _commandFactory.Get<T>();
		}
	}
}
