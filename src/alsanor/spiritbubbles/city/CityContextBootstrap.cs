/*
 * Starts the city scene from its MonoBehaviour. OnAwake creates the CityContext, binds the
 * inspector-assigned coroutine runner, description configs and engines as fixed values, and starts
 * the context. Only after that does it bind, inject and post-construct the CityRoot.
 */
using UnityEngine;
using UnityEngine.Analytics;
using strange.extensions.injector.api;
using alsanor.spiritbubbles.foundation;
using alsanor.spiritbubbles.application;

namespace alsanor.spiritbubbles.city {
	public class CityContextBootstrap : ChildContextBootstrap {
		public CoroutineRunner coroutineRunner;
		public CityRoot cityRoot;
		public BlockInputEngine blockInputEngine;
		[Header("Engines")]
		public CityEngine cityEngine;
		[Header("Description configs")]
		public FactoryDescriptionConfig factoryDescriptions;
		public BuilderDescriptionsConfig builderDescriptions;

		IInjectionBinder _injectionBinder;

		protected override void OnAwake() {
			CityContext context = new CityContext(this);
			this.context = context;
			this._injectionBinder = context.injectionBinder;
			_injectionBinder.Bind<CoroutineRunner>().ToValue(coroutineRunner);
			_injectionBinder.Bind<IFactoryDescriptionConfig>().ToValue(factoryDescriptions);
			_injectionBinder.Bind<IBuilderDescriptionsConfig>().ToValue(builderDescriptions);

			BindEngines();
			// The runner, configs and engines are bound before Start. CityRoot is handled after
			// it, and its OnPostConstruct is invoked directly once Inject has filled its members.
			context.Start();

			_injectionBinder.Bind<CityRoot>().To(cityRoot);
			_injectionBinder.injector.Inject(cityRoot);
			cityRoot.OnPostConstruct();
		}

		void BindEngines() {
			_injectionBinder.Bind<ICityEngine>().ToValue(cityEngine);
			_injectionBinder.Bind<IBlockInputEngine>().ToValue(blockInputEngine);
		}
	}
}
