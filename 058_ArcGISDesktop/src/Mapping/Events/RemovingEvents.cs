using System;
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Framework;
using Task = System.Threading.Tasks.Task;

namespace ArcGIS.Desktop.Mapping.Events
{
  /// <summary>The path (URI) of a map about to be removed from the project.</summary>
  public sealed class MapRemovingEventArgs : EventArgs
  {
    public MapRemovingEventArgs(string mapPath) => MapPath = mapPath;

    public string MapPath { get; }

    /// <summary>
    /// Set by a subscriber that wants the map kept (a map in use). The removal is raised as the item leaves the project,
    /// so it goes on all the same.
    /// </summary>
    public bool Cancel { get; set; }
  }

  /// <summary>Raised before a map leaves the project; subscribers return a task.</summary>
  public sealed partial class MapRemovingEvent : AsyncPresentationEvent<MapRemovingEventArgs>
  {
    public static SubscriptionToken Subscribe(Func<MapRemovingEventArgs, Task> action, bool keepSubscriberAlive = false) =>
      FrameworkApplication.EventAggregator.GetEvent<MapRemovingEvent>().Register(action, keepSubscriberAlive);

    public static void Unsubscribe(Func<MapRemovingEventArgs, Task> action) =>
      FrameworkApplication.EventAggregator.GetEvent<MapRemovingEvent>().Unregister(action);

    internal static Task PublishAsync(MapRemovingEventArgs args) =>
      ArcGIS.Desktop.Internal.Framework.FrameworkApplication.EventAggregator.GetEvent<MapRemovingEvent>().BroadcastAsync(args);
  }

  /// <summary>The standalone tables about to be removed from a map.</summary>
  public sealed class StandaloneTablesRemovingEventArgs : EventArgs
  {
    public StandaloneTablesRemovingEventArgs(IEnumerable<StandaloneTable> tables) => Tables = tables?.ToList() ?? new List<StandaloneTable>();

    public IReadOnlyList<StandaloneTable> Tables { get; }
  }

  /// <summary>Raised before standalone tables are removed from a map; subscribers return a task.</summary>
  public sealed class StandaloneTablesRemovingEvent : AsyncPresentationEvent<StandaloneTablesRemovingEventArgs>
  {
    public static SubscriptionToken Subscribe(Func<StandaloneTablesRemovingEventArgs, Task> action, bool keepSubscriberAlive = false) =>
      FrameworkApplication.EventAggregator.GetEvent<StandaloneTablesRemovingEvent>().Register(action, keepSubscriberAlive);

    public static void Unsubscribe(Func<StandaloneTablesRemovingEventArgs, Task> action) =>
      FrameworkApplication.EventAggregator.GetEvent<StandaloneTablesRemovingEvent>().Unregister(action);

    internal static Task PublishAsync(StandaloneTablesRemovingEventArgs args) =>
      FrameworkApplication.EventAggregator.GetEvent<StandaloneTablesRemovingEvent>().BroadcastAsync(args);
  }

  /// <summary>The layer whose legend classes changed.</summary>
  public sealed class LegendClassChangedEventArgs : EventArgs
  {
    public LegendClassChangedEventArgs(Layer parentLayer) => ParentLayer = parentLayer;

    public LegendClassChangedEventArgs(Layer parentLayer, LegendClass updatedLegend) : this(parentLayer) => UpdatedLegend = updatedLegend;

    public Layer ParentLayer { get; }

    /// <summary>The legend class that changed, when the notice names one (null when the whole legend was read again).</summary>
    public LegendClass UpdatedLegend { get; }
  }

  /// <summary>Raised when the legend classes of a layer change.</summary>
  public sealed class LegendClassChangedEvents : CompositePresentationEvent<LegendClassChangedEventArgs>
  {
    public static SubscriptionToken Subscribe(Action<LegendClassChangedEventArgs> action, bool keepSubscriberAlive = false) =>
      FrameworkApplication.EventAggregator.GetEvent<LegendClassChangedEvents>().Register(action, keepSubscriberAlive);

    public static void Unsubscribe(Action<LegendClassChangedEventArgs> action) =>
      FrameworkApplication.EventAggregator.GetEvent<LegendClassChangedEvents>().Unregister(action);

    internal static void Publish(LegendClassChangedEventArgs args) =>
      FrameworkApplication.EventAggregator.GetEvent<LegendClassChangedEvents>().Broadcast(args);
  }
}
