/*
 * Wraps the application's event aggregator so inspection viewer code can subscribe to, unsubscribe
 * from and broadcast one shared event without holding the event object. Each method looks the
 * event up with GetEvent, which hands back the aggregator's instance, so a handler registered here
 * receives the broadcasts made by the publish methods below. Handlers receive the base argument
 * type and tell broadcasts apart by the hint, while the feature publishers send entry arguments
 * that also carry the feature.
 */
using System;
using ArcGIS.Core.Events;
using ArcGIS.Desktop.DataSourcesRaster.InspectionViewer.Model.Feature;
using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.DataSourcesRaster.InspectionViewer.Events
{
    internal sealed class InspectionViewerEvent : CompositePresentationEvent<InspectionViewerEventArgs>
    {
        #region General Events

        /// <summary>
        /// The returned token can be passed to the token overload of Unsubscribe;
        /// keepSubscriberAlive defaults to false, so pass true to have the event keep a strong hold
        /// on the action.
        /// </summary>
        public static SubscriptionToken Subscribe(Action<InspectionViewerEventArgs> action,
                                                  bool keepSubscriberAlive = false)
        {
            return FrameworkApplication.EventAggregator.GetEvent<InspectionViewerEvent>()
                .Register(action, keepSubscriberAlive);
        }

        /// <summary>
        /// Removal is by delegate, so the action passed must be the same delegate that was
        /// registered, not a new lambda with the same body.
        /// </summary>
        public static void Unsubscribe(Action<InspectionViewerEventArgs> action)
        {
            FrameworkApplication.EventAggregator.GetEvent<InspectionViewerEvent>().Unregister(action);
        }

        public static void Unsubscribe(SubscriptionToken token)
        {
            FrameworkApplication.EventAggregator.GetEvent<InspectionViewerEvent>().Unregister(token);
        }

        #endregion General Events

        #region Universal Event

        /// <summary>
        /// The four feature publishers differ only in the hint they attach, so a handler should
        /// check the hint before acting on the feature it carries.
        /// </summary>
        public static void PublishInspectionCreated(InspectionFeature entry)
        {
            FrameworkApplication.EventAggregator.GetEvent<InspectionViewerEvent>()
                .Broadcast(new InspectionViewerEntryEventArgs(entry,
                                                              InpsectionViewerEventHint.
                                                                  InspectionFeatureCreated));
        }

        public static void PublishInspectionCreationFailed(InspectionFeature entry)
        {
            FrameworkApplication.EventAggregator.GetEvent<InspectionViewerEvent>()
                .Broadcast(new InspectionViewerEntryEventArgs(entry,
                                                              InpsectionViewerEventHint.
                                                                  InspectionFeatureCreationFailed));
        }

        public static void PublishInspectionFeatureDeleted(InspectionFeature entry)
        {
            FrameworkApplication.EventAggregator.GetEvent<InspectionViewerEvent>()
                .Broadcast(new InspectionViewerEntryEventArgs(entry,
                                                              InpsectionViewerEventHint.
                                                                  InspectionFeatureDeleted));
        }

        public static void PublishInspectionStateReset(InspectionFeature loadingInspectionFeature)
        {
            FrameworkApplication.EventAggregator.GetEvent<InspectionViewerEvent>()
                .Broadcast(new InspectionViewerEntryEventArgs(loadingInspectionFeature,
                                                              InpsectionViewerEventHint.InspectionStateReset));
        }

        /// <summary>
        /// Sends base arguments with no feature attached; called without an argument the hint is
        /// None, which handlers that switch on the hint need to allow for.
        /// </summary>
        public static void Publish(InpsectionViewerEventHint hint = InpsectionViewerEventHint.None)
        {
            FrameworkApplication.EventAggregator.GetEvent<InspectionViewerEvent>()
                .Broadcast(new InspectionViewerEventArgs(hint));
        }

        #endregion Universal Event
    }
}
