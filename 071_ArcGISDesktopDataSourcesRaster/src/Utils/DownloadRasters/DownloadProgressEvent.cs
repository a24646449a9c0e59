/*
 * Static helpers that send download progress through the framework event aggregator. Every member
 * looks up the same DownloadProgressEvent, so each subscriber receives every broadcast
 * DownloadProgressEventArgs. Subscribe returns a token that the token overload of Unsubscribe
 * accepts, and only this assembly can Publish.
 */
using System;
using ArcGIS.Desktop.Framework;
using ArcGIS.Core.Events;

namespace ArcGIS.Desktop.DataSourcesRaster.Utils.DownloadRasters
{
    sealed class DownloadProgressEvent : CompositePresentationEvent<DownloadProgressEventArgs>
    {
        public static SubscriptionToken Subscribe(Action<DownloadProgressEventArgs> action, bool keepSubscriberAlive = false) =>
            FrameworkApplication.EventAggregator.GetEvent<DownloadProgressEvent>()
            .Register(action, keepSubscriberAlive);

        public static void Unsubscribe(Action<DownloadProgressEventArgs> action) =>
            FrameworkApplication.EventAggregator.GetEvent<DownloadProgressEvent>()
            .Unregister(action);

        public static void Unsubscribe(SubscriptionToken token) =>
            FrameworkApplication.EventAggregator.GetEvent<DownloadProgressEvent>()
            .Unregister(token);

        internal static void Publish(DownloadProgressEventArgs eventArgs) =>
            FrameworkApplication.EventAggregator.GetEvent<DownloadProgressEvent>()
            .Broadcast(eventArgs);
    }
}
