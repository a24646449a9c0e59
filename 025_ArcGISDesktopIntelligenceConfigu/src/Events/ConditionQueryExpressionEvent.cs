/*
 * Carries a query expression together with the query builder control it came with across the
 * application's event aggregator. A publisher builds a ConditionQueryExpressionEventArgs and calls
 * Publish, which broadcasts it to each action registered through Subscribe. Subscribe returns a
 * token that one Unsubscribe overload takes, while the other removes a subscriber by its action.
 * Each static method looks up the aggregator's instance of the event on every call, so the class
 * itself holds no state.
 */
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Mapping.Controls;
using System;

namespace ArcGIS.Desktop.Intelligence.Configuration.Events
{
    internal sealed class ConditionQueryExpressionEventArgs : EventBase
    {
        /// <summary>
        /// Both properties are read-only after construction and hold exactly what the constructor
        /// was given, null included, since neither argument is checked.
        /// </summary>
        public QueryBuilderControl QBControl { get; }
        public string Expression { get; }

        public ConditionQueryExpressionEventArgs(QueryBuilderControl qbControl, string expression)
        {
            this.QBControl = qbControl;
            this.Expression = expression;
        }
    }

    internal sealed class ConditionQueryExpressionEvent : CompositePresentationEvent<ConditionQueryExpressionEventArgs>
    {
        /// <summary>
        /// Returns the token that the token-based Unsubscribe overload needs;
        /// keepSubscriberReferenceAlive is passed straight to Register and defaults to false.
        /// </summary>
        public static SubscriptionToken Subscribe(Action<ConditionQueryExpressionEventArgs> action, bool keepSubscriberReferenceAlive = false) => FrameworkApplication.EventAggregator.GetEvent<ConditionQueryExpressionEvent>().Register(action, keepSubscriberReferenceAlive);

        /// <summary>
        /// Unsubscribe to event.
        /// </summary>
        /// <param name="subscriber">Action to Unsubscribe</param>
        public static void Unsubscribe(Action<ConditionQueryExpressionEventArgs> subscriber) => FrameworkApplication.EventAggregator.GetEvent<ConditionQueryExpressionEvent>().Unregister(subscriber);

        /// <summary>
        /// Unsubscribe to event.
        /// </summary>
        /// <param name="token">Token to unsubscribe</param>
        public static void Unsubscribe(SubscriptionToken token) => FrameworkApplication.EventAggregator.GetEvent<ConditionQueryExpressionEvent>().Unregister(token);

        /// <summary>
        /// Publish event
        /// </summary>
        /// <param name="payload"><see cref="ConditionQueryExpressionEventArgs"/></param>
        internal static void Publish(ConditionQueryExpressionEventArgs payload) => FrameworkApplication.EventAggregator.GetEvent<ConditionQueryExpressionEvent>().Broadcast(payload);
    }
}
