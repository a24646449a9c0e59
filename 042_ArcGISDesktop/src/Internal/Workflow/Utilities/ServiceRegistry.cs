/*
 * Keeps one service container per connection path, and fills each container at creation with
 * wrappers around four native workflow services found through ServiceManager. Entries are keyed by
 * the service type's GUID and hold the instance the factory built at registration, so Find returns
 * that same instance every time. The static Find creates a container on first use of a path, under
 * a lock. SetTemporaryService swaps in a replacement and restores the earlier instance when
 * disposed.
 */
using System;
using System.Collections.Generic;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Workflow;
using ServiceContracts;
using ServiceContracts.NativeWrappers;

namespace ArcGIS.Desktop.Internal.Workflow.Utilities
{
    internal class ServiceRegistry
    {
        /// <summary>
        /// The key is typeof(T).GUID as a string and the value is the already-built service;
        /// lockObj guards every read and write.
        /// </summary>
        private Dictionary<string, object> services = new Dictionary<string, object>();
        private object lockObj = new object();

        #region Server Management
        private static Dictionary<string, ServiceRegistry> connections = new Dictionary<string, ServiceRegistry>();
        
        private ServiceRegistry(string path)
        {
            IWorkflowConnectionService angulus = new ConnectionServiceWrapper(
                ServiceManager.Find<INativeWorkflowConnectionService>());
            IJobService job = new JobServiceWrapper(ServiceManager.Find<INativeJobService>());
            IConfigurationService config = new ConfigurationServiceWrapper(
                ServiceManager.Find<INativeConfigurationService>());
            IWorkflowExecutionService execution = new WorkflowExecutionServiceWrapper(ServiceManager.Find<INativeWorkflowExecutionService>());
            SetService<IWorkflowConnectionService>(() => angulus);
            SetService<IJobService>(() => job);
            SetService<IConfigurationService>(() => config);
            SetService<IWorkflowExecutionService>(() => execution);
        }

        internal void SetService<T>(Func<T> serviceFactoryMethod)
        {
            lock (lockObj)
            {
                string key = typeof(T).GUID.ToString();
                // The factory runs once here, at registration, and not on each Find. A second
                // registration for the same type replaces the first.
                services[key] = serviceFactoryMethod();
            }
        }

        public T Find<T>()
        {
            lock (lockObj)
            {
                string key = typeof(T).GUID.ToString();
                if (services.ContainsKey(key))
                {
                    return (T)services[key];
                }
                // TemporaryService relies on this exception type to detect that there is no
                // service to replace.
                throw new ArgumentException("Unregistered Service");
            }
        }
        #endregion

        #region static indexing & searching of Registry 

        public static T Find<T>(string path)
        {
            // Normalizing makes different spellings of one connection share a container.
            // SetService(path, ...) and Clear use the path as given, so they reach the same entry
            // only when passed an already normalized path.
            path = WorkflowModule.NormalizePath(path);

            // The static connections dictionary is used here under a lock, and a registry is
            // created on first use for each path.
            ServiceRegistry registry;
            lock (connections)
            {
                if (!connections.ContainsKey(path))
                {
                    connections[path] = new ServiceRegistry(path);
                }
                registry = connections[path];
            }
            return registry.Find<T>();
        }

        internal static void SetService<T>(string path, Func<T> serviceFactoryMethod)
        {
            if (!connections.ContainsKey(path))
            {
                connections[path] = new ServiceRegistry(path);
            }
            connections[path].SetService<T>(serviceFactoryMethod);
        }

        internal static IDisposable SetTemporaryService<T>(string path, T service)
        {
            // Typical use is a using block: the replacement is active inside it, and Dispose puts
            // the earlier instance back. Overlapping temporaries for one type restore correctly
            // only when they are disposed in reverse order.
            return new TemporaryService<T>(WorkflowModule.NormalizePath(path), service);
        }

        internal static void Clear(string path)
        {
            if (connections.ContainsKey(path))
            {
                connections.Remove(path);
            }
        }

        private sealed class TemporaryService<T> : IDisposable
        {
            T existing;
            string path;

            public TemporaryService(string path, T service)
            {
                this.path = path;
                try
                {
                    // Fetching the current instance first saves it for Dispose and also requires T
                    // to be registered already, so T must be the exact registered interface type.
                    existing = Find<T>(this.path);
                }
                catch (ArgumentException e)
                {
                    throw new ArgumentException(
                        "This service does not replace an existing registered server. If using inferred types, ensure the type is the type to override, not the type of a stub"
                        , e);
                }
                SetService<T>(this.path, () => service);
            }

            public void Dispose()
            {
                SetService<T>(path, () => existing);
            }
        }
        #endregion
    }
}
