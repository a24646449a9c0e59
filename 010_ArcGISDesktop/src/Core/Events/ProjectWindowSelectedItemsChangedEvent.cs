using ArcGIS.Core.Events;
using ArcGIS.Desktop.Framework;
using System;

namespace ArcGIS.Desktop.Core.Events
{
	/// <summary>  
	/// This event fires when the selected items in a project window change.
	/// </summary>  
	public sealed class ProjectWindowSelectedItemsChangedEvent : CompositePresentationEvent<ProjectWindowSelectedItemsChangedEventArgs>
	{
		// Ctor internal to restrict event scope  
		internal ProjectWindowSelectedItemsChangedEvent() { }
		/// <summary>  
		/// Register a callback to be invoked when this event is published  
		/// </summary>  
		/// <param name="action">An instance of <see cref="System.Action{ProjectWindowSelectedItemsChangedEventArgs}"/> that will be executed  
		/// when the event is appropriately published.</param>  
		public static SubscriptionToken Subscribe(Action<ProjectWindowSelectedItemsChangedEventArgs> action, bool keepSubscriberAlive = false)
		{
			// GetEvent resolves the one aggregator instance for this event type, so every
			// subscriber and publisher share the same subscription list.
			return FrameworkApplication.EventAggregator.GetEvent<ProjectWindowSelectedItemsChangedEvent>(
				).Register(action, keepSubscriberAlive);
		}
		/// <summary>  
		/// Unregister a previously registered callback  
		/// </summary>  
		/// <param name="action">The <see cref="System.Action{ProjectWindowSelectedItemsChangedEventArgs}"/> that was used to subscribe to this event.</param>  
		public static void Unsubscribe(Action<ProjectWindowSelectedItemsChangedEventArgs> action)
		{
			// Removal matches by the delegate, so it has to be the same delegate instance that was
			// registered; a new lambda with the same body matches nothing.
			FrameworkApplication.EventAggregator.GetEvent<ProjectWindowSelectedItemsChangedEvent>().Unregister(action);
		}

		/// <summary>
		/// Unregister a previously registered callback
		/// </summary>
		/// <param name="token">A <see cref="SubscriptionToken"/> token that identifies the subscription to remove.</param>
		public static void Unsubscribe(SubscriptionToken token)
		{
			// The token from Subscribe identifies the subscription even when the callback was an
			// anonymous lambda that can't be passed again.
			FrameworkApplication.EventAggregator.GetEvent<ProjectWindowSelectedItemsChangedEvent>().Unregister(token);
		}

		/// <summary>  
		/// Publish the event, executing the <see cref="System.Action{ProjectWindowSelectedItemsChangedEventArgs}"/> that were provided   
		/// during registration.  
		/// </summary>  
		internal static void Publish(ProjectWindowSelectedItemsChangedEventArgs projectEventArgs)
		{
			// Publish is internal, so only this assembly can raise the event; add-ins can only
			// listen.
			FrameworkApplication.EventAggregator.GetEvent<ProjectWindowSelectedItemsChangedEvent>().Broadcast(projectEventArgs);
		}
	}
}
