/*
 * Signals, with no data, that the image shown in the inspection viewer is about to change.
 * InspectionViewerImageSetEvent, which carries the new image, is a separate event that subscribers
 * handle on their own.
 */
using System;
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.DataSourcesRaster.InspectionViewer.Events
{
    internal sealed class InspectionViewerImageChangingEvent : CompositePresentationEvent<EventArgs>
    {
        public static SubscriptionToken Subscribe(Action<EventArgs> action, bool keepSubscriberAlive = false)
        {
            return FrameworkApplication.EventAggregator.GetEvent<InspectionViewerImageChangingEvent>().Register(action, keepSubscriberAlive);
        }

        public static void Unsubscribe(Action<EventArgs> action)
        {
            FrameworkApplication.EventAggregator.GetEvent<InspectionViewerImageChangingEvent>().Unregister(action);
        }

        public static void Unsubscribe(SubscriptionToken token)
        {
            FrameworkApplication.EventAggregator.GetEvent<InspectionViewerImageChangingEvent>().Unregister(token);
        }

        /// <summary>
        /// Handlers receive EventArgs.Empty, so they are not told which image is being replaced or
        /// which image will replace it.
        /// </summary>
        public static void Publish()
        {
            FrameworkApplication.EventAggregator.GetEvent<InspectionViewerImageChangingEvent>().Broadcast(EventArgs.Empty);
        }
    }
}
