using ArcGIS.Desktop.Framework;
using System;
using ArcGIS.Core.Events;

using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Charts
{
    /// <summary>
    /// Event Args for when an expand button in a layer has been clicked
    /// </summary>
    sealed class LayerChartNodeExpandedEventArgs : EventArgs
    {
        /// <summary>
        /// The constructor sets both fields and nothing else changes them after construction.
        /// </summary>
        private string _layerURI;
        private bool _isExpanded;

        /// <summary>
        /// Constructor
        /// </summary>
        public LayerChartNodeExpandedEventArgs(string layerURI, bool isExpanded)
        {
            // The layer URI is not validated; subscribers should expect it may be null.
            _layerURI = layerURI;
            _isExpanded = isExpanded;
        }

        /// <summary>
        /// Subscribers use LayerURI to tell which layer's node changed, since one broadcast reaches
        /// all handlers.
        /// </summary>
        internal string LayerURI { get { return _layerURI; } }
        /// <summary>
        /// True when the node was expanded, false when it was collapsed.
        /// </summary>
        internal bool IsExpanded { get { return _isExpanded; } }
    }
    /// <summary>
    /// Event Args for when the added chart. 
    /// </summary>
    sealed class LayerChartNodeExpandedEvent : CompositePresentationEvent<LayerChartNodeExpandedEventArgs>
    {
        /// <summary>
        /// Subscribe to this event
        /// </summary>
        /// <param name="action">Action to take</param>
        /// <param name="keepSubscriberAlive">True to use a strong reference to subscriber, false otherwise</param>
        /// <returns>The Subscription Token</returns>
        public static SubscriptionToken Subscribe(Action<LayerChartNodeExpandedEventArgs> action, bool keepSubscriberAlive = false)
        {
            // Every layer's expand or collapse arrives at each subscriber, so handlers must filter
            // by LayerURI themselves.
            return FrameworkApplication.EventAggregator.GetEvent<LayerChartNodeExpandedEvent>().Register(action, keepSubscriberAlive);
        }

        /// <summary>
        /// Unsubscribe if the action has been registered
        /// </summary>
        /// <param name="action">registered action</param>
        public static void Unsubscribe(Action<LayerChartNodeExpandedEventArgs> action)
        {
            // Needs the same delegate instance that was passed to Subscribe.
            FrameworkApplication.EventAggregator.GetEvent<LayerChartNodeExpandedEvent>().Unregister(action);
        }

        /// <summary>
        /// Unsubscribe if the subscription token has been registered
        /// </summary>
        /// <param name="token">registered subscription token</param>
        public static void Unsubscribe(SubscriptionToken token)
        {
            // Use the token when the handler was registered as a lambda.
            FrameworkApplication.EventAggregator.GetEvent<LayerChartNodeExpandedEvent>().Unregister(token);
        }

        /// <summary>
        /// Publish 
        /// </summary>
        /// <param name="layerChartNodeExpandedEventArgs">event args</param>
        internal static void Publish(LayerChartNodeExpandedEventArgs layerChartNodeExpandedEventArgs)
        {
            // Only this assembly can raise the event.
            FrameworkApplication.EventAggregator.GetEvent<LayerChartNodeExpandedEvent>().Broadcast(layerChartNodeExpandedEventArgs);
        }
    }
}
