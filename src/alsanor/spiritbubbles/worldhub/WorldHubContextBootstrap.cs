/*
 * On awake, creates the world hub's context and binds the scene's coroutine runner, input blocker
 * and hub engine as values. It then starts the context, and after that binds, injects and
 * post-constructs the hub root.
 */
using strange.extensions.injector.api;
using alsanor.spiritbubbles.application;
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.worldhub
{
	public class WorldHubContextBootstrap : ChildContextBootstrap
	{
		public CoroutineRunner coroutineRunner;
		public BlockInputEngine blockInputEngine;
		public WorldHubRoot root;
		public WorldHubEngine worldHubEngine;

		protected override void OnAwake()
		{
			context = new WorldHubContext(this);
			IInjectionBinder injectionBinder = context.injectionBinder;

			injectionBinder.Bind<CoroutineRunner>().ToValue(coroutineRunner);
			injectionBinder.Bind<IBlockInputEngine>().ToValue(blockInputEngine);
			injectionBinder.Bind<IWorldHubEngine>().ToValue(worldHubEngine);

			context.Start();

			// Binding and injecting the root comes after context.Start(). OnPostConstruct is then
			// called by hand once the root's members are injected.
			injectionBinder.Bind<WorldHubRoot>().To(root);
			injectionBinder.injector.Inject(root);
			root.OnPostConstruct();
		}
	}
}
