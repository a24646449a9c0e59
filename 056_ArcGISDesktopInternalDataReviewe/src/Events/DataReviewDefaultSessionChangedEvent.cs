/*
 * Announces a change of the default session through the framework's event aggregator. Callers
 * subscribe with an action and unsubscribe by that action or by the returned token, and code in
 * this assembly broadcasts a DefaultSessionChangedEventArgs that holds the new default session,
 * possibly null.
 */
using ArcGIS.Desktop.DataReviewer;

namespace ArcGIS.Desktop.Internal.DataReviewer.Events
{
	public sealed class DefaultSessionChangedEvent : ArcGIS.Core.Events.CompositePresentationEvent<DefaultSessionChangedEventArgs>
	{
		/// <summary>
		/// The token returned here is what the token overload of Unsubscribe expects.
		/// </summary>
		public static ArcGIS.Core.Events.SubscriptionToken Subscribe(System.Action<DefaultSessionChangedEventArgs> action, bool keepSubscriberAlive = false)
		{
			return ArcGIS.Desktop.Framework.FrameworkApplication.EventAggregator.GetEvent<DefaultSessionChangedEvent>().Register(action, keepSubscriberAlive);
		}

		public static void Unsubscribe(System.Action<DefaultSessionChangedEventArgs> action)
		{
			ArcGIS.Desktop.Framework.FrameworkApplication.EventAggregator.GetEvent<DefaultSessionChangedEvent>().Unregister(action);
		}

		public static void Unsubscribe(ArcGIS.Core.Events.SubscriptionToken token)
		{
			ArcGIS.Desktop.Framework.FrameworkApplication.EventAggregator.GetEvent<DefaultSessionChangedEvent>().Unregister(token);
		}

		/// <summary>
		/// Internal, so broadcasting stays inside this assembly, unlike the public subscribe
		/// methods.
		/// </summary>
		internal static void Publish(DefaultSessionChangedEventArgs CurrentSessionEventArgs)
		{
			ArcGIS.Desktop.Framework.FrameworkApplication.EventAggregator.GetEvent<DefaultSessionChangedEvent>().Broadcast(CurrentSessionEventArgs);
		}
	}

	public sealed class DefaultSessionChangedEventArgs : System.EventArgs
	{
		public DefaultSessionChangedEventArgs(Session? defaultSessionToUpdate)
		{
			this.DefaultSession = defaultSessionToUpdate;
		}

		/// <summary>
		/// Fixed once constructed, and it can be null when no default session is passed.
		/// </summary>
		public Session? DefaultSession { get; private set; }
	}
}
