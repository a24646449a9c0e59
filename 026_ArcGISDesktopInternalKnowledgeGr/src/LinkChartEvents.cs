/*
 * Two link chart events are carried through the application's event aggregator, each as an
 * arguments class plus an event class. The static Subscribe, Unsubscribe and Publish methods look
 * up the one shared event instance with GetEvent on FrameworkApplication.EventAggregator and
 * forward to Register, Unregister or Broadcast. Publishers and subscribers therefore need no
 * reference to each other, only to the event type.
 */
using System;
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Mapping;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  /// <summary>
  /// A knowledge graph map finished drawing: its link chart and knowledge graph layer (either may
  /// be null).
  /// </summary>
  public class LinkChartReadyEventArgs : EventArgs
  {
    /// <summary>
    /// Both values are stored as given, with no null check.
    /// </summary>
    public LinkChartReadyEventArgs(LinkChart linkChart, KnowledgeGraphLayer knowledgeGraphLayer)
    {
      LinkChart = linkChart;
      KnowledgeGraphLayer = knowledgeGraphLayer;
    }

    public LinkChart LinkChart { get; }

    public KnowledgeGraphLayer KnowledgeGraphLayer { get; }
  }

  public class LinkChartReadyEvent : CompositePresentationEvent<LinkChartReadyEventArgs>
  {
    /// <summary>
    /// keepSubscriberAlive defaults to false and is passed unchanged to Register; the returned
    /// token comes from the aggregator.
    /// </summary>
    public static SubscriptionToken Subscribe(Action<LinkChartReadyEventArgs> action, bool keepSubscriberAlive = false)
    {
      return FrameworkApplication.EventAggregator.GetEvent<LinkChartReadyEvent>().Register(action, keepSubscriberAlive);
    }

    /// <summary>
    /// Takes the action itself, not the token that Subscribe returned.
    /// </summary>
    public static void Unsubscribe(Action<LinkChartReadyEventArgs> action)
    {
      FrameworkApplication.EventAggregator.GetEvent<LinkChartReadyEvent>().Unregister(action);
    }

    /// <summary>
    /// Broadcasts to the actions registered on the shared instance that Subscribe used.
    /// </summary>
    public static void Publish(LinkChartReadyEventArgs args)
    {
      FrameworkApplication.EventAggregator.GetEvent<LinkChartReadyEvent>().Broadcast(args);
    }
  }

  /// <summary>
  /// A value of a link chart changed.
  /// </summary>
  public class LinkChartValueUpdatedEventArgs : EventArgs
  {
    /// <summary>
    /// The change kind travels with the chart, so a subscriber can ignore values it does not show.
    /// </summary>
    public LinkChartValueUpdatedEventArgs(LinkChart linkChart, LinkChartValueUpdated linkChartValueUpdated)
    {
      LinkChart = linkChart;
      LinkChartValueUpdated = linkChartValueUpdated;
    }

    public LinkChart LinkChart { get; }

    public LinkChartValueUpdated LinkChartValueUpdated { get; }
  }

  public class LinkChartValueUpdatedEvent : CompositePresentationEvent<LinkChartValueUpdatedEventArgs>
  {
    /// <summary>
    /// Same wrapper pattern as LinkChartReadyEvent, on its own shared instance.
    /// </summary>
    public static SubscriptionToken Subscribe(Action<LinkChartValueUpdatedEventArgs> action, bool keepSubscriberAlive = false)
    {
      return FrameworkApplication.EventAggregator.GetEvent<LinkChartValueUpdatedEvent>().Register(action, keepSubscriberAlive);
    }

    public static void Unsubscribe(Action<LinkChartValueUpdatedEventArgs> action)
    {
      FrameworkApplication.EventAggregator.GetEvent<LinkChartValueUpdatedEvent>().Unregister(action);
    }

    public static void Publish(LinkChartValueUpdatedEventArgs args)
    {
      FrameworkApplication.EventAggregator.GetEvent<LinkChartValueUpdatedEvent>().Broadcast(args);
    }
  }
}
