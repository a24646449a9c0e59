/*
 * Announces schedule changes through the application's event aggregator. A publisher wraps a
 * ScheduleRecord, a ScheduleEventType and, optionally, the affected ConditionRecords in
 * ScheduleEventArgs and calls Publish, and every action registered through Subscribe receives it.
 * Either Unsubscribe overload removes a subscriber, by its action or by the token Subscribe
 * returned. The event class keeps no state of its own and fetches the aggregator's instance on
 * each call.
 */
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Intelligence.Configuration.Models;
using System;
using System.Collections.Generic;

namespace ArcGIS.Desktop.Intelligence.Configuration.Events
{
    internal sealed class ScheduleEventArgs : EventBase
    {
        public ScheduleRecord ScheduleRecord { get; }
        public ScheduleEventType Type { get; }
        /// <summary>
        /// Null unless the publisher passes a list, so subscribers must check it before
        /// enumerating.
        /// </summary>
        public List<ConditionRecord> ConditionList { get; }

        public ScheduleEventArgs(ScheduleRecord scheduleRecord, ScheduleEventType type, List<ConditionRecord> conditionList = null)
        {
            this.ScheduleRecord = scheduleRecord;
            this.Type = type;
            // The list reference is stored as is, so later changes the publisher makes to that
            // same list are visible to subscribers.
            this.ConditionList = conditionList;
        }
    }
    internal sealed class ScheduleEvent : CompositePresentationEvent<ScheduleEventArgs>
    {

        /// <summary>
        /// The returned token is what the token-based Unsubscribe overload expects.
        /// </summary>
        public static SubscriptionToken Subscribe(Action<ScheduleEventArgs> action, bool keepSubscriberReferenceAlive = false) => FrameworkApplication.EventAggregator.GetEvent<ScheduleEvent>().Register(action, keepSubscriberReferenceAlive);

        /// <summary>
        /// Unsubscribe to event.
        /// </summary>
        /// <param name="subscriber">Action to Unsubscribe</param>
        public static void Unsubscribe(Action<ScheduleEventArgs> subscriber) => FrameworkApplication.EventAggregator.GetEvent<ScheduleEvent>().Unregister(subscriber);

        /// <summary>
        /// Unsubscribe to event.
        /// </summary>
        /// <param name="token">Token to unsubscribe</param>
        public static void Unsubscribe(SubscriptionToken token) => FrameworkApplication.EventAggregator.GetEvent<ScheduleEvent>().Unregister(token);

        /// <summary>
        /// Publish event
        /// </summary>
        /// <param name="payload"><see cref="ScheduleEventArgs"/></param>
        internal static void Publish(ScheduleEventArgs payload) => FrameworkApplication.EventAggregator.GetEvent<ScheduleEvent>().Broadcast(payload);
    }
}
