/*
 * Static helpers for an event carrying plain EventArgs. Each call fetches the event instance from
 * the application's event aggregator, so publishers and subscribers need no reference to one
 * another.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Core.Events;

namespace ArcGIS.Desktop.Internal.DataSourcesRaster.Mensuration
{
	public sealed class MensurationGalleryPopulatedEvent : CompositePresentationEvent<System.EventArgs>
	{
		/// <summary>
		/// Returns a token that can later be passed to the token overload of Unsubscribe.
		/// </summary>
		public static SubscriptionToken Subscribe(System.Action<System.EventArgs> action, bool keepSubscriberAlive = false)
		{
			return FrameworkApplication.EventAggregator.GetEvent<MensurationGalleryPopulatedEvent>().Register(action, keepSubscriberAlive);
		}
		public static void Unsubscribe(System.Action<System.EventArgs> action)
		{
			FrameworkApplication.EventAggregator.GetEvent<MensurationGalleryPopulatedEvent>().Unregister(action);
		}
		public static void Unsubscribe(SubscriptionToken token)
		{
			FrameworkApplication.EventAggregator.GetEvent<MensurationGalleryPopulatedEvent>().Unregister(token);
		}
		public static void Publish(System.EventArgs args)
		{
			FrameworkApplication.EventAggregator.GetEvent<MensurationGalleryPopulatedEvent>().Broadcast(args);
		}

		/// <summary>
		/// Broadcasts a new empty EventArgs for publishers with no arguments to pass.
		/// </summary>
		public static void Publish()
		{
			FrameworkApplication.EventAggregator.GetEvent<MensurationGalleryPopulatedEvent>().Broadcast(new System.EventArgs());
		}
	}
}
