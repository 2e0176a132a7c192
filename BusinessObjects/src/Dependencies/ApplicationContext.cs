using System;
using System.Collections.Concurrent;

namespace BraviDor.Data.BusinessObjects.Dependencies
{
    /// <summary>
    /// The services the calling program hands in (repositories, validation container, ...), one
    /// per type.
    /// </summary>
    public class ApplicationContext
    {
        private readonly ConcurrentDictionary<Type, object> _contexts = new ConcurrentDictionary<Type, object>();

        public static ApplicationContext Current { get; } = new ApplicationContext();

        private ApplicationContext()
        {
        }

        /// <summary>
        /// Registers the service for T, replacing an earlier one.
        /// </summary>
        public void RegisterContext<T>(T context)
        {
            _contexts[typeof(T)] = context;
        }

        /// <summary>
        /// The service registered for T, or default when none is.
        /// </summary>
        public T GetContext<T>()
        {
            return _contexts.TryGetValue(typeof(T), out var context) ? (T)context : default;
        }
    }
}
