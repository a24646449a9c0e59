/*
 * Carries a link chart's name, map URI and layout algorithm as event arguments, and exposes static
 * helpers that register, unregister and broadcast them through the application's event aggregator.
 * Publishers pass a filled args object to Publish. Subscribers receive it through the action given
 * to Subscribe and can remove it either by that action or by the returned token.
 */
using System;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  public class KnowledgeLinkChartLayoutChangedEventArgs : EventArgs
  {
    public KnowledgeLinkChartLayoutChangedEventArgs(string linkChartName, string linkChartMapURI, KnowledgeLinkChartLayoutAlgorithm linkChartLayout)
    {
      LinkChartName = linkChartName;
      LinkChartMapURI = linkChartMapURI;
      LinkChartLayout = linkChartLayout;
    }

    public string LinkChartName { get; }
    public string LinkChartMapURI { get; }
    public KnowledgeLinkChartLayoutAlgorithm LinkChartLayout { get; }

    // Convenience property for broadcast subscribers who only trigger on geographic layouts
    public Boolean IsGeographicalLayout => LinkChartLayout == KnowledgeLinkChartLayoutAlgorithm.Geographic_Organic_Standard;
  }
  /// <summary>
  /// Every helper fetches the event instance from FrameworkApplication.EventAggregator at call time
  /// rather than caching it.
  /// </summary>
  public class KnowledgeLinkChartLayoutChangedEvent : CompositePresentationEvent<KnowledgeLinkChartLayoutChangedEventArgs>
  {
    /// <summary>
    /// Returns a token that Unsubscribe(SubscriptionToken) accepts; the other Unsubscribe overload
    /// removes by the same action delegate instead.
    /// </summary>
    public static SubscriptionToken Subscribe(Action<KnowledgeLinkChartLayoutChangedEventArgs> action, bool keepSubscriberAlive = false)
    {
      return FrameworkApplication.EventAggregator.GetEvent<KnowledgeLinkChartLayoutChangedEvent>().Register(action, keepSubscriberAlive);
    }

    public static void Unsubscribe(Action<KnowledgeLinkChartLayoutChangedEventArgs> action)
    {
      FrameworkApplication.EventAggregator.GetEvent<KnowledgeLinkChartLayoutChangedEvent>().Unregister(action);
    }

    public static void Unsubscribe(SubscriptionToken token)
    {
      FrameworkApplication.EventAggregator.GetEvent<KnowledgeLinkChartLayoutChangedEvent>().Unregister(token);
    }

    /// <summary>
    /// The args object is broadcast as passed to the registered subscribers.
    /// </summary>
    public static void Publish(KnowledgeLinkChartLayoutChangedEventArgs knowledgeLinkChartLayoutChangedEventArgs)
    {
      FrameworkApplication.EventAggregator.GetEvent<KnowledgeLinkChartLayoutChangedEvent>()
          .Broadcast(knowledgeLinkChartLayoutChangedEventArgs);
    }
  }
}
