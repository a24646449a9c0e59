using ArcGIS.Core.Events;
using ArcGIS.Desktop.Framework;
using System;
using System.Collections.Generic;

namespace ArcGIS.Desktop.FullMotionVideo.Events
{
	/// <summary>
	/// Provides a pub/sub mechanism for anyone interested in knowing when
	/// the shared avaiable QLT configurations are set - VideoPane_ViewModel
	/// </summary>
	/// <seealso cref="ArcGIS.Core.Events.CompositePresentationEvent{QLTConfigurationChangedEventArgs}" />
	internal sealed class QLTConfigurationChangedEvent : CompositePresentationEvent<QLTConfigurationChangedEventArgs>
	{
		/// <summary>
		/// Registers an <see cref="Action" /> to receive a <see cref="QLTConfigurationChangedEventArgs" />.
		/// </summary>
		/// <param name="action">The <see cref="QLTConfigurationChangedEventArgs" />.</param>
		/// <param name="keepSubscriberAlive">
		/// Boolean indicating if the subscriber should be kept alive.
		/// </param>
		/// <returns>A SubscriptionToken allowing later removal of the subscription.</returns>
		public static SubscriptionToken Subscribe(Action<QLTConfigurationChangedEventArgs> action, bool keepSubscriberAlive = false)
		{
			// Handlers are registered on the aggregator's single instance of this event, so all
			// panes share the configuration broadcast.
			return FrameworkApplication.EventAggregator.GetEvent<QLTConfigurationChangedEvent>()
				.Register(action, keepSubscriberAlive);
		}

		/// <summary>
		/// Unsubscribes a specified action from being invoked.
		/// </summary>
		/// <param name="action">The <see cref="QLTConfigurationChangedEventArgs" />.</param>
		public static void Unsubscribe(Action<QLTConfigurationChangedEventArgs> action)
		{
			FrameworkApplication.EventAggregator.GetEvent<QLTConfigurationChangedEvent>().Unregister(action);
		}

		/// <summary>
		/// Unsubscribes using the specified token.
		/// </summary>
		/// <param name="token">The token from when the subscription was registered.</param>
		public new static void Unsubscribe(SubscriptionToken token)
		{
			FrameworkApplication.EventAggregator.GetEvent<QLTConfigurationChangedEvent>().Unregister(token);
		}

		/// <summary>
		/// Invokes the specified <see cref="QLTConfigurationChangedEvent" />.
		/// </summary>
		/// <param name="args">The <see cref="QLTConfigurationChangedEventArgs" />.</param>
		internal static void Publish(QLTConfigurationChangedEventArgs args)
		{
			FrameworkApplication.EventAggregator.GetEvent<QLTConfigurationChangedEvent>().Broadcast(args);
		}
	}

	/// <summary>
	/// EventArgs for <see cref="QLTConfigurationChangedEventArgs"/> Event
	/// </summary>
	/// <seealso cref="System.EventArgs" />
	internal sealed class QLTConfigurationChangedEventArgs : EventArgs
	{
		/// <summary>
		/// The list reference is shared, not copied, so subscribers see later changes to it and can
		/// change it themselves.
		/// </summary>
		public readonly List<string> Configuration;

		public QLTConfigurationChangedEventArgs(List<string> configuration)
		{
			Configuration = configuration;
		}
	}
}
