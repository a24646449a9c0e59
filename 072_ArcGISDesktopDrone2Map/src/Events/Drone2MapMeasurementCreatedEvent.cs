/*
 * Signals that a measurement was created, but carries no data: Publish broadcasts EventArgs.Empty
 * through the application's event aggregator, so handlers learn only that the event happened and
 * must query for details themselves.
 */
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.Drone2Map.Events
{
    internal sealed class Drone2MapMeasurementCreatedEvent : CompositePresentationEvent<System.EventArgs>
    {
        public static ArcGIS.Core.Events.SubscriptionToken Subscribe(System.Action<System.EventArgs> action, bool keepSubscriberAlive = false)
        {
            return FrameworkApplication.EventAggregator.GetEvent<Drone2MapMeasurementCreatedEvent>().Register(action, keepSubscriberAlive);
        }
        public static void Unsubscribe(System.Action<System.EventArgs> action)
        {
            FrameworkApplication.EventAggregator.GetEvent<Drone2MapMeasurementCreatedEvent>().Unregister(action);
        }
        public static void Unsubscribe(ArcGIS.Core.Events.SubscriptionToken token)
        {
            FrameworkApplication.EventAggregator.GetEvent<Drone2MapMeasurementCreatedEvent>().Unregister(token);
        }
        /// <summary>
        /// Because it takes no arguments, every publish looks the same to handlers, and subscribers
        /// cannot tell one measurement from another by the payload.
        /// </summary>
        public static void Publish()
        {
            FrameworkApplication.EventAggregator.GetEvent<Drone2MapMeasurementCreatedEvent>().Broadcast(System.EventArgs.Empty);
        }
    }
}
