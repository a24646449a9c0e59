using System;
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.Events
{
  /// <summary>The engine's selection of a map is complete, with the count of selected items it gives.</summary>
  internal sealed class MapSelectionChangedExEventArgs : EventArgs
  {
    public MapSelectionChangedExEventArgs(Map map, int selectionCount)
    {
      Map = map;
      SelectionCount = selectionCount;
    }

    public Map Map { get; }

    public int SelectionCount { get; }
  }

  /// <summary>Raised beside the map selection changed event when the engine tells the selection's count.</summary>
  internal sealed class MapSelectionChangedExEvent : CompositePresentationEvent<MapSelectionChangedExEventArgs>
  {
    public static SubscriptionToken Subscribe(Action<MapSelectionChangedExEventArgs> action, bool keepSubscriberAlive = false)
    {
      return FrameworkApplication.EventAggregator.GetEvent<MapSelectionChangedExEvent>().Register(action, keepSubscriberAlive);
    }

    public static void Unsubscribe(SubscriptionToken token)
    {
      FrameworkApplication.EventAggregator.GetEvent<MapSelectionChangedExEvent>().Unregister(token);
    }

    internal static void Publish(MapSelectionChangedExEventArgs args)
    {
      FrameworkApplication.EventAggregator.GetEvent<MapSelectionChangedExEvent>().Broadcast(args);
    }
  }
}
