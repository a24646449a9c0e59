/*
 * Defines two events that share one set of payload types. One event announces that a single
 * inspection feature has loaded, and the other announces that the selection has changed to a list
 * of features. Each payload is fixed when it is built. Both event classes resolve their single
 * instance from the application's event aggregator, so Publish reaches every handler registered
 * through that class's Subscribe. Handlers are detached by delegate or by the token that Subscribe
 * returned. Subscribing to one of these events never delivers the other event's broadcasts.
 */
using System;
using System.Collections.Generic;
using ArcGIS.Core.Events;
using ArcGIS.Desktop.DataSourcesRaster.InspectionViewer.Model.Feature;
using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.DataSourcesRaster.InspectionViewer.Events
{
    /// <summary>
    /// The list is stored by reference, so the args expose the caller's list rather than a copy.
    /// The read-only interface prevents handlers from changing the list through this property.
    /// </summary>
    internal sealed class InspectionFeaturesEventArgs : EventArgs
    {
        internal IReadOnlyList<InspectionFeature> Entries { get; private set; }

        internal InspectionFeaturesEventArgs(IReadOnlyList<InspectionFeature> entries)
        {
            Entries = entries;
        }
    }

    /// <summary>
    /// This payload holds one feature, which InspectionFeatureLoadedEvent uses to tell handlers
    /// which feature finished loading.
    /// </summary>
    internal sealed class InspectionFeatureEventArgs : EventArgs
    {
        internal InspectionFeature Entry { get; private set; }

        internal InspectionFeatureEventArgs(InspectionFeature entry)
        {
            Entry = entry;
        }
    }

    /// <summary>
    /// Publish takes a single feature and wraps it in InspectionFeatureEventArgs, so handlers read
    /// the loaded feature from the Entry property.
    /// </summary>
    internal sealed class InspectionFeatureLoadedEvent : CompositePresentationEvent<InspectionFeatureEventArgs>
    {
        public static SubscriptionToken Subscribe(Action<InspectionFeatureEventArgs> action, bool keepSubscriberAlive = false)
        {
            return FrameworkApplication.EventAggregator.GetEvent<InspectionFeatureLoadedEvent>().Register(action, keepSubscriberAlive);
        }

        public static void Unsubscribe(Action<InspectionFeatureEventArgs> action)
        {
            FrameworkApplication.EventAggregator.GetEvent<InspectionFeatureLoadedEvent>().Unregister(action);
        }

        public static void Unsubscribe(SubscriptionToken token)
        {
            FrameworkApplication.EventAggregator.GetEvent<InspectionFeatureLoadedEvent>().Unregister(token);
        }

        public static void Publish(InspectionFeature entry)
        {
            FrameworkApplication.EventAggregator.GetEvent<InspectionFeatureLoadedEvent>().Broadcast(new InspectionFeatureEventArgs(entry));
        }
    }

    /// <summary>
    /// This event uses the list payload, so a single broadcast tells handlers about the whole new
    /// selection rather than one feature at a time.
    /// </summary>
    internal sealed class InspectionViewerSelectionChangedEvent : CompositePresentationEvent<InspectionFeaturesEventArgs>
    {
        public static SubscriptionToken Subscribe(Action<InspectionFeaturesEventArgs> action, bool keepSubscriberAlive = false)
        {
            return FrameworkApplication.EventAggregator.GetEvent<InspectionViewerSelectionChangedEvent>().Register(action, keepSubscriberAlive);
        }

        public static void Unsubscribe(Action<InspectionFeaturesEventArgs> action)
        {
            FrameworkApplication.EventAggregator.GetEvent<InspectionViewerSelectionChangedEvent>().Unregister(action);
        }

        public static void Unsubscribe(SubscriptionToken token)
        {
            FrameworkApplication.EventAggregator.GetEvent<InspectionViewerSelectionChangedEvent>().Unregister(token);
        }

        /// <summary>
        /// Passing an empty list broadcasts a selection that has no entries. The list is not
        /// checked for null before it is wrapped.
        /// </summary>
        public static void Publish(IReadOnlyList<InspectionFeature> entries)
        {
            FrameworkApplication.EventAggregator.GetEvent<InspectionViewerSelectionChangedEvent>().Broadcast(new InspectionFeaturesEventArgs(entries));
        }
    }
}
