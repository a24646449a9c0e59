using System;
using ArcGIS.Desktop.Framework;
using ArcGIS.Core.Events;

namespace ArcGIS.Desktop.Internal.Core.Events
{
  /// <summary>
  /// Raised when a running search is cancelled; the search module's local search stops its polling for
  /// results still being indexed.
  /// </summary>
  public sealed class SearchCancelledEvent : CompositePresentationEvent<SearchCancelledEventArgs>
  {
    private SearchCancelledEvent() { }
    public static SubscriptionToken Subscribe(Action<SearchCancelledEventArgs> action, bool keepSubscriberAlive = false) => FrameworkApplication.EventAggregator.GetEvent<SearchCancelledEvent>().Register(action, keepSubscriberAlive);
    public static void Unsubscribe(Action<SearchCancelledEventArgs> action) => FrameworkApplication.EventAggregator.GetEvent<SearchCancelledEvent>().Unregister(action);
  }
}
