/*
 * Announces through the application's event aggregator that an image's inspection state has
 * changed, and carries that image in a payload that cannot be changed. Each Publish call wraps the
 * image in a new args object and broadcasts it to every handler registered through Subscribe.
 * Handlers are removed either by passing the same delegate or by passing the token that Subscribe
 * returned.
 */
using System;
using ArcGIS.Core.Events;
using ArcGIS.Desktop.DataSourcesRaster.InspectionViewer.Common;
using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.DataSourcesRaster.InspectionViewer.Events
{
    internal sealed class ImageInspectionStateChangedEventArgs : EventArgs
    {
        internal IImageSourceInfo Image { get; private set; }

        internal ImageInspectionStateChangedEventArgs(IImageSourceInfo image)
        {
            Image = image;
        }
    }

    internal sealed class ImageInspectionStateChangedEvent : CompositePresentationEvent<ImageInspectionStateChangedEventArgs>
    {
        /// <summary>
        /// Keep the returned token when subscribing with a lambda. Unsubscribe(action) only finds a
        /// subscription whose delegate equals the one passed in.
        /// </summary>
        public static SubscriptionToken Subscribe(Action<ImageInspectionStateChangedEventArgs> action, bool keepSubscriberAlive = false)
        {
            return FrameworkApplication.EventAggregator.GetEvent<ImageInspectionStateChangedEvent>().Register(action, keepSubscriberAlive);
        }

        public static void Unsubscribe(Action<ImageInspectionStateChangedEventArgs> action)
        {
            FrameworkApplication.EventAggregator.GetEvent<ImageInspectionStateChangedEvent>().Unregister(action);
        }

        public static void Unsubscribe(SubscriptionToken token)
        {
            FrameworkApplication.EventAggregator.GetEvent<ImageInspectionStateChangedEvent>().Unregister(token);
        }

        public static void Publish(IImageSourceInfo image)
        {
            FrameworkApplication.EventAggregator.GetEvent<ImageInspectionStateChangedEvent>().Broadcast(
                new ImageInspectionStateChangedEventArgs(image));
        }
    }
}
