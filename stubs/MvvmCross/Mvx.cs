// Stand-in for MvvmCross 5 (not served by the registry): the static IoC and trace entry point,
// with only the members this repository calls.
using System;
using System.Collections.Generic;
using System.Linq;
using MvvmCross.Platform.Platform;

namespace MvvmCross.Platform
{
    public static class Mvx
    {
        static readonly object gate = new object();
        static readonly Dictionary<Type, Func<object>> resolvers = new Dictionary<Type, Func<object>>();

        /// <summary>Forgets every registration (a new Setup starts from an empty container).</summary>
        public static void ClearAll()
        {
            lock (gate) resolvers.Clear();
        }

        public static void RegisterSingleton<TInterface>(TInterface instance) where TInterface : class
            => RegisterSingleton(typeof(TInterface), instance);

        public static void RegisterSingleton(Type type, object instance)
        {
            lock (gate) resolvers[type] = () => instance;
        }

        public static void LazyConstructAndRegisterSingleton<TInterface, TType>() where TInterface : class where TType : class, TInterface
            => LazyConstructAndRegisterSingleton(typeof(TInterface), typeof(TType));

        public static void LazyConstructAndRegisterSingleton(Type interfaceType, Type type)
        {
            RegisterLazy(interfaceType, new Lazy<object>(() => IocConstruct(type)));
        }

        internal static void RegisterLazy(Type interfaceType, Lazy<object> lazy)
        {
            lock (gate) resolvers[interfaceType] = () => lazy.Value;
        }

        public static bool CanResolve<T>() where T : class => CanResolve(typeof(T));

        public static bool CanResolve(Type type)
        {
            lock (gate) return resolvers.ContainsKey(type);
        }

        public static T Resolve<T>() where T : class => (T)Resolve(typeof(T));

        public static object Resolve(Type type)
        {
            Func<object> resolver;
            lock (gate)
            {
                // A type with no registration throws InvalidOperationException in this stub, where
                // MvvmCross throws its own MvxIoCResolveException, so a catch written for that
                // type never sees this failure here.
                if (!resolvers.TryGetValue(type, out resolver))
                    throw new InvalidOperationException("Failed to resolve type " + type.FullName);
            }
            return resolver();
        }

        public static bool TryResolve<T>(out T resolved) where T : class
        {
            resolved = CanResolve<T>() ? Resolve<T>() : null;
            return resolved != null;
        }

        /// <summary>Builds a type through the public constructor with the most parameters that the container can all resolve.</summary>
        public static object IocConstruct(Type type)
        {
            foreach (var ctor in type.GetConstructors().OrderByDescending(c => c.GetParameters().Length))
            {
                var parameters = ctor.GetParameters();
                if (parameters.All(p => CanResolve(p.ParameterType)))
                    return ctor.Invoke(parameters.Select(p => Resolve(p.ParameterType)).ToArray());
            }
            throw new InvalidOperationException("Failed to construct " + type.FullName + ": a constructor parameter can't be resolved");
        }

        public static void Trace(string format, params object[] args) => Trace(MvxTraceLevel.Diagnostic, format, args);

        public static void Trace(MvxTraceLevel level, string format, params object[] args)
        {
            IMvxTrace trace;
            if (!TryResolve(out trace))
                return;
            if (args == null || args.Length == 0)
                trace.Trace(level, string.Empty, format);
            else
                trace.Trace(level, string.Empty, format, args);
        }

        public static void Warning(string format, params object[] args) => Trace(MvxTraceLevel.Warning, format, args);

        public static void Error(string format, params object[] args) => Trace(MvxTraceLevel.Error, format, args);
    }
}

namespace MvvmCross.Platform.Platform
{
    using System;

    public enum MvxTraceLevel
    {
        Diagnostic,
        Warning,
        Error
    }

    public interface IMvxTrace
    {
        void Trace(MvxTraceLevel level, string tag, Func<string> message);
        void Trace(MvxTraceLevel level, string tag, string message);
        void Trace(MvxTraceLevel level, string tag, string message, params object[] args);
    }
}

namespace MvvmCross.Platform.Core
{
    using System;

    public interface IMvxMainThreadDispatcher
    {
        bool RequestMainThreadAction(Action action, bool maskExceptions = true);
    }

    /// <summary>Runs actions through the registered main-thread dispatcher, or at once where none is registered.</summary>
    public abstract class MvxMainThreadDispatchingObject
    {
        protected void InvokeOnMainThread(Action action, bool maskExceptions = true)
        {
            IMvxMainThreadDispatcher dispatcher;
            if (Mvx.TryResolve(out dispatcher))
                dispatcher.RequestMainThreadAction(action, maskExceptions);
            else
                action();
        }
    }
}

namespace MvvmCross.Platform.IoC
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Reflection;

    public class ServiceTypeAndImplementationTypePair
    {
        public ServiceTypeAndImplementationTypePair(List<Type> serviceTypes, Type implementationType)
        {
            ServiceTypes = serviceTypes;
            ImplementationType = implementationType;
        }

        public List<Type> ServiceTypes { get; }
        public Type ImplementationType { get; }
    }

    public static class MvxTypeExtensions
    {
        public static IEnumerable<Type> CreatableTypes(this Assembly assembly)
            => assembly.GetTypes().Where(t => t.IsClass && !t.IsAbstract && !t.ContainsGenericParameters && t.GetConstructors().Any());

        public static IEnumerable<Type> EndingWith(this IEnumerable<Type> types, string endingWith)
            => types.Where(t => t.Name.EndsWith(endingWith, StringComparison.Ordinal));

        public static IEnumerable<ServiceTypeAndImplementationTypePair> AsInterfaces(this IEnumerable<Type> types)
            => types.Select(t => new ServiceTypeAndImplementationTypePair(t.GetInterfaces().ToList(), t));

        public static void RegisterAsLazySingleton(this IEnumerable<ServiceTypeAndImplementationTypePair> pairs)
        {
            foreach (var pair in pairs)
            {
                var lazy = new Lazy<object>(() => Mvx.IocConstruct(pair.ImplementationType));
                foreach (var serviceType in pair.ServiceTypes)
                    Mvx.RegisterLazy(serviceType, lazy);
            }
        }
    }
}
