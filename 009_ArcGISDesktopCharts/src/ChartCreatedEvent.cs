using ArcGIS.Desktop.Framework;
using System;
using ArcGIS.Core.Events;

using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Charts
{
    /// <summary>
    /// Event Args for when a chart is initially created
    /// </summary>
    sealed class ChartCreatedEventArgs : EventArgs
    {
        /// <summary>
        /// Both fields are set only in the constructor and exposed read-only, so receivers all see
        /// the same values.
        /// </summary>
        private string _layerURI;
        private string _chartName;

        /// <summary>
        /// Constructor
        /// </summary>
        public ChartCreatedEventArgs(string layerURI, string chartName)
        {
            // Neither value is checked, so null or empty strings reach subscribers unchanged.
            _layerURI = layerURI;
            _chartName = chartName;
        }

        /// <summary>
        /// The getters are internal, so only this assembly can read the layer and chart name even
        /// though the class could be seen outside it.
        /// </summary>
        internal string LayerURI { get { return _layerURI; } }
        internal string ChartName { get { return _chartName; } }


    }
    /// <summary>
    /// Event Args for when the added chart. 
    /// </summary>
    sealed class ChartCreatedEvent : CompositePresentationEvent<ChartCreatedEventArgs>
    {
        /// <summary>
        /// Subscribe to this event
        /// </summary>
        /// <param name="action">Action to take</param>
        /// <param name="keepSubscriberAlive">True to use a strong reference to subscriber, false otherwise</param>
        /// <returns>The Subscription Token</returns>
        public static SubscriptionToken Subscribe(Action<ChartCreatedEventArgs> action, bool keepSubscriberAlive = false)
        {
            // With the default of false the subscriber is weakly held and can be collected without
            // ever unsubscribing.
            return FrameworkApplication.EventAggregator.GetEvent<ChartCreatedEvent>().Register(action, keepSubscriberAlive);
        }

        /// <summary>
        /// Unsubscribe if the action has been registered
        /// </summary>
        /// <param name="action">registered action</param>
        public static void Unsubscribe(Action<ChartCreatedEventArgs> action)
        {
            // Removes only a registration made with this same delegate instance.
            FrameworkApplication.EventAggregator.GetEvent<ChartCreatedEvent>().Unregister(action);
        }

        /// <summary>
        /// Unsubscribe if the subscription token has been registered
        /// </summary>
        /// <param name="token">registered subscription token</param>
        public static void Unsubscribe(SubscriptionToken token)
        {
            // Removes the registration that the given token identifies.
            FrameworkApplication.EventAggregator.GetEvent<ChartCreatedEvent>().Unregister(token);
        }

        /// <summary>
        /// Publish 
        /// </summary>
        /// <param name="mapMemberChangedEventArgs">event args</param>
        internal static void Publish(ChartCreatedEventArgs mapMemberChangedEventArgs)
        {
            // Callers build the args with the layer URI and chart name, then broadcast to all
            // registered subscribers.
            FrameworkApplication.EventAggregator.GetEvent<ChartCreatedEvent>().Broadcast(mapMemberChangedEventArgs);
        }
    }
}
