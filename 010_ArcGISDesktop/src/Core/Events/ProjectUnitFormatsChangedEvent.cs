using ArcGIS.Core.Events;
using ArcGIS.Desktop.Core.UnitFormats;
using ArcGIS.Desktop.Framework;
using System;
using System.Collections.Generic;

namespace ArcGIS.Desktop.Core.Events
{
	/// <summary>  
	/// Event arguments that contain all the arguments required for  <see cref="ProjectUnitFormatsChangedEvent"/>   
	/// </summary>  
	public class ProjectUnitFormatsChangedEventArgs : System.EventArgs
	{ // Ctor internal to restrict event scope  
		/// <summary>
		/// The sequence is stored as passed, not copied, and is not checked for null, so
		/// subscribers should be ready for a null or empty hint.
		/// </summary>
		internal ProjectUnitFormatsChangedEventArgs(IEnumerable<UnitFormatType> defaultsChanged)
		{
			// A lazy sequence would be evaluated again by each subscriber that enumerates it.
			this.DefaultsChangedHint = defaultsChanged;
		}

		/// <summary>
		/// Hint into which displaysettings subsets have changed
		/// </summary>
		public IEnumerable<UnitFormatType> DefaultsChangedHint { get; internal set; }
	}

	/// <summary>  
	/// This event fires when units and display setting has changed in the current project.  
	/// </summary>  
	public sealed class ProjectUnitFormatsChangedEvent : CompositePresentationEvent<ProjectUnitFormatsChangedEventArgs>
	{
		// Ctor internal to restrict event scope  
		internal ProjectUnitFormatsChangedEvent() { }
        /// <summary>  
        /// Register a callback to be invoked when this event is published  
        /// </summary>  
        /// <param name="action">An instance of <see cref="System.Action{ProjectUnitFormatsChangedEventArgs}"/> that will be executed  
        /// when the event is appropriately published.</param>  
        public static SubscriptionToken Subscribe(Action<ProjectUnitFormatsChangedEventArgs> action, bool keepSubscriberAlive = false)
		{
			// All subscriptions share the aggregator's single instance of this event.
			return FrameworkApplication.EventAggregator.GetEvent<ProjectUnitFormatsChangedEvent>(
				).Register(action, keepSubscriberAlive);
		}
        /// <summary>  
        /// Unregister a previously registered callback  
        /// </summary>  
        /// <param name="action">The <see cref="System.Action{ProjectUnitFormatsChangedEventArgs}"/> that was used to subscribe to this event.</param>  
        public static void Unsubscribe(Action<ProjectUnitFormatsChangedEventArgs> action)
		{
			// The delegate must be the same instance that was subscribed.
			FrameworkApplication.EventAggregator.GetEvent<ProjectUnitFormatsChangedEvent>().Unregister(action);
		}

        /// <summary>
        /// Unregister a previously registered callback
        /// </summary>
        /// <param name="token">A <see cref="SubscriptionToken"/> token that identifies the subscription to remove.</param>
        public static void Unsubscribe(SubscriptionToken token)
		{
			// Removes the subscription identified by the token.
			FrameworkApplication.EventAggregator.GetEvent<ProjectUnitFormatsChangedEvent>().Unregister(token);
		}

        /// <summary>  
        /// Publish the event, executing the <see cref="System.Action{ProjectUnitFormatsChangedEventArgs}"/> that were provided   
        /// during registration.  
        /// </summary>  
        internal static void Publish(ProjectUnitFormatsChangedEventArgs unitChangedEventArgs)
		{
			// Only this assembly publishes; subscribers read DefaultsChangedHint to see which unit
			// format types changed.
			FrameworkApplication.EventAggregator.GetEvent<ProjectUnitFormatsChangedEvent>().Broadcast(unitChangedEventArgs);
		}
	}
}
