using System;
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.DataSourcesRaster.Mensuration
{
    /// <summary>
    /// Represents the EventArgs to use with the DEMChanged event
    /// </summary>
    internal sealed class DEMChangedEventArgs : EventArgs
    {
        /// <summary>
        /// The DEM path
        /// </summary>
        public string DEMPath { get; private set; }

        ///<summary>Initializes a new instance of the <see cref="DEMChangedEventArgs"/> class.</summary>
        ///<param name="demPath">The path to the DEM</param>
        public DEMChangedEventArgs(string demPath)
        {
            // May hold null or an empty path, as nothing here checks it.
            DEMPath = demPath;
        }
    }

    /// <summary>
    /// Represents the EventAggregator Composite Presentation Event for when the DEM is changed in Mensuration
    /// </summary>
    internal sealed class DEMChangedEvent : CompositePresentationEvent<DEMChangedEventArgs>
    {
        /// <summary>
        /// Subscribes a handler to the DEMChanged event
        /// </summary>
        /// <param name="action">The callback method</param>
        /// <param name="keepSubscriberAlive">True to have a strong reference to the callback method, False to have a weak reference.</param>
        public static SubscriptionToken Subscribe(Action<DEMChangedEventArgs> action, bool keepSubscriberAlive = false)
        {
            // By default the handler is held weakly, so a subscriber that is not otherwise
            // referenced can be collected and stop receiving the event; pass true to keep it
            // alive.
            return FrameworkApplication.EventAggregator.GetEvent<DEMChangedEvent>().Register(action, keepSubscriberAlive);
        }

        /// <summary>
        /// Unsubscribes a handler
        /// </summary>
        /// <param name="action">The DEM changed handler to unsubscribe.</param>
        public static void Unsubscribe(Action<DEMChangedEventArgs> action)
        {
            // Has to be given the same delegate that was registered.
            FrameworkApplication.EventAggregator.GetEvent<DEMChangedEvent>().Unregister(action);
        }

        /// <summary>
        /// Unsubscribes a handler, by its token
        /// </summary>
        /// <param name="token">The token for the DEM changed handler to unsubscribe.</param>
        public static void Unsubscribe(SubscriptionToken token)
        {
            // Prefer this overload when a lambda was subscribed, since an equal delegate is hard
            // to rebuild.
            FrameworkApplication.EventAggregator.GetEvent<DEMChangedEvent>().Unregister(token);
        }

        /// <summary>
        /// Publishes the DEMChanged event, from the updated EventArgs
        /// </summary>
        /// <param name="args">The updated Args for the DEMChanged event</param>
        public static void Publish(DEMChangedEventArgs args)
        {
            FrameworkApplication.EventAggregator.GetEvent<DEMChangedEvent>().Broadcast(args);
        }

        /// <summary>
        /// Publishes the DEMChanged event, from the updated path to the DEM
        /// </summary>
        /// <param name="demPath">The path to the updated DEM</param>
        public static void Publish(string demPath)
        {
            // Convenience overload that wraps the path in new event args.
            FrameworkApplication.EventAggregator.GetEvent<DEMChangedEvent>().Broadcast(new DEMChangedEventArgs(demPath));
        }
    }
}
