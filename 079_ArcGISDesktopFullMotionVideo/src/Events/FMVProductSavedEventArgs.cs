using ArcGIS.Core.Events;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.FullMotionVideo.ServiceContracts;
using System;

namespace ArcGIS.Desktop.FullMotionVideo.Events
{
	/// <summary>
	/// Provides a pub/sub mechanism where publishers announce that a product was saved
	/// and subscribers can handle those events.
	/// </summary>
	/// <seealso cref="ArcGIS.Core.Events.CompositePresentationEvent{FMVProductSavedEventArgs}" />
	internal sealed class FMVProductSavedEvent : CompositePresentationEvent<FMVProductSavedEventArgs>
	{
		/// <summary>
		/// Registers an <see cref="Action" /> to receive <see cref="FMVProductSavedEventArgs" />.
		/// </summary>
		/// <param name="action">The <see cref="FMVProductSavedEventArgs" />.</param>
		/// <param name="keepSubscriberAlive">
		/// Boolean indicating if the subscriber should be kept alive.
		/// </param>
		/// <returns>A SubscriptionToken allowing later removal of the subscription.</returns>
		public static SubscriptionToken Subscribe(Action<FMVProductSavedEventArgs> action, bool keepSubscriberAlive = false)
		{
			// The event aggregator keeps one shared instance of this event, so every subscriber
			// and publisher uses the same channel.
			return FrameworkApplication.EventAggregator.GetEvent<FMVProductSavedEvent>()
				.Register(action, keepSubscriberAlive);
		}

		/// <summary>
		/// Unsubscribes a specified action from being invoked.
		/// </summary>
		/// <param name="action">The <see cref="FMVProductSavedEventArgs" />.</param>
		public static void Unsubscribe(Action<FMVProductSavedEventArgs> action)
		{
			FrameworkApplication.EventAggregator.GetEvent<FMVProductSavedEvent>().Unregister(action);
		}

		/// <summary>
		/// Unsubscribes using the specified token.
		/// </summary>
		/// <param name="token">The token from when the subscription was registered.</param>
		public new static void Unsubscribe(SubscriptionToken token)
		{
			// Hides the base static overload so that callers unregister from the aggregator's
			// instance of this event.
			FrameworkApplication.EventAggregator.GetEvent<FMVProductSavedEvent>().Unregister(token);
		}

		/// <summary>
		/// Invokes the specified <see cref="FMVProductSavedEventArgs" />.
		/// </summary>
		/// <param name="args">The <see cref="FMVProductSavedEventArgs" />.</param>
		internal static void Publish(FMVProductSavedEventArgs args)
		{
			// Broadcast delivers the args to every current subscriber; the registration flag sets
			// whether a subscriber is kept alive.
			FrameworkApplication.EventAggregator.GetEvent<FMVProductSavedEvent>().Broadcast(args);
		}
	}

	/// <summary>
	/// EventArgs for FMVProductSaved Event
	/// </summary>
	/// <seealso cref="System.EventArgs" />
	internal class FMVProductSavedEventArgs : EventArgs
	{
		public FMVProductSavedEventArgs(int videoID, string label, ProductType pType)
		{
			Type = pType;
			Label = label;
			VideoID = videoID;
		}
		/// <summary>
		/// The min and max times stay null when the shorter constructor is used, which means the
		/// product has no time range.
		/// </summary>
		public FMVProductSavedEventArgs(int videoID, string label, TimeSpan? min, TimeSpan? max, ProductType pType) : this(videoID, label, pType)
		{
			MinTime = min;
			MaxTime = max;
		}

		/// <summary>
		/// The type of product being saved,
		/// </summary>
		public ProductType Type { get; private set; }

		/// <summary>
		/// Label of the product
		/// </summary>
		public string Label { get; private set; } = "";

		/// <summary>
		/// The product video time duration minimum
		/// </summary>
		public TimeSpan? MinTime { get; private set; }

		/// <summary>
		/// The product video time duration maximum
		/// </summary>
		public TimeSpan? MaxTime { get; private set; }

		/// <summary>
		/// The video ID for the product
		/// </summary>
		public int VideoID { get; private set; } = -1;
	}
}
