using System;
using System.Collections.Generic;

namespace caltevia.Common.Core
{
    /// <summary>
    /// Holds services by type: one registered instance for each service type.
    /// </summary>
    public class ServiceLocator
    {
        #region Data

        private readonly Dictionary<Type, object> services = new Dictionary<Type, object>();

        #endregion

        #region Public Members

        /// <summary>
        /// Registers the service under the type T, replacing one registered before.
        /// </summary>
        /// <typeparam name="T">The type the service is found by.</typeparam>
        /// <param name="service">The service.</param>
        public void RegisterService<T>(T service)
        {
            this.services[typeof(T)] = service;
        }

        /// <summary>
        /// Gets the service registered under the type T, or default(T) when there is none.
        /// </summary>
        /// <typeparam name="T">The type of service to retrieve.</typeparam>
        public T GetService<T>()
        {
            object service;
            if (this.services.TryGetValue(typeof(T), out service))
            {
                return (T)service;
            }

            return default(T);
        }

        #endregion
    }
}
