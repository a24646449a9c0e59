using ArcGIS.Core.Events;
using ArcGIS.Desktop.Framework;
using System;

namespace ArcGIS.Desktop.Core.Events
{
    /// <summary>  
    /// This event fires when the a GP tool is executed
    /// </summary>  
    public sealed class GPExecuteToolEvent : CompositePresentationEvent<GPExecuteToolEventArgs>
    {
        /// <summary>  
        /// Register a callback to be invoked when this event is published  
        /// </summary>  
        /// <param name="action">An instance of <see cref="System.Action{GPExecuteToolEventArgs}"/> that will be executed  
        /// when the event is appropriately published.</param>  
        public static SubscriptionToken Subscribe(Action<GPExecuteToolEventArgs> action, bool keepSubscriberAlive = false)
        {
            // Unlike most events here this type has a public implicit constructor, and the
            // aggregator creates the shared instance on first GetEvent.
            return FrameworkApplication.EventAggregator.GetEvent<GPExecuteToolEvent>(
                ).Register(action, keepSubscriberAlive);
        }
        /// <summary>  
        /// Unregister a previously registered callback  
        /// </summary>  
        /// <param name="action">The <see cref="System.Action{GPExecuteToolEventArgs}"/> that was used to subscribe to this event.</param>  
        public static void Unsubscribe(Action<GPExecuteToolEventArgs> action)
        {
            // Pass the same delegate instance that was subscribed, or nothing is removed.
            FrameworkApplication.EventAggregator.GetEvent<GPExecuteToolEvent>().Unregister(action);
        }

        /// <summary>
        /// Unregister a previously registered callback
        /// </summary>
        /// <param name="token">A <see cref="SubscriptionToken"/> token that identifies the subscription to remove.</param>
        public static void Unsubscribe(SubscriptionToken token)
        {
            // Removes the subscription identified by the token returned from Subscribe.
            FrameworkApplication.EventAggregator.GetEvent<GPExecuteToolEvent>().Unregister(token);
        }

        /// <summary>  
        /// Publish the event, executing the <see cref="System.Action{GPExecuteToolEventArgs}"/> that were provided   
        /// during registration.  
        /// </summary>  
        public static void Publish(GPExecuteToolEventArgs args)
        {
            // Publish is public here, so add-ins can raise this event as well as listen to it.
            FrameworkApplication.EventAggregator.GetEvent<GPExecuteToolEvent>().Broadcast(args);
        }
    }
}
