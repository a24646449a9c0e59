/*
 * Carries a map's unit-format change, named by a MapUnitFormatChanged value and the map's path,
 * from callers of the internal Publish to delegates registered through Subscribe. All four static
 * members reach the same event instance that the application's event aggregator returns for this
 * type.
 */
using System;
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.Mapping.Events
{
  /// <summary>Which unit format of the map (by path) changed.</summary>
  public sealed class MapUnitFormatChangedEventArgs : EventArgs
  {
    /// <summary>
    /// Both values are stored as given, with no checks, so MapPath may be null or empty.
    /// </summary>
    public MapUnitFormatChangedEventArgs(MapUnitFormatChanged formatChanged, string mapPath)
    {
      FormatChanged = formatChanged;
      MapPath = mapPath;
    }

    public MapUnitFormatChanged FormatChanged { get; }

    public string MapPath { get; }
  }

  /// <summary>Raised when the location or elevation unit format of a map changes.</summary>
  public sealed class MapUnitFormatChangedEvent : CompositePresentationEvent<MapUnitFormatChangedEventArgs>
  {
    public static SubscriptionToken Subscribe(Action<MapUnitFormatChangedEventArgs> action, bool keepSubscriberAlive = false)
    {
      return FrameworkApplication.EventAggregator.GetEvent<MapUnitFormatChangedEvent>().Register(action, keepSubscriberAlive);
    }

    public static void Unsubscribe(Action<MapUnitFormatChangedEventArgs> action)
    {
      FrameworkApplication.EventAggregator.GetEvent<MapUnitFormatChangedEvent>().Unregister(action);
    }

    /// <summary>
    /// Ends a subscription by the token that Subscribe returned, for callers that kept the token
    /// rather than the delegate.
    /// </summary>
    public static void Unsubscribe(SubscriptionToken token)
    {
      FrameworkApplication.EventAggregator.GetEvent<MapUnitFormatChangedEvent>().Unregister(token);
    }

    internal static void Publish(MapUnitFormatChangedEventArgs args)
    {
      FrameworkApplication.EventAggregator.GetEvent<MapUnitFormatChangedEvent>().Broadcast(args);
    }
  }
}
