using System;
using System.Linq;
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.Internal.Mapping
{
	/// <summary>
	/// Represents a <see cref="CameraChanging"/> that occurs when a MapSurface camera is navigating through a <see cref="MapSurface"/>.
	/// </summary>
	public sealed class CameraChanging : CompositePresentationEvent<ViewEventArgs>
	{
		/// <summary>
		/// Subscribes the specified action.
		/// </summary>
		/// <param name="action">The action.</param>
		/// <param name="keepSubscriberAlive">if set to <c>true</c> [keep subscriber alive].</param>
		/// <returns> The subscription token. </returns>
		/// <remarks>
		/// <para>
		/// If the subscription is not kept alive the application must keep
		/// a reference to the subscription token. Otherwise the token will be garbage collected
		/// and unsubscribed from the event. Alternatively the application can call the
		/// Unsubscribe method on the event.
		///</para>
		///<para>
		/// Ensure the thread calling the subscriber method is the MCT.  It is the
		/// responsibility of the subscriber to handle threading and cross thread marshelling.</para>
		/// </remarks>
		public static SubscriptionToken Subscribe(Action<ViewEventArgs> action,
															 bool keepSubscriberAlive = false)
		{
			// Unless keepSubscriberAlive is true, the returned token must be kept or the
			// subscription may be collected.
			return FrameworkApplication.EventAggregator.GetEvent<CameraChanging>().Register(action, keepSubscriberAlive);
		}

		/// <summary>
		/// Unsubscribes the specified action.
		/// </summary>
		/// <param name="action">The action.</param>
		public static void Unsubscribe(Action<ViewEventArgs> action)
		{
			// Needs the same delegate instance that was subscribed.
			FrameworkApplication.EventAggregator.GetEvent<CameraChanging>().Unregister(action);
		}

		/// <summary>
		/// Unsubscribes the specified token.
		/// </summary>
		/// <param name="token">The token.</param>
		public static void Unsubscribe(SubscriptionToken token)
		{
			// Removes exactly the subscription that this token stands for.
			FrameworkApplication.EventAggregator.GetEvent<CameraChanging>().Unregister(token);
		}

		/// <summary>
		/// Publishes the specified event args.
		/// </summary>
		/// <param name="viewEventArgs">The event args.</param>
		/// <remarks>Mostly Framework is the caller.  A product using a flow 
		/// execution mechanism not based on Framework should call Publish when the event occurs.</remarks>
		internal static void Publish(ViewEventArgs viewEventArgs)
		{
			// Raised repeatedly while the camera moves, so handlers should be quick.
			FrameworkApplication.EventAggregator.GetEvent<CameraChanging>().Broadcast(viewEventArgs);
		}
	}
}
