using System;
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.Internal.Mapping
{
	/// <summary>
	/// Event args for passing the current inference mode state
	/// </summary>
	public class InferenceEventArgs
	{
		/// <summary>
		/// Internal, so only this assembly can state the inference value sent to subscribers.
		/// </summary>
		internal InferenceEventArgs(bool on)
		{
			InferenceIsOn = on;
		}

		/// <summary>
		/// Returns wether inference is on or off
		/// </summary>
		public bool InferenceIsOn { get; }
	}

	/// <summary>
	/// The Event that is raised when inference is enabled or disabled.
	/// </summary>
	public class InferenceEvent : CompositePresentationEvent<InferenceEventArgs>
	{
		/// <summary>
		/// Subscribe to call back  event. This method is typically called during initialization of the module
		/// </summary>
		/// <param name="action">Callback</param>
		/// <param name="keepSubscriberAlive">Optional. By default, framework maintains a weak reference to the subscriber, and this option can be set to "true" to maintain a strong reference instead.</param>
		public static SubscriptionToken Subscribe(Action<InferenceEventArgs> action, bool keepSubscriberAlive = false)
		{
			// Resolved from the shared aggregator on each call, so all callers share one event.
			return FrameworkApplication.EventAggregator.GetEvent<InferenceEvent>().Register(action, keepSubscriberAlive);
		}

		/// <summary>
		/// Unsubscribe event handler for state changed event.
		/// </summary>
		/// <param name="action">Callback.</param>
		public static void Unsubscribe(Action<InferenceEventArgs> action)
		{
			FrameworkApplication.EventAggregator.GetEvent<InferenceEvent>().Unregister(action);
		}

		/// <summary>
		/// Unsubscribe this event by a token
		/// </summary>
		/// <param name="token">Token returned by <see cref="Subscribe(Action{InferenceEventArgs}, bool)"/> to unsubscribe</param>
		public static void Unsubscribe(SubscriptionToken token)
		{
			FrameworkApplication.EventAggregator.GetEvent<InferenceEvent>().Unregister(token);
		}

		/// <summary>
		/// Publish when inference is enabled or disabled.
		/// </summary>
		internal static void Publish()
		{
			// The value is read from the settings when publishing. Publish only after the setting
			// has been stored, or subscribers get the old state.
			FrameworkApplication.EventAggregator.GetEvent<InferenceEvent>().Broadcast(new InferenceEventArgs(InferenceSettings.IsInferenceOn));
		}
	}
}
