/*
 * Wraps an event-aggregator event that signals listeners to reload catalog items. Each static
 * helper fetches this event's single instance from the framework aggregator, then registers,
 * unregisters or broadcasts on it.
 */
using System;

using ArcGIS.Core.Events;
using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.Drone2Map.Sharing.CatalogDataset.Service
{
    internal sealed class RefreshCatalogItemsEvent : CompositePresentationEvent<EventArgs>
    {
        /// <summary>
        /// The returned token can later be passed to the token overload of Unsubscribe.
        /// </summary>
        public static SubscriptionToken Subscribe(Action<EventArgs> action, bool keepSubscriberAlive = false) =>
            FrameworkApplication.EventAggregator.GetEvent<RefreshCatalogItemsEvent>().Register(action, keepSubscriberAlive);

        public static void Unsubscribe(Action<EventArgs> action) =>
            FrameworkApplication.EventAggregator.GetEvent<RefreshCatalogItemsEvent>().Unregister(action);

        public static void Unsubscribe(SubscriptionToken token) =>
            FrameworkApplication.EventAggregator.GetEvent<RefreshCatalogItemsEvent>().Unregister(token);

        /// <summary>
        /// Broadcasts EventArgs.Empty, so subscribers receive no payload and react to the signal
        /// alone.
        /// </summary>
        public static void Publish() =>
            FrameworkApplication.EventAggregator.GetEvent<RefreshCatalogItemsEvent>().Broadcast(System.EventArgs.Empty);
    }
}
