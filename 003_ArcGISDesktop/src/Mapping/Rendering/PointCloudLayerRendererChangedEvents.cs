/*
 * Carries the point cloud layer whose renderer changed through the framework's event aggregator.
 * Subscribe and Unsubscribe register and remove a handler on the aggregator's single instance of
 * the event type, and Publish broadcasts the arguments to every handler registered there.
 */
using System;
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.Mapping.Rendering
{
  /// <summary>The point cloud layer whose renderer changed.</summary>
  internal sealed class PointCloudLayerRendererChangedEventArgs : EventArgs
  {
    public PointCloudLayerRendererChangedEventArgs(PointCloudLayer layer) => Layer = layer;

    public PointCloudLayer Layer { get; }
  }

  /// <summary>Raised when a point cloud layer's renderer changes.</summary>
  internal sealed class PointCloudLayerRendererChangedEvents : CompositePresentationEvent<PointCloudLayerRendererChangedEventArgs>
  {
    /// <summary>
    /// The returned token identifies the registration; keepSubscriberAlive is handed to the
    /// aggregator as given.
    /// </summary>
    public static SubscriptionToken Subscribe(Action<PointCloudLayerRendererChangedEventArgs> action, bool keepSubscriberAlive = false) =>
      FrameworkApplication.EventAggregator.GetEvent<PointCloudLayerRendererChangedEvents>().Register(action, keepSubscriberAlive);

    /// <summary>
    /// The handler is removed by delegate, so the same delegate that was registered must be passed.
    /// </summary>
    public static void Unsubscribe(Action<PointCloudLayerRendererChangedEventArgs> action) =>
      FrameworkApplication.EventAggregator.GetEvent<PointCloudLayerRendererChangedEvents>().Unregister(action);

    internal static void Publish(PointCloudLayerRendererChangedEventArgs args) =>
      FrameworkApplication.EventAggregator.GetEvent<PointCloudLayerRendererChangedEvents>().Broadcast(args);
  }
}
