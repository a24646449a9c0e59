/*
 * Reports that an inspection feature attribute has changed, and pairs the attribute with an
 * InspectionFieldModifiedHint that describes the kind of change. Publish builds a new args object
 * from both values and broadcasts it through the application's event aggregator to handlers
 * registered with Subscribe. This args type derives directly from EventArgs, not from
 * InspectionViewerEventArgs, so its Hint has a different type from the hint used by the other
 * inspection viewer args.
 */
using System;
using ArcGIS.Core.Events;
using ArcGIS.Desktop.DataSourcesRaster.InspectionViewer.Model.Schema;
using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.DataSourcesRaster.InspectionViewer.Events
{
    internal sealed class InspectionViewerFieldModifiedEventArgs : EventArgs
    {
        internal InspectionFeatureAttribute Field { get; private set; }

        internal InspectionFieldModifiedHint Hint { get; private set; }

        /// <summary>
        /// Both values are stored as given, and neither can be changed after construction because
        /// the setters are private.
        /// </summary>
        internal InspectionViewerFieldModifiedEventArgs(InspectionFeatureAttribute field, InspectionFieldModifiedHint hint)
        {
            Hint = hint;
            Field = field;
        }
    }

    internal sealed class InspectionViewerFieldModifiedEvent : CompositePresentationEvent<InspectionViewerFieldModifiedEventArgs>
    {
        public static SubscriptionToken Subscribe(Action<InspectionViewerFieldModifiedEventArgs> action, bool keepSubscriberAlive = false)
        {
            return FrameworkApplication.EventAggregator.GetEvent<InspectionViewerFieldModifiedEvent>().Register(action, keepSubscriberAlive);
        }

        public static void Unsubscribe(Action<InspectionViewerFieldModifiedEventArgs> action)
        {
            FrameworkApplication.EventAggregator.GetEvent<InspectionViewerFieldModifiedEvent>().Unregister(action);
        }

        public static void Unsubscribe(SubscriptionToken token)
        {
            FrameworkApplication.EventAggregator.GetEvent<InspectionViewerFieldModifiedEvent>().Unregister(token);
        }

        /// <summary>
        /// Callers must supply a hint on every publish, because this method has no default value
        /// for it.
        /// </summary>
        public static void Publish(InspectionFeatureAttribute field, InspectionFieldModifiedHint hint)
        {
            FrameworkApplication.EventAggregator.GetEvent<InspectionViewerFieldModifiedEvent>().Broadcast(new InspectionViewerFieldModifiedEventArgs(field, hint));
        }
    }
}
