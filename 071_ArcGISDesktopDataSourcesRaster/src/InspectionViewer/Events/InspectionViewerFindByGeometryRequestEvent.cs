/*
 * Carries a request to find inspection items by geometry, with an optional camera location, to
 * whichever handler is subscribed. Publish wraps both geometries in a new args object and
 * broadcasts it through the application's event aggregator. The args type derives from
 * InspectionViewerEventArgs, but it always fixes the hint to None. Handlers are added by Subscribe
 * and removed by delegate or by token.
 */
using System;
using ArcGIS.Core.Events;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.DataSourcesRaster.InspectionViewer.Events
{
    internal sealed class InspectionViewerFindByGeometryRequestEventArgs : InspectionViewerEventArgs
    {
        internal Geometry Geometry { get; private set; }

        internal Geometry CameraLocation { get; private set; }

        /// <summary>
        /// The hint is always None, so subscribers get no other hint from this event.
        /// CameraLocation stays null when the caller leaves it out.
        /// </summary>
        internal InspectionViewerFindByGeometryRequestEventArgs(Geometry geometry, Geometry cameraLocation = null)
            : base (InpsectionViewerEventHint.None)
        {
            Geometry = geometry;
            CameraLocation = cameraLocation;
        }
    }

    internal sealed class InspectionViewerFindByGeometryRequestEvent : CompositePresentationEvent<InspectionViewerFindByGeometryRequestEventArgs>
    {
        public static SubscriptionToken Subscribe(Action<InspectionViewerFindByGeometryRequestEventArgs> action, bool keepSubscriberAlive = false)
        {
            return FrameworkApplication.EventAggregator.GetEvent<InspectionViewerFindByGeometryRequestEvent>().Register(action, keepSubscriberAlive);
        }

        public static void Unsubscribe(Action<InspectionViewerFindByGeometryRequestEventArgs> action)
        {
            FrameworkApplication.EventAggregator.GetEvent<InspectionViewerFindByGeometryRequestEvent>().Unregister(action);
        }

        public static void Unsubscribe(SubscriptionToken token)
        {
            FrameworkApplication.EventAggregator.GetEvent<InspectionViewerFindByGeometryRequestEvent>().Unregister(token);
        }

        /// <summary>
        /// Callers that pass only a geometry publish a request whose CameraLocation is null.
        /// Handlers must allow for that case.
        /// </summary>
        public static void Publish(Geometry geometry, Geometry cameraLocation = null)
        {
            FrameworkApplication.EventAggregator.GetEvent<InspectionViewerFindByGeometryRequestEvent>().Broadcast(new InspectionViewerFindByGeometryRequestEventArgs(geometry, cameraLocation));
        }
    }
}
