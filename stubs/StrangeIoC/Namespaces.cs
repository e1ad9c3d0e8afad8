// Stand-in for StrangeIoC's command, mediation and pool extensions: the game imports these namespaces but uses
// nothing from them (its commands are its own BaseCommand/CommandFactory), so each holds one empty marker.
namespace strange.extensions.command.api { public interface ICommandBinder { } }
namespace strange.extensions.command.impl { public class CommandBinder : strange.extensions.command.api.ICommandBinder { } }
namespace strange.extensions.mediation.impl { public class MediationBinder { } }
namespace strange.extensions.pool.api { public interface IPool { } }
