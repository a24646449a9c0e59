/*
 * Announces a change to a reviewer results project item through the framework's event aggregator.
 * Subscribers get a callback taking ReviewerResultsProjectItemChangedEventArgs and can later
 * remove it either by the same action or by the token Subscribe returns, while broadcasting is
 * limited to this assembly through Publish.
 */
using ArcGIS.Desktop.DataReviewer;

namespace ArcGIS.Desktop.Internal.DataReviewer.Events
{
	public sealed class ReviewerResultsProjectItemChangedEvent : ArcGIS.Core.Events.CompositePresentationEvent<ReviewerResultsProjectItemChangedEventArgs>
	{
		/// <summary>
		/// Keep the returned token to unsubscribe later through the token overload.
		/// </summary>
		public static ArcGIS.Core.Events.SubscriptionToken Subscribe(System.Action<ReviewerResultsProjectItemChangedEventArgs> action, bool keepSubscriberAlive = false)
		{
			return ArcGIS.Desktop.Framework.FrameworkApplication.EventAggregator.GetEvent<ReviewerResultsProjectItemChangedEvent>().Register(action, keepSubscriberAlive);
		}

		public static void Unsubscribe(System.Action<ReviewerResultsProjectItemChangedEventArgs> action)
		{
			ArcGIS.Desktop.Framework.FrameworkApplication.EventAggregator.GetEvent<ReviewerResultsProjectItemChangedEvent>().Unregister(action);
		}

		public static void Unsubscribe(ArcGIS.Core.Events.SubscriptionToken token)
		{
			ArcGIS.Desktop.Framework.FrameworkApplication.EventAggregator.GetEvent<ReviewerResultsProjectItemChangedEvent>().Unregister(token);
		}

		/// <summary>
		/// Every action registered for this event receives the given arguments, and only code in
		/// this assembly can call it.
		/// </summary>
		internal static void Publish(ReviewerResultsProjectItemChangedEventArgs CurrentSessionEventArgs)
		{
			ArcGIS.Desktop.Framework.FrameworkApplication.EventAggregator.GetEvent<ReviewerResultsProjectItemChangedEvent>().Broadcast(CurrentSessionEventArgs);
		}
	}

	public sealed class ReviewerResultsProjectItemChangedEventArgs : System.EventArgs
	{
		public ReviewerResultsProjectItemChangedEventArgs(ReviewerResultsProjectItem resultsProjectItemToUpdate)
		{
			this.ResultsProjectItem = resultsProjectItemToUpdate;
		}

		/// <summary>
		/// Holds whatever item the constructor received, and it cannot be changed afterwards.
		/// </summary>
		public ReviewerResultsProjectItem ResultsProjectItem { get; private set; }
	}

}
