using System;
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.DataSourcesRaster.Mensuration
{
    /// <summary>
    /// Represents the EventAggregator Composite Presentation Event for when the selected measure tool is changed in Mensuration
    /// </summary>
    internal sealed class MeasureToolChangedEvent : CompositePresentationEvent<EventArgs>
    {
        /// <summary>
        /// Subscribes a handler to the MeasureToolChanged event
        /// </summary>
        /// <param name="action">The callback method</param>
        /// <param name="keepSubscriberAlive">True to have a strong reference to the callback method, False to have a weak reference.</param>
        public static SubscriptionToken Subscribe(Action<EventArgs> action, bool keepSubscriberAlive = false)
        {
            // Carries no payload, so subscribers must read the current tool themselves; the
            // reference is weak unless keepSubscriberAlive is true.
            return FrameworkApplication.EventAggregator.GetEvent<MeasureToolChangedEvent>().Register(action, keepSubscriberAlive);
        }

        /// <summary>
        /// Unsubscribes a handler
        /// </summary>
        /// <param name="action">The MeasureTool changed handler to unsubscribe.</param>
        public static void Unsubscribe(Action<EventArgs> action)
        {
            // Removes the handler only when given the same delegate instance that was registered.
            FrameworkApplication.EventAggregator.GetEvent<MeasureToolChangedEvent>().Unregister(action);
        }

        /// <summary>
        /// Unsubscribes a handler, by its token
        /// </summary>
        /// <param name="token">The token for the MeasureTool changed handler to unsubscribe.</param>
        public static void Unsubscribe(SubscriptionToken token)
        {
            // Use the token returned by Subscribe when the handler was a lambda.
            FrameworkApplication.EventAggregator.GetEvent<MeasureToolChangedEvent>().Unregister(token);
        }

        /// <summary>
        /// Publishes the MeasureToolChanged event, from the updated EventArgs
        /// </summary>
        /// <param name="args">The updated Args for the MeasureToolChanged event</param>
        public static void Publish(EventArgs args)
        {
            FrameworkApplication.EventAggregator.GetEvent<MeasureToolChangedEvent>().Broadcast(args);
        }

        /// <summary>
        /// Publishes the MeasureToolChanged event, with no updating EventArgs
        /// </summary>
        public static void Publish()
        {
            // Sends a fresh empty EventArgs, since only the notice itself matters.
            FrameworkApplication.EventAggregator.GetEvent<MeasureToolChangedEvent>().Broadcast(new EventArgs());
        }
    }
}
