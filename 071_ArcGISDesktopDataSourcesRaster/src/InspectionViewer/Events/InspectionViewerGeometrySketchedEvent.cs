/*
 * Reports that a geometry has been sketched, and carries three things: the image it was drawn on,
 * the feature's geometry info, and the kind of sketch. Publish packs these into a new args object
 * and broadcasts it on the event instance shared through the application's event aggregator. The
 * args derive from InspectionViewerEventArgs with the hint fixed to None, so the sketch type is
 * the only field that tells handlers how the geometry was produced. Handlers are attached with
 * Subscribe and detached by delegate or by token.
 */
using System;
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.DataSourcesRaster.InspectionViewer.Model.Feature;
using ArcGIS.Desktop.DataSourcesRaster.InspectionViewer.Common;

namespace ArcGIS.Desktop.DataSourcesRaster.InspectionViewer.Events
{
    internal sealed class InspectionViewerGeometrySketchedEventArgs : InspectionViewerEventArgs
    {
        internal IImageSourceInfo Image { get; private set; }

        internal InspectionFeatureEntryGeometryInfo Feature { get; private set; }

        internal InspectionViewerSketchType SketchType { get; private set; }

        /// <summary>
        /// All three values are stored as given and fixed by private setters. The constructor does
        /// not check any of them for null.
        /// </summary>
        internal InspectionViewerGeometrySketchedEventArgs(IImageSourceInfo image, InspectionFeatureEntryGeometryInfo feature, InspectionViewerSketchType sketchType)
            : base(InpsectionViewerEventHint.None)
        {
            Image = image;
            Feature = feature;
            SketchType = sketchType;
        }
    }

    internal sealed class InspectionViewerGeometrySketchedEvent : CompositePresentationEvent<InspectionViewerGeometrySketchedEventArgs>
    {
        public static SubscriptionToken Subscribe(Action<InspectionViewerGeometrySketchedEventArgs> action, bool keepSubscriberAlive = false)
        {
            return FrameworkApplication.EventAggregator.GetEvent<InspectionViewerGeometrySketchedEvent>().Register(action, keepSubscriberAlive);
        }

        public static void Unsubscribe(Action<InspectionViewerGeometrySketchedEventArgs> action)
        {
            FrameworkApplication.EventAggregator.GetEvent<InspectionViewerGeometrySketchedEvent>().Unregister(action);
        }

        public static void Unsubscribe(SubscriptionToken token)
        {
            FrameworkApplication.EventAggregator.GetEvent<InspectionViewerGeometrySketchedEvent>().Unregister(token);
        }

        /// <summary>
        /// Each call creates its own args object, so handlers that keep a payload are not affected
        /// by later publishes.
        /// </summary>
        public static void Publish(IImageSourceInfo image, InspectionFeatureEntryGeometryInfo feature, InspectionViewerSketchType sketchType)
        {
            FrameworkApplication.EventAggregator.GetEvent<InspectionViewerGeometrySketchedEvent>().Broadcast(new InspectionViewerGeometrySketchedEventArgs(image, feature, sketchType));
        }
    }
}
