using System;
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.DatabaseVisualReview
{
  /// <summary>
  /// Arguments of the visual review descriptions changed event; they carry nothing, the listeners
  /// read the descriptions again.
  /// </summary>
  public class VisualReviewDescriptionsChangedEventArgs : EventArgs
  {
  }

  /// <summary>
  /// Published when the error descriptions of a database's visual review are saved.
  /// </summary>
  public sealed class VisualReviewDescriptionsChangedEvent : CompositePresentationEvent<VisualReviewDescriptionsChangedEventArgs>
  {
    public static SubscriptionToken Subscribe(Action<VisualReviewDescriptionsChangedEventArgs> action, bool keepSubscriberAlive = false)
      => FrameworkApplication.EventAggregator.GetEvent<VisualReviewDescriptionsChangedEvent>().Register(action, keepSubscriberAlive);

    public static void Unsubscribe(Action<VisualReviewDescriptionsChangedEventArgs> action)
      => FrameworkApplication.EventAggregator.GetEvent<VisualReviewDescriptionsChangedEvent>().Unregister(action);

    public static void Unsubscribe(SubscriptionToken token)
      => FrameworkApplication.EventAggregator.GetEvent<VisualReviewDescriptionsChangedEvent>().Unregister(token);

    internal static void Publish(VisualReviewDescriptionsChangedEventArgs eventArgs)
      => FrameworkApplication.EventAggregator.GetEvent<VisualReviewDescriptionsChangedEvent>().Broadcast(eventArgs);
  }
}
