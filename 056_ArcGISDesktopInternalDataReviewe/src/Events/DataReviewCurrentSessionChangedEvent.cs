/*
 * Announces a change of the current session through the framework's event aggregator. Subscribers
 * register a callback through the static methods, and code in this assembly broadcasts a
 * CurrentSessionChangedEventArgs that carries the new session, which may be null.
 */
using ArcGIS.Desktop.DataReviewer;

namespace ArcGIS.Desktop.Internal.DataReviewer.Events
{
	public sealed class CurrentSessionChangedEvent : ArcGIS.Core.Events.CompositePresentationEvent<CurrentSessionChangedEventArgs>
	{
		/// <summary>
		/// Returns the token that the token overload of Unsubscribe takes; the other overload
		/// removes the same action instead.
		/// </summary>
		public static ArcGIS.Core.Events.SubscriptionToken Subscribe(System.Action<CurrentSessionChangedEventArgs> action, bool keepSubscriberAlive = false)
		{
			return ArcGIS.Desktop.Framework.FrameworkApplication.EventAggregator.GetEvent<CurrentSessionChangedEvent>().Register(action, keepSubscriberAlive);
		}

		public static void Unsubscribe(System.Action<CurrentSessionChangedEventArgs> action)
		{
			ArcGIS.Desktop.Framework.FrameworkApplication.EventAggregator.GetEvent<CurrentSessionChangedEvent>().Unregister(action);
		}

		public static void Unsubscribe(ArcGIS.Core.Events.SubscriptionToken token)
		{
			ArcGIS.Desktop.Framework.FrameworkApplication.EventAggregator.GetEvent<CurrentSessionChangedEvent>().Unregister(token);
		}

		/// <summary>
		/// Internal, so only this assembly can broadcast, while subscribing is public.
		/// </summary>
		internal static void Publish(CurrentSessionChangedEventArgs CurrentSessionEventArgs)
		{
			ArcGIS.Desktop.Framework.FrameworkApplication.EventAggregator.GetEvent<CurrentSessionChangedEvent>().Broadcast(CurrentSessionEventArgs);
		}
	}

	public sealed class CurrentSessionChangedEventArgs : System.EventArgs
	{
		public CurrentSessionChangedEventArgs(Session? currentSessionToUpdate)
		{
			this.CurrentSession = currentSessionToUpdate;
		}

		/// <summary>
		/// Set only by the constructor, and null is a valid value.
		/// </summary>
		public Session? CurrentSession { get; private set; }
	}
}
