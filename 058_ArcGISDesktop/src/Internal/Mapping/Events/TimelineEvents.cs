using ArcGIS.Core.Events;
using ArcGIS.Desktop.Framework;
using System;
using ArcGIS.Desktop.Mapping.Events;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using System.Windows.Threading;
using System.Diagnostics.CodeAnalysis;

namespace ArcGIS.Desktop.Internal.Mapping.Events
{
    #region Internal Timeline event args and events

    /// <summary>
    /// A Timeline events which fires when swimlanes are reordered.
    /// </summary>
    public sealed class TimelineSwimlaneReorderedEvent : CompositePresentationEvent<TimelineSwimlaneReorderedEventArgs>
    {
		/// <summary>
		/// Subscribe to the TimelineSwimlaneReorderedEvent event.
		/// </summary>
        public static SubscriptionToken Subscribe(Action<TimelineSwimlaneReorderedEventArgs> action, bool keepSubscriberAlive = false)
        {
            // The event instance is looked up from the application aggregator on every call rather
            // than kept in a field, so all callers share the single channel the aggregator owns.
            // With keepSubscriberAlive left false the handler is held weakly and stops firing once
            // its owner is collected; passing true keeps it alive until it is unsubscribed.
            return FrameworkApplication.EventAggregator.GetEvent<TimelineSwimlaneReorderedEvent>().Register(action, keepSubscriberAlive);
        }

        /// <summary>
        /// Unsubscribe from the TimelineSwimlaneReorderedEvent event.
        /// </summary>
        public static void Unsubscribe(Action<TimelineSwimlaneReorderedEventArgs> action)
        {
            // Removal by delegate needs the same handler that was registered; the token overload
            // below avoids keeping that delegate around.
            FrameworkApplication.EventAggregator.GetEvent<TimelineSwimlaneReorderedEvent>().Unregister(action);
        }

        /// <summary>
        /// Unsubscribe from the TimelineSwimlaneReorderedEvent event.
        /// </summary>
        public static void Unsubscribe(SubscriptionToken token)
        {
            FrameworkApplication.EventAggregator.GetEvent<TimelineSwimlaneReorderedEvent>().Unregister(token);
        }

        /// <summary>
        /// Internal, so only this assembly can announce a swimlane reorder; outside code can only
        /// listen.
        /// </summary>
        internal static void Publish(TimelineSwimlaneReorderedEventArgs timelineSwimlaneReorderedEventArgs)
        {
            FrameworkApplication.EventAggregator.GetEvent<TimelineSwimlaneReorderedEvent>().Broadcast(timelineSwimlaneReorderedEventArgs);
        }
    }

    /// <summary>
    /// A Timeline events which fires when layers are reordered.
    /// </summary>
    public sealed class TimelineLayersReorderedEvent : CompositePresentationEvent<TimelineLayersReorderedEventArgs>
    {
		/// <summary>
		/// Subscribe to the TimelineLayersReorderedEvent event.
		/// </summary>
        public static SubscriptionToken Subscribe(Action<TimelineLayersReorderedEventArgs> action, bool keepSubscriberAlive = false)
        {
            // Same pattern as the swimlane event: the instance is looked up on each call, and the
            // subscription is weak unless keepSubscriberAlive is true.
            return FrameworkApplication.EventAggregator.GetEvent<TimelineLayersReorderedEvent>().Register(action, keepSubscriberAlive);
        }

        /// <summary>
        /// Unsubscribe from the TimelineLayersReorderedEvent event.
        /// </summary>
        public static void Unsubscribe(Action<TimelineLayersReorderedEventArgs> action)
        {
            FrameworkApplication.EventAggregator.GetEvent<TimelineLayersReorderedEvent>().Unregister(action);
        }

        /// <summary>
        /// Unsubscribe from the TimelineLayersReorderedEvent event.
        /// </summary>
        public static void Unsubscribe(SubscriptionToken token)
        {
            FrameworkApplication.EventAggregator.GetEvent<TimelineLayersReorderedEvent>().Unregister(token);
        }

        /// <summary>
        /// Internal like the swimlane publisher. Layer reorders travel on their own channel, so
        /// listening for swimlane reorders does not deliver them.
        /// </summary>
        internal static void Publish(TimelineLayersReorderedEventArgs timelineLayersReorderedEventArgs)
        {
            FrameworkApplication.EventAggregator.GetEvent<TimelineLayersReorderedEvent>().Broadcast(timelineLayersReorderedEventArgs);
        }
    }

    /// <summary>
    /// A Timeline events which fires when a layer's timeline properties have changed.
    /// </summary>
    public sealed class TimelineLayerPropertiesChangedEvent : CompositePresentationEvent<TimelineLayerPropertiesChangedEventArgs>
    {
		/// <summary>
		/// Subscribe to the TimelineLayerPropertiesChangedEvent event.
		/// </summary>
        public static SubscriptionToken Subscribe(Action<TimelineLayerPropertiesChangedEventArgs> action, bool keepSubscriberAlive = false)
        {
            // Property changes use a channel separate from both reorder events, so a handler that
            // cares about order and properties must subscribe to each.
            return FrameworkApplication.EventAggregator.GetEvent<TimelineLayerPropertiesChangedEvent>().Register(action, keepSubscriberAlive);
        }

        /// <summary>
        /// Unsubscribe from the TimelineLayerPropertiesChangedEvent event.
        /// </summary>
        public static void Unsubscribe(Action<TimelineLayerPropertiesChangedEventArgs> action)
        {
            FrameworkApplication.EventAggregator.GetEvent<TimelineLayerPropertiesChangedEvent>().Unregister(action);
        }

        /// <summary>
        /// Unsubscribe from the TimelineLayerPropertiesChangedEvent event.
        /// </summary>
        public static void Unsubscribe(SubscriptionToken token)
        {
            FrameworkApplication.EventAggregator.GetEvent<TimelineLayerPropertiesChangedEvent>().Unregister(token);
        }

        internal static void Publish(TimelineLayerPropertiesChangedEventArgs timelineLayerPropertiesChangedEventArgs)
        {
            FrameworkApplication.EventAggregator.GetEvent<TimelineLayerPropertiesChangedEvent>().Broadcast(timelineLayerPropertiesChangedEventArgs);
        }
    }

    /// <summary>
    /// A Timeline events which fires when the properties of layer's time aware datasource have changed.
    /// </summary>
    public sealed class TimelineLaneDataSourcePropertiesChangedEvent : CompositePresentationEvent<TimelineLaneDataSourcePropertiesChangedEventArgs>
    {
        /// <summary>
        /// Subscribe to the TimelineLaneDataSourcePropertiesChangedEvent event.
        /// </summary>
        public static SubscriptionToken Subscribe(Action<TimelineLaneDataSourcePropertiesChangedEventArgs> action, bool keepSubscriberAlive = false)
        {
            // Data source changes use yet another channel; subscribing to
            // TimelineLayerPropertiesChangedEvent does not deliver them.
            return FrameworkApplication.EventAggregator.GetEvent<TimelineLaneDataSourcePropertiesChangedEvent>().Register(action, keepSubscriberAlive);
        }

        /// <summary>
        /// Unsubscribe from the TimelineLaneDataSourcePropertiesChangedEvent event.
        /// </summary>
        public static void Unsubscribe(Action<TimelineLaneDataSourcePropertiesChangedEventArgs> action)
        {
            FrameworkApplication.EventAggregator.GetEvent<TimelineLaneDataSourcePropertiesChangedEvent>().Unregister(action);
        }

        /// <summary>
        /// Unsubscribe from the TimelineLaneDataSourcePropertiesChangedEvent event.
        /// </summary>
        public static void Unsubscribe(SubscriptionToken token)
        {
            FrameworkApplication.EventAggregator.GetEvent<TimelineLaneDataSourcePropertiesChangedEvent>().Unregister(token);
        }

        /// <summary>
        /// Internal like the other Timeline publishers, so only this assembly raises data source
        /// changes.
        /// </summary>
        internal static void Publish(TimelineLaneDataSourcePropertiesChangedEventArgs timelineLaneDataSourcePropertiesChangedEventArgs)
        {
            FrameworkApplication.EventAggregator.GetEvent<TimelineLaneDataSourcePropertiesChangedEvent>().Broadcast(timelineLaneDataSourcePropertiesChangedEventArgs);
        }
    }

   
    #endregion

}
