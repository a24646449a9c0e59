/*
 * Carries a histogram category in two framework events, one raised when its query is issued and
 * one when it completes. Each event class wraps the application event aggregator's GetEvent for
 * its own type in static Subscribe, Unsubscribe and Publish helpers, so callers never reach the
 * aggregator directly.
 */
using System;
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  /// <summary>The histogram category whose query was issued or completed.</summary>
  public class HistogramCategoryEventArgs : EventArgs
  {
    public HistogramCategoryEventArgs(HistogramCategoryQueryBase category)
    {
      Category = category;
    }

    public HistogramCategoryQueryBase Category { get; }
  }

  /// <summary>A histogram category issued its query.</summary>
  public class HistogramCategoryQueryIssuedEvent : CompositePresentationEvent<HistogramCategoryEventArgs>
  {
    /// <summary>
    /// With the default false, the aggregator is not asked to hold the delegate strongly. A
    /// subscriber that keeps no reference of its own may stop receiving the event.
    /// </summary>
    public static SubscriptionToken Subscribe(Action<HistogramCategoryEventArgs> action, bool keepSubscriberAlive = false)
    {
      return FrameworkApplication.EventAggregator.GetEvent<HistogramCategoryQueryIssuedEvent>().Register(action, keepSubscriberAlive);
    }

    /// <summary>
    /// Needs the same delegate instance given to Subscribe; a newly created lambda with the same
    /// body would not match.
    /// </summary>
    public static void Unsubscribe(Action<HistogramCategoryEventArgs> action)
    {
      FrameworkApplication.EventAggregator.GetEvent<HistogramCategoryQueryIssuedEvent>().Unregister(action);
    }

    public static void Publish(HistogramCategoryEventArgs args)
    {
      // Delivers the args only to subscribers of the issued event; the completed event keeps its
      // own separate subscribers.
      FrameworkApplication.EventAggregator.GetEvent<HistogramCategoryQueryIssuedEvent>().Broadcast(args);
    }
  }

  /// <summary>A histogram category's query completed.</summary>
  public class HistogramCategoryQueryCompletedEvent : CompositePresentationEvent<HistogramCategoryEventArgs>
  {
    public static SubscriptionToken Subscribe(Action<HistogramCategoryEventArgs> action, bool keepSubscriberAlive = false)
    {
      return FrameworkApplication.EventAggregator.GetEvent<HistogramCategoryQueryCompletedEvent>().Register(action, keepSubscriberAlive);
    }

    public static void Unsubscribe(Action<HistogramCategoryEventArgs> action)
    {
      FrameworkApplication.EventAggregator.GetEvent<HistogramCategoryQueryCompletedEvent>().Unregister(action);
    }

    public static void Publish(HistogramCategoryEventArgs args)
    {
      FrameworkApplication.EventAggregator.GetEvent<HistogramCategoryQueryCompletedEvent>().Broadcast(args);
    }
  }
}
