// Stand-in for StrangeIoC's contexts (strange.extensions.context): Context.firstContext, CrossContext with its
// injectionBinder (whose cross-context bindings are shared with the first context) and Start() = mapBindings + postBindings.
using strange.extensions.context.api;
using strange.extensions.injector.api;
using strange.extensions.injector.impl;

namespace strange.extensions.context.api
{
    public interface IContext
    {
        object contextView { get; }
        IContext Start();
    }
}

namespace strange.extensions.context.impl
{
    public class Context : IContext
    {
        /// <summary>The first context created; cross-context bindings live with it. Set to null to start afresh.</summary>
        public static IContext firstContext;
        public object contextView { get; set; }
        public bool autoStartup { get; }

        public Context(object view, bool autoStartup = true)
        {
            if (firstContext == null) firstContext = this;
            contextView = view;
            this.autoStartup = autoStartup;
        }

        /// <summary>Maps the bindings, then runs postBindings. Bootstraps call it themselves (never the constructor).</summary>
        public virtual IContext Start()
        {
            mapBindings();
            // Unlike StrangeIoC's Start, this one never calls Launch, so autoStartup is stored but
            // has no effect.
            postBindings();
            return this;
        }

        protected virtual void mapBindings() { }
        protected virtual void postBindings() { }
    }

    public class CrossContext : Context
    {
        public ICrossContextInjectionBinder injectionBinder { get; set; }

        public CrossContext(object view, bool autoStartup = true) : base(view, autoStartup)
        {
            injectionBinder = new InjectionBinder();
            injectionBinder.CrossContextBinder = firstContext is CrossContext first && first != this
                ? first.injectionBinder.CrossContextBinder : new InjectionBinder();
        }
    }
}
