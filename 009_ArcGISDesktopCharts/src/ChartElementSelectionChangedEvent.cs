using ArcGIS.Desktop.Framework;
using System;
using ArcGIS.Core.Events;

namespace ArcGIS.Desktop.Charts
{
    /// <summary>
    /// Event Args for when the selected element in a chart changes
    /// </summary>
    sealed class ChartElementSelectionChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Consructor
        /// </summary>
        /// <param name="changedFromUI">True if the change was made by the UI</param>
        public ChartElementSelectionChangedEventArgs(bool changedFromUI = true)
        {
            // When the caller passes no argument the flag defaults to true, so non-UI publishers
            // must pass false explicitly or be treated as UI changes.
            ChangedFromUI = changedFromUI;
        }

        /// <summary>
        /// Changed by the UI
        /// </summary>
        internal bool ChangedFromUI { get; set; }
    }

    /// <summary>
    /// Event to notify that the selected element has changed in a chart
    /// </summary>
    sealed class ChartElementSelectionChangedEvent : CompositePresentationEvent<ChartElementSelectionChangedEventArgs>
    {
        /// <summary>
        /// Subscribe to this event
        /// </summary>
        /// <param name="action">Action to take</param>
        /// <param name="keepSubscriberAlive">True to use a strong reference to subscriber, false otherwise</param>
        /// <returns>The Subscription Token</returns>
        public static SubscriptionToken Subscribe(Action<ChartElementSelectionChangedEventArgs> action, bool keepSubscriberAlive = false)
        {
            // Subscribers are weakly held unless keepSubscriberAlive is true.
            return FrameworkApplication.EventAggregator.GetEvent<ChartElementSelectionChangedEvent>().Register(action, keepSubscriberAlive);
        }

        /// <summary>
        /// Unsubscribe if the action has been registered
        /// </summary>
        /// <param name="action">registered action</param>
        public static void Unsubscribe(Action<ChartElementSelectionChangedEventArgs> action)
        {
            // Only the identical delegate instance is unregistered.
            FrameworkApplication.EventAggregator.GetEvent<ChartElementSelectionChangedEvent>().Unregister(action);
        }

        /// <summary>
        /// Unsubscribe if the subscription token has been registered
        /// </summary>
        /// <param name="token">registered subscription token</param>
        public static void Unsubscribe(SubscriptionToken token)
        {
            // Removes the registration tied to the given token.
            FrameworkApplication.EventAggregator.GetEvent<ChartElementSelectionChangedEvent>().Unregister(token);
        }

        /// <summary>
        /// Publish 
        /// </summary>
        /// <param name="chartElementSelectionChangedEventArgs">event args</param>
        internal static void Publish(ChartElementSelectionChangedEventArgs chartElementSelectionChangedEventArgs)
        {
            // Handlers can check ChangedFromUI to tell user-made selection changes from ones made
            // in code.
            FrameworkApplication.EventAggregator.GetEvent<ChartElementSelectionChangedEvent>().Broadcast(chartElementSelectionChangedEventArgs);
        }
    }
}
