/*
 * Announces through the application's event aggregator that a standalone table's field
 * descriptions changed, with the table carried in the args. Each static helper fetches the one
 * shared event instance and registers, unregisters or broadcasts on it. Subscribe hands back a
 * token, but unsubscribing here takes only the action that was registered.
 */
using System;
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Internal.Framework;

namespace ArcGIS.Desktop.Internal.Mapping
{
  /// <summary>The standalone table whose field descriptions changed (as the map authoring service reports it).</summary>
  public sealed class StandaloneTableFieldDescriptionChangedEventsArgs : EventArgs
  {
    public StandaloneTableFieldDescriptionChangedEventsArgs(StandaloneTable table)
    {
      Table = table;
    }

    public StandaloneTable Table { get; }
  }

  /// <summary>Raised when the field descriptions (aliases, visibility, formats) of a standalone table change.</summary>
  public sealed class StandaloneTableFieldDescriptionChangedEvents : CompositePresentationEvent<StandaloneTableFieldDescriptionChangedEventsArgs>
  {
    public static SubscriptionToken Subscribe(Action<StandaloneTableFieldDescriptionChangedEventsArgs> action, bool keepSubscriberAlive = false) =>
      FrameworkApplication.EventAggregator.GetEvent<StandaloneTableFieldDescriptionChangedEvents>().Register(action, keepSubscriberAlive);

    public static void Unsubscribe(Action<StandaloneTableFieldDescriptionChangedEventsArgs> action) =>
      FrameworkApplication.EventAggregator.GetEvent<StandaloneTableFieldDescriptionChangedEvents>().Unregister(action);

    /// <summary>
    /// Internal, so only this assembly raises it; subscribers read the affected table from the
    /// args' Table property.
    /// </summary>
    internal static void Publish(StandaloneTableFieldDescriptionChangedEventsArgs args) =>
      FrameworkApplication.EventAggregator.GetEvent<StandaloneTableFieldDescriptionChangedEvents>().Broadcast(args);
  }
}
