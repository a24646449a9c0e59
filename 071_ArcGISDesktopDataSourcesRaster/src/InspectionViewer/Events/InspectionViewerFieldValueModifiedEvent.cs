/*
 * Notifies subscribers that an inspection field definition's value has been modified, and carries
 * the DefineInspectionFieldEntity involved. Each Publish creates a new args object around the
 * entity and broadcasts it on the single event instance resolved from the application's event
 * aggregator. Handlers receive it until they are removed, either with the same delegate or with
 * the token that Subscribe returned.
 */
using System;
using ArcGIS.Core.Events;
using ArcGIS.Desktop.DataSourcesRaster.InspectionViewer.Model.Schema;
using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.DataSourcesRaster.InspectionViewer.Events
{
    internal sealed class InspectionViewerFieldValueModifiedEventArgs : EventArgs
    {
        internal DefineInspectionFieldEntity InspectionFieldValue { get; private set; }
        internal InspectionViewerFieldValueModifiedEventArgs(DefineInspectionFieldEntity fieldValue)
        {
            InspectionFieldValue = fieldValue;
        }
    }

    internal sealed class InspectionViewerFieldValueModifiedEvent : CompositePresentationEvent<InspectionViewerFieldValueModifiedEventArgs>
    {
        public static SubscriptionToken Subscribe(Action<InspectionViewerFieldValueModifiedEventArgs> action, bool keepSubscriberAlive = false)
        {
            return FrameworkApplication.EventAggregator.GetEvent<InspectionViewerFieldValueModifiedEvent>().Register(action, keepSubscriberAlive);
        }

        public static void Unsubscribe(Action<InspectionViewerFieldValueModifiedEventArgs> action)
        {
            FrameworkApplication.EventAggregator.GetEvent<InspectionViewerFieldValueModifiedEvent>().Unregister(action);
        }

        public static void Unsubscribe(SubscriptionToken token)
        {
            FrameworkApplication.EventAggregator.GetEvent<InspectionViewerFieldValueModifiedEvent>().Unregister(token);
        }

        /// <summary>
        /// The entity reference is passed to handlers as it is, so any later changes to the entity
        /// are visible to handlers that keep the args.
        /// </summary>
        public static void Publish(DefineInspectionFieldEntity fieldValue)
        {
            FrameworkApplication.EventAggregator.GetEvent<InspectionViewerFieldValueModifiedEvent>().Broadcast(new InspectionViewerFieldValueModifiedEventArgs(fieldValue));
        }
    }
}
