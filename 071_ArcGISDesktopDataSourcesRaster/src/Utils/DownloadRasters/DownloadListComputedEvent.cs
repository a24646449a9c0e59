/*
 * Static helpers that send a computed download list through the framework event aggregator. Each
 * call fetches the shared DownloadListComputedEvent instance, so publishers and subscribers need
 * no reference to each other. Subscribe returns a token that the token overload of Unsubscribe
 * accepts, and only this assembly can call Publish.
 */
using System;
using ArcGIS.Desktop.Framework;
using ArcGIS.Core.Events;

namespace ArcGIS.Desktop.DataSourcesRaster.Utils.DownloadRasters
{
    sealed class DownloadListComputedEvent : CompositePresentationEvent<DownloadListComputedEventArgs>
    {
        /// <summary>
        /// The action stays registered until it is removed with one of the Unsubscribe overloads.
        /// </summary>
        public static SubscriptionToken Subscribe(Action<DownloadListComputedEventArgs> action, bool keepSubscriberAlive = false) =>
            FrameworkApplication.EventAggregator.GetEvent<DownloadListComputedEvent>()
            .Register(action, keepSubscriberAlive);

        public static void Unsubscribe(Action<DownloadListComputedEventArgs> action) =>
            FrameworkApplication.EventAggregator.GetEvent<DownloadListComputedEvent>()
            .Unregister(action);

        public static void Unsubscribe(SubscriptionToken token) =>
            FrameworkApplication.EventAggregator.GetEvent<DownloadListComputedEvent>()
            .Unregister(token);

        internal static void Publish(DownloadListComputedEventArgs eventArgs) =>
            FrameworkApplication.EventAggregator.GetEvent<DownloadListComputedEvent>()
            .Broadcast(eventArgs);
    }
}
