using ArcGIS.Core.Events;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Intelligence.Configuration.Interfaces.Timeline;
using System;

namespace ArcGIS.Desktop.Intelligence.Configuration.Events
{
    /// <summary>
    /// Event arguments for <see cref="TimelineActivatedEvent"/> that communicate the timeline state.
    /// </summary>
    internal sealed class TimelineActivatedEventArgs : EventBase
    {
        /// <summary>
        /// Whether the timeline has been activated.
        /// </summary>
        public bool IsActive { get; }

		/// <summary>
		/// The <see cref="ITimelineMapPaneViewModel"/> for the Timeline Views
		/// </summary>
		internal ITimelineMapPaneViewModel TimelineMapPaneViewModel { get; }

		/// <summary>
		/// The constructor is internal, so only this assembly can create the payload. Both values
		/// are fixed once it is built.
		/// </summary>
		internal TimelineActivatedEventArgs(bool isActive, ITimelineMapPaneViewModel timelineMapPaneViewModel)
        {
            IsActive = isActive;
			TimelineMapPaneViewModel = timelineMapPaneViewModel;

		}
    }

    /// <summary>A notification that the timeline has changed state.</summary>
    internal sealed class TimelineActivatedEvent : CompositePresentationEvent<TimelineActivatedEventArgs>
    {
        /// <summary>
        /// Subscribers held weakly by default can be collected and then miss activation changes.
        /// </summary>
        public static SubscriptionToken Subscribe(Action<TimelineActivatedEventArgs> action, bool keepSubscriberReferenceAlive = false) => FrameworkApplication.EventAggregator.GetEvent<TimelineActivatedEvent>().Register(action, keepSubscriberReferenceAlive);

        /// <summary>
        /// Unsubscribe to event.
        /// </summary>
        /// <param name="subscriber">Action to Unsubscribe</param>
        public static void Unsubscribe(Action<TimelineActivatedEventArgs> subscriber) => FrameworkApplication.EventAggregator.GetEvent<TimelineActivatedEvent>().Unregister(subscriber);

        /// <summary>
        /// Unsubscribe to event.
        /// </summary>
        /// <param name="token">Token to unsubscribe</param>
        public static void Unsubscribe(SubscriptionToken token) => FrameworkApplication.EventAggregator.GetEvent<TimelineActivatedEvent>().Unregister(token);

        /// <summary>
        /// Publish event
        /// </summary>
        /// <param name="payload"><see cref="TimelineActivatedEventArgs"/></param>
        internal static void Publish(TimelineActivatedEventArgs payload) => FrameworkApplication.EventAggregator.GetEvent<TimelineActivatedEvent>().Broadcast(payload);
   
    
    }
}
