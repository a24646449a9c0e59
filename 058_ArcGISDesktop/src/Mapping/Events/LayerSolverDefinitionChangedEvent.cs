/*
 * Notifies subscribers that a network analysis layer's solver definition changed. The args carry
 * the layer, and the event class registers, removes and broadcasts through the application's event
 * aggregator, looking the event up by its type on each call.
 */
using System;
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.Mapping.Events
{
  /// <summary>The layer whose solver definition changed (as the map authoring service reports it).</summary>
  public sealed class LayerSolverDefinitionChangedEventArgs : EventArgs
  {
    public LayerSolverDefinitionChangedEventArgs(Layer layer)
    {
      Layer = layer;
    }

    public Layer Layer { get; }
  }

  /// <summary>Raised when the solver definition of a network analysis layer changes.</summary>
  public sealed class LayerSolverDefinitionChangedEvent : CompositePresentationEvent<LayerSolverDefinitionChangedEventArgs>
  {
    public static SubscriptionToken Subscribe(Action<LayerSolverDefinitionChangedEventArgs> action, bool keepSubscriberAlive = false)
    {
      return FrameworkApplication.EventAggregator.GetEvent<LayerSolverDefinitionChangedEvent>().Register(action, keepSubscriberAlive);
    }

    /// <summary>
    /// There is no token overload here, so removal is by delegate only; keep the delegate that was
    /// passed to Subscribe.
    /// </summary>
    public static void Unsubscribe(Action<LayerSolverDefinitionChangedEventArgs> action)
    {
      FrameworkApplication.EventAggregator.GetEvent<LayerSolverDefinitionChangedEvent>().Unregister(action);
    }

    internal static void Publish(LayerSolverDefinitionChangedEventArgs args)
    {
      FrameworkApplication.EventAggregator.GetEvent<LayerSolverDefinitionChangedEvent>().Broadcast(args);
    }
  }
}
