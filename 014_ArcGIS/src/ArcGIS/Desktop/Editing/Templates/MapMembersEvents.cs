using System;
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;

namespace ArcGIS.Desktop.Editing.Templates
{
  /// <summary>The map whose layers or standalone tables were added or removed, with the map's own event arguments.</summary>
  internal sealed class ArcGISMapMembersCollectionEventArgs : EventArgs
  {
    public ArcGISMapMembersCollectionEventArgs(EventArgs originalEventArgs, Map map)
    {
      OriginalEventArgs = originalEventArgs;
      Map = map;
    }

    public EventArgs OriginalEventArgs { get; }

    public Map Map { get; }
  }

  /// <summary>
  /// Raised when layers or standalone tables are added to or removed from a map: the map's four
  /// events told as one to the editing panes.
  /// </summary>
  internal sealed class ArcGISMapMembersCollectionChangedEvents : CompositePresentationEvent<ArcGISMapMembersCollectionEventArgs>
  {
    private static object _forwardedAggregator;

    public static SubscriptionToken Subscribe(Action<ArcGISMapMembersCollectionEventArgs> action, bool keepSubscriberAlive = false)
    {
      Forward();
      return FrameworkApplication.EventAggregator.GetEvent<ArcGISMapMembersCollectionChangedEvents>().Register(action, keepSubscriberAlive);
    }

    public static void Unsubscribe(SubscriptionToken token)
    {
      FrameworkApplication.EventAggregator.GetEvent<ArcGISMapMembersCollectionChangedEvents>().Unregister(token);
    }

    internal static void Publish(ArcGISMapMembersCollectionEventArgs args)
    {
      FrameworkApplication.EventAggregator.GetEvent<ArcGISMapMembersCollectionChangedEvents>().Broadcast(args);
    }

    /// <summary>Hears the map's events once for each event aggregator.</summary>
    private static void Forward()
    {
      var aggregator = FrameworkApplication.EventAggregator;
      if (ReferenceEquals(_forwardedAggregator, aggregator))
        return;
      _forwardedAggregator = aggregator;
      LayersAddedEvent.Subscribe(args => Publish(new ArcGISMapMembersCollectionEventArgs(args, MapOf(args.Layers))), true);
      LayersRemovedEvent.Subscribe(args => Publish(new ArcGISMapMembersCollectionEventArgs(args, MapOf(args.Layers))), true);
      StandaloneTablesAddedEvent.Subscribe(args => Publish(new ArcGISMapMembersCollectionEventArgs(args, MapOf(args.Tables))), true);
      StandaloneTablesRemovedEvent.Subscribe(args => Publish(new ArcGISMapMembersCollectionEventArgs(args, MapOf(args.Tables))), true);
    }

    private static Map MapOf(IEnumerable<MapMember> mapMembers) => mapMembers.FirstOrDefault(m => m?.Map != null)?.Map;
  }

  /// <summary>The layers whose properties changed, with the map's own event arguments.</summary>
  internal sealed class ArcGISLayerPropertiesChangedEventArgs : EventArgs
  {
    public ArcGISLayerPropertiesChangedEventArgs(MapMemberPropertiesChangedEventArgs originalEventArgs)
    {
      OriginalEventArgs = originalEventArgs;
      Layers = originalEventArgs.MapMembers.OfType<Layer>().ToList();
    }

    public MapMemberPropertiesChangedEventArgs OriginalEventArgs { get; }

    public IReadOnlyList<Layer> Layers { get; }
  }

  /// <summary>Raised when properties of layers change: the map's event for the layers among its map members.</summary>
  internal sealed class ArcGISLayerPropertiesChangedEvents : CompositePresentationEvent<ArcGISLayerPropertiesChangedEventArgs>
  {
    private static object _forwardedAggregator;

    public static SubscriptionToken Subscribe(Action<ArcGISLayerPropertiesChangedEventArgs> action, bool keepSubscriberAlive = false)
    {
      Forward();
      return FrameworkApplication.EventAggregator.GetEvent<ArcGISLayerPropertiesChangedEvents>().Register(action, keepSubscriberAlive);
    }

    public static void Unsubscribe(SubscriptionToken token)
    {
      FrameworkApplication.EventAggregator.GetEvent<ArcGISLayerPropertiesChangedEvents>().Unregister(token);
    }

    internal static void Publish(ArcGISLayerPropertiesChangedEventArgs args)
    {
      FrameworkApplication.EventAggregator.GetEvent<ArcGISLayerPropertiesChangedEvents>().Broadcast(args);
    }

    /// <summary>Hears the map's event once for each event aggregator; changes of no layer are not told.</summary>
    private static void Forward()
    {
      var aggregator = FrameworkApplication.EventAggregator;
      if (ReferenceEquals(_forwardedAggregator, aggregator))
        return;
      _forwardedAggregator = aggregator;
      MapMemberPropertiesChangedEvent.Subscribe(args =>
      {
        var layerArgs = new ArcGISLayerPropertiesChangedEventArgs(args);
        if (layerArgs.Layers.Count > 0)
          Publish(layerArgs);
      }, true);
    }
  }
}
