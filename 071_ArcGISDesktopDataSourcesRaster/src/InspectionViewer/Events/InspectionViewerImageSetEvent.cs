/*
 * Announces the image that the inspection viewer has been set to, and carries that image in a
 * payload that cannot be changed. Publish wraps the image in a new args object and broadcasts it
 * through the application's event aggregator to every handler registered with Subscribe. Handlers
 * are removed either by passing the same delegate or by passing the returned token.
 */
using System;
using ArcGIS.Core.Events;
using ArcGIS.Desktop.DataSourcesRaster.InspectionViewer.Common;
using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.DataSourcesRaster.InspectionViewer.Events
{
    internal sealed class InspectionViewerImageSetEventArgs : EventArgs
    {
        internal IImageSourceInfo Image { get; private set; }

        internal InspectionViewerImageSetEventArgs(IImageSourceInfo image)
        {
            Image = image;
        }
    }

    internal sealed class InspectionViewerImageSetEvent : CompositePresentationEvent<InspectionViewerImageSetEventArgs>
    {
        public static SubscriptionToken Subscribe(Action<InspectionViewerImageSetEventArgs> action, bool keepSubscriberAlive = false)
        {
            return FrameworkApplication.EventAggregator.GetEvent<InspectionViewerImageSetEvent>().Register(action, keepSubscriberAlive);
        }

        public static void Unsubscribe(Action<InspectionViewerImageSetEventArgs> action)
        {
            FrameworkApplication.EventAggregator.GetEvent<InspectionViewerImageSetEvent>().Unregister(action);
        }

        public static void Unsubscribe(SubscriptionToken token)
        {
            FrameworkApplication.EventAggregator.GetEvent<InspectionViewerImageSetEvent>().Unregister(token);
        }

        /// <summary>
        /// The image is forwarded without any check, so a null image reaches handlers as a null
        /// Image property.
        /// </summary>
        public static void Publish(IImageSourceInfo image)
        {
            FrameworkApplication.EventAggregator.GetEvent<InspectionViewerImageSetEvent>().Broadcast(new InspectionViewerImageSetEventArgs(image));
        }
    }
}
