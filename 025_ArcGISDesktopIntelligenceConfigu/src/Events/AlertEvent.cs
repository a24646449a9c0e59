using ArcGIS.Core.Events;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Intelligence.Configuration.Models;
using System;

namespace ArcGIS.Desktop.Intelligence.Configuration.Events
{
    /// <summary>
    /// Immutable alert payload. The time stamp is supplied by the publisher, not taken when the
    /// args are built.
    /// </summary>
    internal sealed class AlertEventArgs : EventBase
    {
        public ConditionRecord ConditionRecord { get; }
        public DateTime TimeStamp { get; }
        public ConditionResult Result { get; }


        /// <summary>
        /// The parameter order (record, result, time) differs from the order of the property
        /// declarations.
        /// </summary>
        public AlertEventArgs(ConditionRecord cr, ConditionResult result, DateTime timeStamp)
        {
            this.ConditionRecord = cr;
            this.TimeStamp = timeStamp;
            this.Result = result;
        }

    }

    /// <summary>
    /// Event to notify alerts.
    /// </summary>
    internal sealed class AlertEvent : CompositePresentationEvent<AlertEventArgs>
    {
        /// <summary>
        /// Subscribe to AlertEvent
        /// </summary>
        /// <param name="action">Action a <see cref="AlertEventArgs"/></param>
        /// <param name="keepSubscriberReferenceAlive">Flag to indicate if the reference has to be kept live </param>
        public static SubscriptionToken Subscribe(Action<AlertEventArgs> action, bool keepSubscriberReferenceAlive = false) => FrameworkApplication.EventAggregator.GetEvent<AlertEvent>().Register(action, keepSubscriberReferenceAlive);

        /// <summary>
        /// Unsubscribe to AlertEvent
        /// </summary>
        /// <param name="subscriber">Action to Unsubscribe</param>
        public static void Unsubscribe(Action<AlertEventArgs> subscriber) => FrameworkApplication.EventAggregator.GetEvent<AlertEvent>().Unregister(subscriber);

        /// <summary>
        /// Unsubscribe to AlertEvent
        /// </summary>
        /// <param name="token">Token to unsubscribe</param>
        public static void Unsubscribe(SubscriptionToken token) => FrameworkApplication.EventAggregator.GetEvent<AlertEvent>().Unregister(token);

        /// <summary>
        /// Publish Alert event
        /// </summary>
        /// <param name="payload"><see cref="AlertEventArgs"/></param>
        internal static void Publish(AlertEventArgs payload) => FrameworkApplication.EventAggregator.GetEvent<AlertEvent>().Broadcast(payload);
    }

    /// <summary>
    /// Immutable payload. Type tells subscribers which kind of change applies to the record.
    /// </summary>
    internal sealed class ConditionEventArgs : EventBase
    {
        public ConditionRecord ConditionRecord { get; }
        public ConditionEventType Type { get; }

        public ConditionEventArgs(ConditionRecord conditionRecord, ConditionEventType type)
        {
            this.ConditionRecord = conditionRecord;
            this.Type = type;
        }
    }

    /// <summary>
    /// Event to notify listeners about condition changes
    /// </summary>
    internal sealed class ConditionEvent : CompositePresentationEvent<ConditionEventArgs>
    {
        /// <summary>
        /// With keepSubscriberReferenceAlive false, only a weak reference to the action is held. A
        /// subscriber that is not otherwise referenced can be collected and silently stop receiving
        /// events.
        /// </summary>
        public static SubscriptionToken Subscribe(Action<ConditionEventArgs> action, bool keepSubscriberReferenceAlive = false) => FrameworkApplication.EventAggregator.GetEvent<ConditionEvent>().Register(action, keepSubscriberReferenceAlive);

        /// <summary>
        /// Unsubscribe to event.
        /// </summary>
        /// <param name="subscriber">Action to Unsubscribe</param>
        public static void Unsubscribe(Action<ConditionEventArgs> subscriber) => FrameworkApplication.EventAggregator.GetEvent<ConditionEvent>().Unregister(subscriber);

        /// <summary>
        /// Unsubscribe to event.
        /// </summary>
        /// <param name="token">Token to unsubscribe</param>
        public static void Unsubscribe(SubscriptionToken token) => FrameworkApplication.EventAggregator.GetEvent<ConditionEvent>().Unregister(token);

        /// <summary>
        /// Publish event
        /// </summary>
        /// <param name="payload"><see cref="ConditionEventArgs"/></param>
        internal static void Publish(ConditionEventArgs payload) => FrameworkApplication.EventAggregator.GetEvent<ConditionEvent>().Broadcast(payload);
    }

}
