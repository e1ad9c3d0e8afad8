// Stand-in for StrangeIoC's injector (strange.extensions.injector): a small real injector with [Inject] setter
// injection, [PostConstruct], type/singleton/value bindings and cross-context bindings shared with the first context.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using strange.extensions.injector.api;

/// <summary>
/// Unlike StrangeIoC's [Inject], which can take a name, this attribute takes none, so every
/// injection is by type alone.
/// </summary>
[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
public class Inject : Attribute { }

[AttributeUsage(AttributeTargets.Method)]
public class PostConstruct : Attribute { }

namespace strange.extensions.injector.api
{
    public class InjectionException : Exception { public InjectionException(string message) : base(message) { } }

    public interface IInjector
    {
        IInjectionBinder binder { get; }
        object Inject(object target);
        object Inject(object target, bool attemptConstructorInjection);
    }

    public interface IInjectionBinding
    {
        Type key { get; }
        IInjectionBinding To<T>();
        IInjectionBinding To(object value);
        IInjectionBinding ToValue(object value);
        IInjectionBinding ToSingleton();
        IInjectionBinding CrossContext();
        IInjectionBinding ToInject(bool value);
    }

    public interface IInjectionBinder
    {
        IInjector injector { get; }
        IInjectionBinding Bind<T>();
        IInjectionBinding Bind(Type key);
        IInjectionBinding GetBinding<T>();
        IInjectionBinding GetBinding(Type key);
        T GetInstance<T>();
        object GetInstance(Type key);
        void Unbind<T>();
        void Unbind(Type key);
    }

    public interface ICrossContextInjectionBinder : IInjectionBinder
    {
        IInjectionBinder CrossContextBinder { get; set; }
    }
}

namespace strange.extensions.injector.impl
{
    public class InjectionBinding : IInjectionBinding
    {
        readonly InjectionBinder _owner;
        public Type key { get; }
        public object value { get; private set; }
        public bool isValue { get; private set; }
        public bool isSingleton { get; private set; }
        public bool isCrossContext { get; private set; }
        public bool toInject { get; private set; } = true;
        internal object instance;

        public InjectionBinding(InjectionBinder owner, Type key) { _owner = owner; this.key = key; value = key; }

        public IInjectionBinding To<T>() => To(typeof(T));
        public IInjectionBinding To(object v)
        {
            if (v is Type t) { value = t; isValue = false; return this; }
            return ToValue(v);
        }
        public IInjectionBinding ToValue(object v) { value = v; isValue = true; return this; }
        public IInjectionBinding ToSingleton() { isSingleton = true; return this; }
        public IInjectionBinding ToInject(bool v) { toInject = v; return this; }
        public IInjectionBinding CrossContext()
        {
            isCrossContext = true;
            if (_owner.CrossContextBinder is InjectionBinder cross && cross != _owner) cross.Add(this);
            return this;
        }
    }

    public class InjectionBinder : ICrossContextInjectionBinder
    {
        readonly Dictionary<Type, InjectionBinding> _bindings = new Dictionary<Type, InjectionBinding>();
        public IInjector injector { get; }
        public IInjectionBinder CrossContextBinder { get; set; }

        public InjectionBinder() { injector = new Injector(this); }

        internal void Add(InjectionBinding binding) => _bindings[binding.key] = binding;

        public IInjectionBinding Bind<T>() => Bind(typeof(T));
        public IInjectionBinding Bind(Type key) { var b = new InjectionBinding(this, key); Add(b); return b; }
        public IInjectionBinding GetBinding<T>() => GetBinding(typeof(T));
        public IInjectionBinding GetBinding(Type key)
        {
            if (_bindings.TryGetValue(key, out var b)) return b;
            return CrossContextBinder != null && CrossContextBinder != this ? CrossContextBinder.GetBinding(key) : null;
        }
        public void Unbind<T>() => Unbind(typeof(T));
        public void Unbind(Type key) => _bindings.Remove(key);
        public T GetInstance<T>() => (T)GetInstance(typeof(T));

        public object GetInstance(Type key)
        {
            var b = GetBinding(key) as InjectionBinding;
            if (b == null) throw new InjectionException("InjectionException: no binding for " + key.FullName + " (it is not bound in this context nor cross-context)");
            return Instantiate(b);
        }

        object Instantiate(InjectionBinding b)
        {
            if (b.isValue)
            {
                if (b.toInject && b.value != null) { b.ToInject(false); injector.Inject(b.value); }
                return b.value;
            }
            if (b.isSingleton && b.instance != null) return b.instance;
            var type = (Type)b.value;
            if (type.IsInterface || type.IsAbstract)
                throw new InjectionException("InjectionException: cannot instantiate " + type.FullName + " bound to " + b.key.FullName + ": it is an interface or abstract class");
            // Needs a parameterless constructor, though a non-public one is allowed: constructor
            // arguments are never injected, unlike StrangeIoC, which resolves a constructor's
            // parameters from its bindings.
            object o = Activator.CreateInstance(type, true);
            if (b.isSingleton) b.instance = o;
            if (b.toInject) injector.Inject(o);
            return o;
        }
    }

    public class Injector : IInjector
    {
        static readonly Dictionary<Type, (MemberInfo[] members, MethodInfo[] post)> _reflected = new Dictionary<Type, (MemberInfo[], MethodInfo[])>();
        public IInjectionBinder binder { get; }
        public Injector(IInjectionBinder binder) { this.binder = binder; }

        /// <summary>
        /// The flag is ignored: no constructor injection is tried, only the property and field
        /// injection of the other overload.
        /// </summary>
        public object Inject(object target, bool attemptConstructorInjection) => Inject(target);

        public object Inject(object target)
        {
            if (target == null) throw new InjectionException("InjectionException: cannot inject into null");
            var (members, post) = Reflect(target.GetType());
            foreach (var m in members)
            {
                var p = m as PropertyInfo;
                Type t = p != null ? p.PropertyType : ((FieldInfo)m).FieldType;
                if (binder.GetBinding(t) == null)
                    throw new InjectionException("InjectionException: " + target.GetType().FullName + "." + m.Name + " needs " + t.FullName + ", which is not bound");
                object v = binder.GetInstance(t);
                if (p != null) p.SetValue(target, v); else ((FieldInfo)m).SetValue(target, v);
            }
            foreach (var pc in post) pc.Invoke(target, null);
            return target;
        }

        static (MemberInfo[], MethodInfo[]) Reflect(Type type)
        {
            lock (_reflected)
            {
                if (_reflected.TryGetValue(type, out var r)) return r;
                const BindingFlags F = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
                var members = new List<MemberInfo>();
                var seen = new HashSet<string>();
                for (var t = type; t != null && t != typeof(object); t = t.BaseType)
                    foreach (var m in t.GetProperties(F).Cast<MemberInfo>().Concat(t.GetFields(F)))
                        if (m.IsDefined(typeof(Inject), true) && seen.Add(m.Name)) members.Add(m);
                var post = type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    .Where(m => m.IsDefined(typeof(PostConstruct), true) && m.GetParameters().Length == 0).ToArray();
                return _reflected[type] = (members.ToArray(), post);
            }
        }
    }
}
