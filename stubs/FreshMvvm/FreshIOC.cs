// Stand-in for FreshMvvm's FreshIOC (FreshIOC.Container, IFreshIOC): a small IoC container. A type
// mapped to an implementation is a singleton, built on first use; an instance is returned as
// registered; names key separate registrations; registering again replaces. Resolving builds the
// implementation through the public constructor with the most parameters that can all be
// resolved; an unregistered concrete class is built the same way, a new one each time.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace FreshMvvm
{
    public interface IFreshIOC
    {
        void Register<RegisterType>(RegisterType instance) where RegisterType : class;

        void Register<RegisterType>(RegisterType instance, string name) where RegisterType : class;

        void Register<RegisterType, RegisterImplementation>()
            where RegisterType : class
            where RegisterImplementation : class, RegisterType;

        ResolveType Resolve<ResolveType>() where ResolveType : class;

        ResolveType Resolve<ResolveType>(string name) where ResolveType : class;

        object Resolve(Type resolveType);
    }

    public static class FreshIOC
    {
        public static IFreshIOC Container { get; } = new FreshTinyIOCBuiltIn();
    }

    public class FreshTinyIOCBuiltIn : IFreshIOC
    {
        class Registration
        {
            public object Instance;
            public Type Implementation;
        }

        readonly Dictionary<(Type, string), Registration> _registrations = new Dictionary<(Type, string), Registration>();
        readonly object _lock = new object();

        public void Register<RegisterType>(RegisterType instance) where RegisterType : class =>
            Register<RegisterType>(instance, string.Empty);

        public void Register<RegisterType>(RegisterType instance, string name) where RegisterType : class =>
            Add(typeof(RegisterType), name, new Registration { Instance = instance ?? throw new ArgumentNullException(nameof(instance)) });

        public void Register<RegisterType, RegisterImplementation>()
            where RegisterType : class
            where RegisterImplementation : class, RegisterType =>
            Add(typeof(RegisterType), string.Empty, new Registration { Implementation = typeof(RegisterImplementation) });

        public ResolveType Resolve<ResolveType>() where ResolveType : class => (ResolveType)Resolve(typeof(ResolveType));

        public ResolveType Resolve<ResolveType>(string name) where ResolveType : class =>
            (ResolveType)Resolve(typeof(ResolveType), name ?? string.Empty);

        public object Resolve(Type resolveType) => Resolve(resolveType, string.Empty);

        void Add(Type type, string name, Registration registration)
        {
            lock (_lock)
            {
                _registrations[(type, name ?? string.Empty)] = registration;
            }
        }

        Registration Find(Type type, string name)
        {
            lock (_lock)
            {
                return _registrations.TryGetValue((type, name), out var registration) ? registration : null;
            }
        }

        object Resolve(Type type, string name)
        {
            var registration = Find(type, name);
            if (registration == null)
            {
                if (name.Length > 0 || !IsConstructible(type))
                    throw new InvalidOperationException($"Resolve failed: {type.FullName}{(name.Length > 0 ? $" named \"{name}\"" : "")} is not registered.");
                return Construct(type);
            }

            if (registration.Instance != null)
                return registration.Instance;
            lock (registration)
            {
                return registration.Instance ??= Construct(registration.Implementation);
            }
        }

        static bool IsConstructible(Type type) =>
            type.IsClass && !type.IsAbstract && type != typeof(string) && !type.ContainsGenericParameters && type.GetConstructors().Length > 0;

        bool CanResolve(Type type, HashSet<Type> visiting)
        {
            if (Find(type, string.Empty) != null)
                return true;
            if (!IsConstructible(type) || !visiting.Add(type))
                return false;
            var result = type.GetConstructors().Any(c => c.GetParameters().All(p => p.HasDefaultValue || CanResolve(p.ParameterType, visiting)));
            visiting.Remove(type);
            return result;
        }

        object Construct(Type type)
        {
            var constructor = type.GetConstructors()
                .OrderByDescending(c => c.GetParameters().Length)
                .FirstOrDefault(c => c.GetParameters().All(p => p.HasDefaultValue || CanResolve(p.ParameterType, new HashSet<Type> { type })));
            if (constructor == null)
                throw new InvalidOperationException($"Resolve failed: no constructor of {type.FullName} has parameters that can all be resolved.");

            var arguments = constructor.GetParameters()
                .Select(p => p.HasDefaultValue && !CanResolve(p.ParameterType, new HashSet<Type>()) ? p.DefaultValue : Resolve(p.ParameterType, string.Empty))
                .ToArray();
            return constructor.Invoke(BindingFlags.DoNotWrapExceptions, null, arguments, null);
        }
    }
}
