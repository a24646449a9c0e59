using ArcGIS.Core.Events;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ServiceContract;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation
{
	/// <summary>
	/// Represents the ND Data Connections Changed event.
	/// </summary>
	internal sealed class NetworkConnectionDataChangedEvent : CompositePresentationEvent<NetworkConnectionDataChangedEventArgs>
	{
		/// <summary>
		/// Subscribes a delegate to be called on the UI thread every time the <see cref="NetworkConnectionDataChangedEvent"/> is published.
		/// </summary>
		/// <remarks>Instances of this event are passed by reference, and GC handles are maintained.</remarks>
		/// <param name="action">An <see cref="System.Action{T}"/> delegate to be invoked when the event is published.</param>
		/// <param name="keepSubscriberAlive">A boolean indicating whether a strong or weak reference to the subscriber is desired.
		/// True indicates a strong reference and False indicates a weak reference.</param>
		/// <returns>A subscription token that may be used to unsubscribe the event at any time.</returns>
		/// <example>
		/// The following example demonstrates the use of the event mechanism with the Pro API
		/// Define a custom event.  Eg: Private Class Overlap_Event : ArcGIS.Core.Events.CompositePresentationEvent&lt;int&gt;
		/// <code lang="CS" title="Subscribe" description="" region="QueuedTaskSubscribe">
		///	// Subscribe to the custom event
		///	OverlapEvent.Subscribe(ProcessOverlapEvent);
		/// </code>
		/// <code lang="CS" title="Subscriber" description="" region="CallbackOverlapEvent">
		///	private void ProcessOverlapEvent(int overlaps)
		///	{
		///	if (overlaps > 0)
		///	  ArcGIS.Desktop.Framework.FrameworkApplication.State.Activate("shape_overlap_state");
		///	else
		///	  ArcGIS.Desktop.Framework.FrameworkApplication.State.Deactivate("shape_overlap_state");
		///	}
		/// </code>
		/// </example>
		public static SubscriptionToken Subscribe(System.Action<NetworkConnectionDataChangedEventArgs> action, bool keepSubscriberAlive = false)
		{
			// The event is resolved from the framework aggregator on every call, so Subscribe,
			// Unsubscribe and Publish all reach the same shared instance.
			return FrameworkApplication.EventAggregator.GetEvent<NetworkConnectionDataChangedEvent>().Register(action, keepSubscriberAlive);
		}

		/// <summary>
		/// Unsubscribes a delegate to stop receiving notification.
		/// </summary>
		/// <param name="action">An <see cref="System.Action{T}"/> delegate that was previously subscribed by using Subscribe.</param>
		public static void Unsubscribe(System.Action<NetworkConnectionDataChangedEventArgs> action)
		{
			FrameworkApplication.EventAggregator.GetEvent<NetworkConnectionDataChangedEvent>().Unregister(action);
		}

		/// <summary>
		/// Unsubscribes an event from receiving notification.
		/// </summary>
		/// <param name="token">A subscription token retrieved by using Subscribe.</param>
		public static void Unsubscribe(SubscriptionToken token)
		{
			// This overload removes the subscription by token, which does not depend on keeping a
			// reference to the original delegate.
			FrameworkApplication.EventAggregator.GetEvent<NetworkConnectionDataChangedEvent>().Unregister(token);
		}

		/// <summary>
		/// Publishes this event, invoking all the subscribed methods.
		/// </summary>
		internal static void Publish(NetworkConnectionDataChangedEventArgs args)
		{
			// Every current subscriber receives the same args instance.
			FrameworkApplication.EventAggregator.GetEvent<NetworkConnectionDataChangedEvent>().Broadcast(args);
		}
	}

	/// <summary>
	/// Event arguments for the change of a NetworkDataSource.
	/// Provides the list of NetworkDatasetInfo items.
	/// </summary> 
	internal sealed class NetworkConnectionDataChangedEventArgs : System.EventArgs
	{
		/// <summary>
		/// The arguments identify the project and map the change belongs to, together with the
		/// connection data after the change. They are read-only once constructed.
		/// </summary>
		public NetworkConnectionDataChangedEventArgs(Project project, Map map, NDDataSourceConnectionData dscd)
		{
			Project = project;
			Map = map;
			DSCD = dscd;
		}

		public Project Project { get; }

		public Map Map { get; }

		public NDDataSourceConnectionData DSCD { get; }
	}
}
