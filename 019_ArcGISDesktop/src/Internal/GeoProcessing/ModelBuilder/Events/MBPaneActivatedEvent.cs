/*
 * Every static member goes through the framework event aggregator's single instance of this event
 * type, so subscribers and publishers share it without holding a reference. The string Publish
 * overload wraps path and name in the nested args class. Subscribers receive it as plain EventArgs
 * and must cast it to read them.
 */
using System;
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.Internal.GeoProcessing.ModelBuilder.Events
{
    /// <summary>
    /// Event that signals the activation of the ModelPane
    /// </summary>
    public sealed class MBPaneActivatedEvent : CompositePresentationEvent<EventArgs>
    {
        /// <summary>
        /// keepSubscriberAlive is passed straight to Register, and the returned token is what the
        /// token overload of Unsubscribe takes.
        /// </summary>
        public static SubscriptionToken Subscribe(Action<EventArgs> action, bool keepSubscriberAlive = false)
        {
            return FrameworkApplication.EventAggregator.GetEvent<MBPaneActivatedEvent>().Register(action, keepSubscriberAlive);
        }

        /// <summary>
        /// Removes the subscription by the same delegate instance that was given to Subscribe.
        /// </summary>
        public static void Unsubscribe(Action<EventArgs> action)
        {
            FrameworkApplication.EventAggregator.GetEvent<MBPaneActivatedEvent>().Unregister(action);
        }

        public static void Unsubscribe(SubscriptionToken token)
        {
            FrameworkApplication.EventAggregator.GetEvent<MBPaneActivatedEvent>().Unregister(token);
        }

        internal static void Publish(EventArgs eventArgs)
        {
            FrameworkApplication.EventAggregator.GetEvent<MBPaneActivatedEvent>().Broadcast(eventArgs);
        }

        /// <summary>
        /// The args setters are internal, so code outside this assembly can supply Path and Name
        /// only through this overload.
        /// </summary>
        public static void Publish(string path, string name)
        {
            Publish(new MBPaneActivatedEventArgs() { Path = path, Name = name });
        }

        public class MBPaneActivatedEventArgs : EventArgs
        {
            public string Path { get; internal set; }
            public string Name { get; internal set; }
        }
    }
}
