/*
 * Carries a layer and the ID of its newly active 3D rendering filter to any number of listeners
 * through the application's event aggregator. Listeners register an action with Subscribe and
 * later remove it by that action or by the returned token. Publish is internal, so only this
 * assembly, or one given access to its internals, raises the event.
 */
using System;
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping
{
  /// <summary>The layer whose active 3D rendering filter changed, and the ID of the filter now active.</summary>
  public sealed class LayerObject3DRenderingModeActiveFilterChangedEventsArgs : EventArgs
  {
    /// <summary>
    /// Both values are stored as given, with no null check, so a listener can receive a null layer
    /// or a null filter ID.
    /// </summary>
    public LayerObject3DRenderingModeActiveFilterChangedEventsArgs(Layer layer, string filterID)
    {
      Layer = layer;
      FilterID = filterID;
    }

    public Layer Layer { get; }

    public string FilterID { get; }
  }

  /// <summary>Raised when the active 3D rendering filter of a layer changes.</summary>
  public sealed class LayerObject3DRenderingModeActiveFilterChangedEvents : CompositePresentationEvent<LayerObject3DRenderingModeActiveFilterChangedEventsArgs>
  {
    /// <summary>
    /// keepSubscriberAlive goes to Register unchanged; keep the returned token to unsubscribe later
    /// through the token overload.
    /// </summary>
    public static SubscriptionToken Subscribe(Action<LayerObject3DRenderingModeActiveFilterChangedEventsArgs> action, bool keepSubscriberAlive = false)
    {
      return FrameworkApplication.EventAggregator.GetEvent<LayerObject3DRenderingModeActiveFilterChangedEvents>().Register(action, keepSubscriberAlive);
    }

    public static void Unsubscribe(Action<LayerObject3DRenderingModeActiveFilterChangedEventsArgs> action)
    {
      FrameworkApplication.EventAggregator.GetEvent<LayerObject3DRenderingModeActiveFilterChangedEvents>().Unregister(action);
    }

    public static void Unsubscribe(SubscriptionToken token)
    {
      FrameworkApplication.EventAggregator.GetEvent<LayerObject3DRenderingModeActiveFilterChangedEvents>().Unregister(token);
    }

    internal static void Publish(LayerObject3DRenderingModeActiveFilterChangedEventsArgs args)
    {
      FrameworkApplication.EventAggregator.GetEvent<LayerObject3DRenderingModeActiveFilterChangedEvents>().Broadcast(args);
    }
  }
}
