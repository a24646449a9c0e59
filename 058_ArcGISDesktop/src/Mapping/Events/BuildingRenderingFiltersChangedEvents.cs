/*
 * Carries the engine's report that a layer's 3D object rendering filters changed to whoever
 * subscribed. The args class snapshots the filters into a list when it is built. The event class
 * goes through the application's event aggregator: Subscribe, both Unsubscribe overloads and
 * Publish each fetch the event by its own type from there, so a handler registered here is the one
 * Publish reaches.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.Mapping.Events
{
  /// <summary>The layer whose 3D rendering filters the engine updated, and the filters as they are now.</summary>
  public sealed class BuildingRenderingFiltersChangedEventsArgs : EventArgs
  {
    public BuildingRenderingFiltersChangedEventsArgs(Layer layer, IEnumerable<CIMObject3DRenderingFilter> updatedObject3DRenderingFilters)
    {
      Layer = layer;
      // ToList copies the sequence, so later changes to the caller's collection don't reach
      // subscribers; a null sequence becomes an empty list, so handlers can iterate without a null
      // check.
      UpdatedObject3DRenderingFilters = updatedObject3DRenderingFilters?.ToList() ?? new List<CIMObject3DRenderingFilter>();
    }

    public Layer Layer { get; }

    public IReadOnlyList<CIMObject3DRenderingFilter> UpdatedObject3DRenderingFilters { get; }
  }

  /// <summary>Raised when the 3D rendering filters of a layer change.</summary>
  public sealed class BuildingRenderingFiltersChangedEvents : CompositePresentationEvent<BuildingRenderingFiltersChangedEventsArgs>
  {
    public static SubscriptionToken Subscribe(Action<BuildingRenderingFiltersChangedEventsArgs> action, bool keepSubscriberAlive = false)
    {
      return FrameworkApplication.EventAggregator.GetEvent<BuildingRenderingFiltersChangedEvents>().Register(action, keepSubscriberAlive);
    }

    public static void Unsubscribe(Action<BuildingRenderingFiltersChangedEventsArgs> action)
    {
      FrameworkApplication.EventAggregator.GetEvent<BuildingRenderingFiltersChangedEvents>().Unregister(action);
    }

    public static void Unsubscribe(SubscriptionToken token)
    {
      FrameworkApplication.EventAggregator.GetEvent<BuildingRenderingFiltersChangedEvents>().Unregister(token);
    }

    /// <summary>
    /// Internal, so only this assembly raises the event; outside code can only subscribe and
    /// unsubscribe.
    /// </summary>
    internal static void Publish(BuildingRenderingFiltersChangedEventsArgs args)
    {
      FrameworkApplication.EventAggregator.GetEvent<BuildingRenderingFiltersChangedEvents>().Broadcast(args);
    }
  }
}
