/*
 * Tells subscribers that an inspection field domain definition has been modified, and passes along
 * the modified DefineInspectionFieldDomainEntity. Publish wraps that entity in a new args object
 * on each call and broadcasts it on the event instance shared through the aggregator. Handlers
 * attach with Subscribe and detach by delegate or by token.
 */
using System;
using ArcGIS.Core.Events;
using ArcGIS.Desktop.DataSourcesRaster.InspectionViewer.Model.Schema;
using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.DataSourcesRaster.InspectionViewer.Events
{
    /// <summary>
    /// The args object holds a reference to the caller's entity rather than a snapshot, so handlers
    /// see that entity's current state when they read it.
    /// </summary>
    internal sealed class InspectionViewerDomainModifiedEventArgs : EventArgs
    {
        internal DefineInspectionFieldDomainEntity Entry { get; private set; }

        internal InspectionViewerDomainModifiedEventArgs(DefineInspectionFieldDomainEntity entry)
        {
            Entry = entry;
        }
    }

    internal sealed class InspectionViewerDomainModifiedEvent : CompositePresentationEvent<InspectionViewerDomainModifiedEventArgs>
    {
        public static SubscriptionToken Subscribe(Action<InspectionViewerDomainModifiedEventArgs> action, bool keepSubscriberAlive = false)
        {
            return FrameworkApplication.EventAggregator.GetEvent<InspectionViewerDomainModifiedEvent>().Register(action, keepSubscriberAlive);
        }

        public static void Unsubscribe(Action<InspectionViewerDomainModifiedEventArgs> action)
        {
            FrameworkApplication.EventAggregator.GetEvent<InspectionViewerDomainModifiedEvent>().Unregister(action);
        }

        public static void Unsubscribe(SubscriptionToken token)
        {
            FrameworkApplication.EventAggregator.GetEvent<InspectionViewerDomainModifiedEvent>().Unregister(token);
        }

        /// <summary>
        /// The entry is not validated here. A null entry reaches handlers as a null Entry.
        /// </summary>
        public static void Publish(DefineInspectionFieldDomainEntity entry)
        {
            FrameworkApplication.EventAggregator.GetEvent<InspectionViewerDomainModifiedEvent>().Broadcast(new InspectionViewerDomainModifiedEventArgs(entry));
        }
    }
}
