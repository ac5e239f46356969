using System;
using System.Collections.Generic;

namespace GalsaNia.Core.Service
{
    /// <summary>
    /// Process-wide registry of services, keyed by the type they are registered and fetched as.
    /// </summary>
    public class ServiceLocator
    {
        public static readonly ServiceLocator Instance = new ServiceLocator();

        private readonly Dictionary<Type, object> _services = new Dictionary<Type, object>();

        public void RegisterService<T>( T service )
        {
            _services[typeof(T)] = service;
        }

        /// <summary>
        /// Throws when no service is registered as T.
        /// </summary>
        public T GetService<T>()
        {
            object service;
            if( !_services.TryGetValue( typeof(T), out service ) )
                throw new InvalidOperationException( "No service registered as " + typeof(T).Name );
            return (T)service;
        }
    }
}
