/*
 * A cross-context owning plain controllers from CreateControllers. mapBindings binds the binder, a
 * CommandFactory over its injector, and each controller under its concrete type. postBindings
 * injects the controllers once all bindings exist, and the view's destroy signal deconstructs and
 * clears them.
 */
using System.Collections.Generic;
using strange.extensions.context.api;
using strange.extensions.context.impl;
using strange.extensions.injector.api;

namespace alsanor.spiritbubbles.foundation {
	public abstract class BaseControllerContext : CrossContext {
		List<BaseController> _controllers;

		protected BaseControllerContext(ContextView contextView) : base(contextView, true) {
			contextView.OnDestroySignal.AddListener(OnDestroy);
		}

		protected virtual List<BaseController> CreateControllers() {
			return new List<BaseController>();
		}

		protected override void mapBindings() {
			base.mapBindings();

			injectionBinder.Bind<IInjectionBinder>().ToValue(injectionBinder);
			injectionBinder.Bind<CommandFactory>().ToValue(new CommandFactory(injectionBinder.injector));

			_controllers = CreateControllers();

			for (int i = 0; i < _controllers.Count; i++) {
				BaseController baseController = _controllers[i];
				// ToInject(false) stops lookups from re-injecting the instance. Injection happens
				// once in postBindings, after every controller is bound, so controllers can
				// receive one another.
				injectionBinder.Bind(baseController.GetType()).ToValue(baseController).ToInject(false);
			}
		}

		protected override void postBindings() {
			base.postBindings();

			for (int i = 0; i < _controllers.Count; i++) {
				injectionBinder.injector.Inject(_controllers[i]);
			}
		}

		protected void OnDestroy() {
			foreach (BaseController controller in _controllers) {
				controller.Deconstruct();
			}

			_controllers.Clear();
		}
	}
}
