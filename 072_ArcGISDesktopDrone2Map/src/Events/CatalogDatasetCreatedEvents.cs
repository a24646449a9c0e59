/*
 * Announces through the application's event aggregator that a dataset was created at a catalog
 * path. Publish wraps the path in an args object and broadcasts it, while Subscribe and both
 * Unsubscribe overloads add and remove handlers on the same aggregator event.
 */
using System;
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;

namespace ArcGIS.Desktop.Drone2Map.Events
{
    internal sealed class CatalogDatasetCreatedEventArgs : EventArgs
    {
        public string CatalogPath { get; }
        public CatalogDatasetCreatedEventArgs(string catalogPath)
        {
            CatalogPath = catalogPath;
        }
    }
    internal sealed class CatalogDatasetCreatedEvent : CompositePresentationEvent<CatalogDatasetCreatedEventArgs>
    {
        /// <summary>
        /// When keepSubscriberAlive is false the aggregator holds the handler weakly, so a
        /// subscriber that gets collected stops receiving events; keep the returned token to
        /// unsubscribe later.
        /// </summary>
        public static SubscriptionToken Subscribe(System.Action<CatalogDatasetCreatedEventArgs> action, bool keepSubscriberAlive = false)
        {
            return FrameworkApplication.EventAggregator.GetEvent<CatalogDatasetCreatedEvent>().Register(action, keepSubscriberAlive);
        }

        public static void Unsubscribe(System.Action<CatalogDatasetCreatedEventArgs> action)
        {
            FrameworkApplication.EventAggregator.GetEvent<CatalogDatasetCreatedEvent>().Unregister(action);
        }

        public static void Unsubscribe(SubscriptionToken token)
        {
            FrameworkApplication.EventAggregator.GetEvent<CatalogDatasetCreatedEvent>().Unregister(token);
        }

        public static void Publish(string catalogPath)
        {
            FrameworkApplication.EventAggregator.GetEvent<CatalogDatasetCreatedEvent>().Broadcast(new CatalogDatasetCreatedEventArgs(catalogPath));
        }
    }
}
