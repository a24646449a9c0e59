using System;
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.Events
{
  /// <summary>Provides data for the exploratory analysis updated event: the map view whose analysis changed.</summary>
  public class ExploratoryAnalysisUpdatedEventArgs : EventArgs
  {
    internal ExploratoryAnalysisUpdatedEventArgs(MapView mapView)
    {
      MapView = mapView;
    }

    /// <summary>The map view whose exploratory analysis (a line of sight, a view shed, ...) the engine updated.</summary>
    public MapView MapView { get; }
  }

  /// <summary>
  /// Raised when the engine updates an exploratory analysis of a map view (views that show the
  /// map, such as a layout's map frame, draw it again).
  /// </summary>
  public sealed class ExploratoryAnalysisUpdatedEvent : CompositePresentationEvent<ExploratoryAnalysisUpdatedEventArgs>
  {
    public static SubscriptionToken Subscribe(Action<ExploratoryAnalysisUpdatedEventArgs> action, bool keepSubscriberAlive = false) =>
      FrameworkApplication.EventAggregator.GetEvent<ExploratoryAnalysisUpdatedEvent>().Register(action, keepSubscriberAlive);

    public static void Unsubscribe(Action<ExploratoryAnalysisUpdatedEventArgs> action) =>
      FrameworkApplication.EventAggregator.GetEvent<ExploratoryAnalysisUpdatedEvent>().Unregister(action);

    public static void Unsubscribe(SubscriptionToken token) =>
      FrameworkApplication.EventAggregator.GetEvent<ExploratoryAnalysisUpdatedEvent>().Unregister(token);

    internal static void Publish(ExploratoryAnalysisUpdatedEventArgs args) =>
      FrameworkApplication.EventAggregator.GetEvent<ExploratoryAnalysisUpdatedEvent>().Broadcast(args);
  }
}
