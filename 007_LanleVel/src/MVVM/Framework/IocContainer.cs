using System;
using System.Collections.Generic;

namespace LanleVel.MVVM.Framework
{
    /// <summary>
    /// Service container. Register maps an interface to a class; Resolve gives one shared
    /// instance per registration, made on first use. Resolve by key gives one shared instance of
    /// T per key, made on first use without registration.
    /// </summary>
    public static class IocContainer
    {
        private static readonly object sync = new object();
        private static readonly Dictionary<Type, Type> registrations = new Dictionary<Type, Type>();
        private static readonly Dictionary<Type, object> instances = new Dictionary<Type, object>();
        private static readonly Dictionary<string, object> namedInstances = new Dictionary<string, object>();

        /// <summary>
        /// Maps TInterface to TImplementation; a new registration replaces the old one and its
        /// instance.
        /// </summary>
        public static void Register<TInterface, TImplementation>()
            where TImplementation : TInterface
        {
            lock (sync)
            {
                registrations[typeof(TInterface)] = typeof(TImplementation);
                instances.Remove(typeof(TInterface));
            }
        }

        /// <summary>
        /// Returns the instance of the class registered for T.
        /// </summary>
        public static T Resolve<T>()
        {
            lock (sync)
            {
                object instance;
                if (!instances.TryGetValue(typeof(T), out instance))
                {
                    instance = Activator.CreateInstance(registrations[typeof(T)]);
                    instances[typeof(T)] = instance;
                }
                return (T)instance;
            }
        }

        /// <summary>
        /// Returns the instance of T kept under key.
        /// </summary>
        public static T Resolve<T>(string key)
        {
            lock (sync)
            {
                object instance;
                if (!namedInstances.TryGetValue(key, out instance))
                {
                    instance = Activator.CreateInstance(typeof(T));
                    namedInstances[key] = instance;
                }
                return (T)instance;
            }
        }
    }
}
