using ArcGIS.Core.Data;
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Intelligence.Configuration.Models;
using System;

namespace ArcGIS.Desktop.Intelligence.Configuration.Events
{
    /// <summary>
    /// Unlike the other payloads, every property is settable. The constructor fills only the record
    /// and type, leaving RowGuid as Guid.Empty and Row null until the publisher sets them.
    /// </summary>
    internal sealed class GDBEventArgs : EventBase
    {
        public ConditionRecord ConditionRecord { get; set; }
        public GDBEventType EventType { get; set; }
        public System.Guid RowGuid { get; set; }
        public Row Row { get; set; }

        public GDBEventArgs(ConditionRecord conditionRecord, GDBEventType evtType)
        {
            this.ConditionRecord = conditionRecord;
             EventType = evtType;
        }
    }
    /// <summary>
    /// Broadcasts go through the shared event aggregator. Weakly held subscribers can be collected
    /// unless kept alive.
    /// </summary>
    internal sealed class GDBEvent : CompositePresentationEvent<GDBEventArgs>
    {
        /// <summary>
        /// Subscribe to event
        /// </summary>
        /// <param name="action">Action a <see cref="GDBEventArgs"/></param>
        /// <param name="keepSubscriberReferenceAlive">Flag to indicate if the reference has to be kept live </param>
        public static SubscriptionToken Subscribe(Action<GDBEventArgs> action, bool keepSubscriberReferenceAlive = false) => FrameworkApplication.EventAggregator.GetEvent<GDBEvent>().Register(action, keepSubscriberReferenceAlive);

        /// <summary>
        /// Unsubscribe to event.
        /// </summary>
        /// <param name="subscriber">Action to Unsubscribe</param>
        public static void Unsubscribe(Action<GDBEventArgs> subscriber) => FrameworkApplication.EventAggregator.GetEvent<GDBEvent>().Unregister(subscriber);

        /// <summary>
        /// Unsubscribe to event.
        /// </summary>
        /// <param name="token">Token to unsubscribe</param>
        public static void Unsubscribe(SubscriptionToken token) => FrameworkApplication.EventAggregator.GetEvent<GDBEvent>().Unregister(token);

        /// <summary>
        /// Publish event
        /// </summary>
        /// <param name="payload"><see cref="GDBEventArgs"/></param>
        internal static void Publish(GDBEventArgs payload) => FrameworkApplication.EventAggregator.GetEvent<GDBEvent>().Broadcast(payload);
    }
}
