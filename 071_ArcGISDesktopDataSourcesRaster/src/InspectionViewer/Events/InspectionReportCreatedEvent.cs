/*
 * Announces that an inspection report has been created, and carries the report's file path as a
 * string. Publish builds a new args object from the path and broadcasts it on the single event
 * instance held by the aggregator. Subscribers registered through Subscribe receive it and are
 * later removed by delegate or by the returned token. The path is fixed when the args object is
 * built.
 */
using System;
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.DataSourcesRaster.InspectionViewer.Events
{
    internal sealed class InspectionReportCreatedEventArgs : EventArgs
    {
        internal String InspectionReportPath { get; private set; }

        internal InspectionReportCreatedEventArgs(String inspectionReportPath)
        {
            InspectionReportPath = inspectionReportPath;
        }
    }

    internal sealed class InspectionReportCreatedEvent : CompositePresentationEvent<InspectionReportCreatedEventArgs>
    {
        public static SubscriptionToken Subscribe(Action<InspectionReportCreatedEventArgs> action, bool keepSubscriberAlive = false)
        {
            return FrameworkApplication.EventAggregator.GetEvent<InspectionReportCreatedEvent>().Register(action, keepSubscriberAlive);
        }

        public static void Unsubscribe(Action<InspectionReportCreatedEventArgs> action)
        {
            FrameworkApplication.EventAggregator.GetEvent<InspectionReportCreatedEvent>().Unregister(action);
        }

        public static void Unsubscribe(SubscriptionToken token)
        {
            FrameworkApplication.EventAggregator.GetEvent<InspectionReportCreatedEvent>().Unregister(token);
        }

        /// <summary>
        /// The path is forwarded unchanged. Nothing here checks it for null or empty, so handlers
        /// receive whatever the caller passed.
        /// </summary>
        public static void Publish(String inspectionReportPath)
        {
            FrameworkApplication.EventAggregator.GetEvent<InspectionReportCreatedEvent>().Broadcast(
                new InspectionReportCreatedEventArgs(inspectionReportPath));
        }
    }
}
