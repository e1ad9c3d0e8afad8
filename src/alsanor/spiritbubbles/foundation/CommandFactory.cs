/*
 * Creates commands with their parameterless constructor and runs the injector on them before
 * returning. The Type overload first checks assignability to IBaseCommand and throws
 * UnityException otherwise; Activator needs a public parameterless constructor.
 */
using System;
using strange.extensions.injector.api;
using UnityEngine;

namespace alsanor.spiritbubbles.foundation {
	public class CommandFactory {
		readonly IInjector _injector;

		public CommandFactory(IInjector injector) {
			_injector = injector;
		}

		public virtual T Get<T>() where T : IBaseCommand, new() {
			T instance = new T();

			_injector.Inject(instance);
			return instance;
		}

		public virtual IBaseCommand Get(Type type) {
			if (typeof (IBaseCommand).IsAssignableFrom(type)) {
				object instance = Activator.CreateInstance(type);

				_injector.Inject(instance);
				return instance as IBaseCommand;
			}

			throw new UnityException("Trying to get " + type + " from CommandFactory and it's not an IBaseCommand!");
		}
	}
}
