using ArcGIS.Core.Events;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Intelligence.Configuration.Models;
using System;

namespace ArcGIS.Desktop.Intelligence.Configuration.Events
{
    /// <summary>
    /// Reuses AlertEventArgs as its payload. Events are looked up by type, so subscribers of
    /// AlertEvent do not receive these broadcasts, and vice versa.
    /// </summary>
    internal sealed class ConditionProcessEvent : CompositePresentationEvent<AlertEventArgs>
    {
        /// <summary>
        /// Subscribe to event
        /// </summary>
        /// <param name="action">Action a <see cref="AlertEventArgs"/></param>
        /// <param name="keepSubscriberReferenceAlive">Flag to indicate if the reference has to be kept live </param>
        public static SubscriptionToken Subscribe(Action<AlertEventArgs> action, bool keepSubscriberReferenceAlive = false) => FrameworkApplication.EventAggregator.GetEvent<ConditionProcessEvent>().Register(action, keepSubscriberReferenceAlive);

        /// <summary>
        /// Unsubscribe to event.
        /// </summary>
        /// <param name="subscriber">Action to Unsubscribe</param>
        public static void Unsubscribe(Action<AlertEventArgs> subscriber) => FrameworkApplication.EventAggregator.GetEvent<ConditionProcessEvent>().Unregister(subscriber);

        /// <summary>
        /// Unsubscribe to event.
        /// </summary>
        /// <param name="token">Token to unsubscribe</param>
        public static void Unsubscribe(SubscriptionToken token) => FrameworkApplication.EventAggregator.GetEvent<ConditionProcessEvent>().Unregister(token);

        /// <summary>
        /// Publish event
        /// </summary>
        /// <param name="payload"><see cref="AlertEventArgs"/></param>
        internal static void Publish(AlertEventArgs payload) => FrameworkApplication.EventAggregator.GetEvent<ConditionProcessEvent>().Broadcast(payload);
    }
}
