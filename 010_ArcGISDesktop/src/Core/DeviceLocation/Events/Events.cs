using System;
using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.Core.DeviceLocation.Events
{
	/// <summary>
	/// Contains information about a SnapshotChangedEvent
	/// </summary>
	public sealed class SnapshotChangedEventArgs : EventArgs
	{
		private Snapshot _snapshot = null;

		private SnapshotChangedEventArgs() { }

		internal SnapshotChangedEventArgs(Snapshot snapshot)
		{
			this._snapshot = snapshot;
		}

		/// <summary>
		/// Gets the Snapshot.
		/// </summary>
		public Snapshot Snapshot => this._snapshot;
	}

	/// <summary>
	/// Occurs when a Snapshot is available.
	/// </summary>
	public sealed class SnapshotChangedEvent : ArcGIS.Core.Events.CompositePresentationEvent<SnapshotChangedEventArgs>
	{
		internal SnapshotChangedEvent() { }

		private Listener _listener = null;
		private bool _subscribed = false;

		/// <summary>
		/// Called on the first register for the event.
		/// </summary>
		protected override void OnFirstRegister()
		{
			// One listener serves every subscriber. Adding it advises the service only if it is
			// the service's first listener. The returned task is not awaited.
			if (_subscribed)
            {
				return;
            }

			_subscribed = true;

			_listener = new Listener();
			DeviceLocationService.InternalInstance.AddLocationServiceListener(_listener);
		}

		/// <summary>
		/// Called when the last subscriber is removed from the event.
		/// </summary>
		protected override void OnLastUnregister()
		{
            if (!_subscribed)
            {
				return;
            }

			_subscribed = false;

			// The listener is detached from the field before removal. The removal task is not
			// awaited, so Unadvise may finish after this method returns.
			var listener = _listener;
			_listener = null;

			DeviceLocationService.InternalInstance.RemoveLocationServiceListener(listener);
		}

		/// <summary>
		/// Subscribes an action to this event.
		/// </summary>
		/// <param name="action">The action to subscribe.</param>
		/// <param name="keepSubscriberAlive">if set to <c>true</c>, holds a reference to the subscriber and will not be garbage collected. Use true when subscribing 
		/// to events other than IDockpane. To avoid leaking events and memory, be sure to manually unsubscribe.</param>
		/// <returns>SubscriptionToken for unsubscribing from the event.</returns>
		public static ArcGIS.Core.Events.SubscriptionToken Subscribe(Action<SnapshotChangedEventArgs> action, bool keepSubscriberAlive = false)
		{
			// Every subscription goes through the aggregator's single instance of this event, so
			// OnFirstRegister and OnLastUnregister see all subscribers.
			return FrameworkApplication.EventAggregator.GetEvent<SnapshotChangedEvent>()
					.Register(action, keepSubscriberAlive);
		}

		/// <summary>
		/// Unsubscribes an action from this event.
		/// </summary>
		/// <param name="action">The action to unsubscribe.</param>
		public static void Unsubscribe(Action<SnapshotChangedEventArgs> action)
		{
			FrameworkApplication.EventAggregator.GetEvent<SnapshotChangedEvent>()
				.Unregister(action);
		}

		/// <summary>
		/// Unsubscribes an subscription from this event.
		/// </summary>
		/// <param name="token">The token for the subscription.</param>
		public static void Unsubscribe(ArcGIS.Core.Events.SubscriptionToken token)
		{
			FrameworkApplication.EventAggregator.GetEvent<SnapshotChangedEvent>()
				.Unregister(token);
		}

		internal static void Publish(SnapshotChangedEventArgs args)
		{
			FrameworkApplication.EventAggregator.GetEvent<SnapshotChangedEvent>().Broadcast(args);
		}

		/// <summary>
		/// Internal event listener for the DeviceLocationService
		/// </summary>
		private class Listener : Internal.Core.DeviceLocation.IDeviceLocationServiceListener
        {
			public Listener()
            {
            }

			/// <summary>
			/// Connection state changes are not forwarded to snapshot subscribers.
			/// </summary>
			public void OnDeviceLocationConnectionStateChange(Internal.Framework.esriStreamingConnectionState state)
			{
			}

			public void OnDeviceLocationFieldChange(NMEASnapshot snapshot)
			{
				// Subscribers receive the same snapshot object that GetCurrentSnapshot returns.
				SnapshotChangedEvent.Publish(new SnapshotChangedEventArgs(snapshot as Snapshot));
			}
		}
	}

	/// <summary>
	/// Contains information about a DeviceLocationSourceChangedEvent.
	/// </summary>
	public sealed class DeviceLocationSourceChangedEventArgs : EventArgs
	{
        private DeviceLocationSourceChangedEventArgs() { }

        /// <summary>
        /// In this service, published only from ReInitLocationProviderInternal when the source
        /// differs. On Close the source is null.
        /// </summary>
        internal DeviceLocationSourceChangedEventArgs(DeviceLocationSource dls)
		{
			this.DeviceLocationSource = dls;
		}

        /// <summary>
        /// Gets the DeviceLocationSource that has changed.
        /// </summary>
        public DeviceLocationSource DeviceLocationSource { get; internal set; }
	}

	/// <summary>
	/// Occurs when the DeviceLocationSource has changed.
	/// </summary>
	public sealed class DeviceLocationSourceChangedEvent : ArcGIS.Core.Events.CompositePresentationEvent<DeviceLocationSourceChangedEventArgs>
	{
		internal DeviceLocationSourceChangedEvent() { }

        /// <summary>
		/// Subscribes an action to this event.
		/// </summary>
		/// <param name="action">The action to subscribe.</param>
		/// <param name="keepSubscriberAlive">if set to <c>true</c>, holds a reference to the subscriber and will not be garbage collected. Use true when subscribing 
		/// to events other than IDockpane. To avoid leaking events and memory, be sure to manually unsubscribe.</param>
		/// <returns>SubscriptionToken for unsubscribing from the event.</returns>
		public static ArcGIS.Core.Events.SubscriptionToken Subscribe(Action<DeviceLocationSourceChangedEventArgs> action, bool keepSubscriberAlive = false)
		{
			return FrameworkApplication.EventAggregator.GetEvent<DeviceLocationSourceChangedEvent>()
					.Register(action, keepSubscriberAlive);
		}

		/// <summary>
		/// Unsubscribes an action from this event.
		/// </summary>
		/// <param name="action">The action to unsubscribe.</param>
		public static void Unsubscribe(Action<DeviceLocationSourceChangedEventArgs> action)
		{
			FrameworkApplication.EventAggregator.GetEvent<DeviceLocationSourceChangedEvent>()
				.Unregister(action);
		}

		/// <summary>
		/// Unsubscribes an subscription from this event.
		/// </summary>
		/// <param name="token">The token for the subscription.</param>
		public static void Unsubscribe(ArcGIS.Core.Events.SubscriptionToken token)
		{
			FrameworkApplication.EventAggregator.GetEvent<DeviceLocationSourceChangedEvent>()
				.Unregister(token);
		}

		internal static void Publish(DeviceLocationSourceChangedEventArgs args)
		{
			FrameworkApplication.EventAggregator.GetEvent<DeviceLocationSourceChangedEvent>().Broadcast(args);
		}
	}

	/// <summary>
	/// Contains information about a DeviceLocationPropertiesUpdatedEventArgs.
	/// </summary>
	public sealed class DeviceLocationPropertiesUpdatedEventArgs : EventArgs
	{
        private DeviceLocationPropertiesUpdatedEventArgs() { }

        /// <summary>
        /// The object may be the caller's own instance when published from UpdateProperties while
        /// disconnected.
        /// </summary>
        internal DeviceLocationPropertiesUpdatedEventArgs(DeviceLocationProperties dlp)
		{
			this.DeviceLocationProperties = dlp;
		}

		/// <summary>
		/// Gets the DeviceLocationProperties that has changed.
		/// </summary>
		public DeviceLocationProperties DeviceLocationProperties { get; internal set; }
	}

	/// <summary>
	/// Occurs when the DeviceLocationSource properties have been updated.
	/// </summary>
	public sealed class DeviceLocationPropertiesUpdatedEvent : ArcGIS.Core.Events.CompositePresentationEvent<DeviceLocationPropertiesUpdatedEventArgs>
	{
		internal DeviceLocationPropertiesUpdatedEvent() { }

		/// <summary>
		/// Subscribes an action to this event.
		/// </summary>
		/// <param name="action">The action to subscribe.</param>
		/// <param name="keepSubscriberAlive">if set to <c>true</c>, holds a reference to the subscriber and will not be garbage collected. Use true when subscribing 
		/// to events other than IDockpane. To avoid leaking events and memory, be sure to manually unsubscribe.</param>
		/// <returns>SubscriptionToken for unsubscribing from the event.</returns>
		public static ArcGIS.Core.Events.SubscriptionToken Subscribe(Action<DeviceLocationPropertiesUpdatedEventArgs> action, bool keepSubscriberAlive = false)
		{
			return FrameworkApplication.EventAggregator.GetEvent<DeviceLocationPropertiesUpdatedEvent>()
					.Register(action, keepSubscriberAlive);
		}

		/// <summary>
		/// Unsubscribes an action from this event.
		/// </summary>
		/// <param name="action">The action to unsubscribe.</param>
		public static void Unsubscribe(Action<DeviceLocationPropertiesUpdatedEventArgs> action)
		{
			FrameworkApplication.EventAggregator.GetEvent<DeviceLocationPropertiesUpdatedEvent>()
				.Unregister(action);
		}

		/// <summary>
		/// Unsubscribes an subscription from this event.
		/// </summary>
		/// <param name="token">The token for the subscription.</param>
		public static void Unsubscribe(ArcGIS.Core.Events.SubscriptionToken token)
		{
			FrameworkApplication.EventAggregator.GetEvent<DeviceLocationPropertiesUpdatedEvent>()
				.Unregister(token);
		}

		internal static void Publish(DeviceLocationPropertiesUpdatedEventArgs args)
		{
			FrameworkApplication.EventAggregator.GetEvent<DeviceLocationPropertiesUpdatedEvent>().Broadcast(args);
		}
	}
}
