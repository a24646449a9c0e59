/*
 * Carries a layer in an event-argument type and exposes a presentation event whose static helpers
 * register, unregister and broadcast through the framework's shared event aggregator. Each helper
 * fetches the same event instance with GetEvent, so the subscriptions are held by the aggregator
 * and not by this class. Publishers pass a BenchmarkComparisonsEvent to Publish, and every
 * registered action receives it.
 */
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Mapping;
using System;

namespace ArcGIS.Desktop.BusinessAnalyst.BenchmarkComparisons
{
    internal sealed class BenchmarkComparisonsEvent : EventArgs
    {
        private Layer _layer;
        public BenchmarkComparisonsEvent(Layer layer)
        {
            _layer = layer;
        }

        internal Layer Layer {
            get{
                return _layer;
            }
        }
    }

    internal sealed class BenchmarkComparisonsCreatedEvent : CompositePresentationEvent<BenchmarkComparisonsEvent>
    {
        /// <summary>
        /// keepSubscriberAlive is passed through unchanged. Keep the returned token so the
        /// subscription can be released with the token overload of Unsubscribe.
        /// </summary>
        public static SubscriptionToken Subscribe(Action<BenchmarkComparisonsEvent> action, bool keepSubscriberAlive = false)
        {
            return FrameworkApplication.EventAggregator.GetEvent<BenchmarkComparisonsCreatedEvent>().Register(action, keepSubscriberAlive);
        }

        public static void Unsubscribe(Action<BenchmarkComparisonsEvent> action)
        {
            FrameworkApplication.EventAggregator.GetEvent<BenchmarkComparisonsCreatedEvent>().Unregister(action);
        }

        public static void Unsubscribe(SubscriptionToken token)
        {
            FrameworkApplication.EventAggregator.GetEvent<BenchmarkComparisonsCreatedEvent>().Unregister(token);
        }

        internal static void Publish(BenchmarkComparisonsEvent mapMemberChangedEventArgs)
        {
            FrameworkApplication.EventAggregator.GetEvent<BenchmarkComparisonsCreatedEvent>().Broadcast(mapMemberChangedEventArgs);
        }
    }
}
