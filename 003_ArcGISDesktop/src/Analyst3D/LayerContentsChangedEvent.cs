/*
 * Static helpers over the framework event aggregator for one event that carries the surface layer
 * whose renderers changed. SurfaceLayer.OnLayerRenderersChanged publishes it after rebuilding its
 * renderer caches. Subscribers can unregister with either the original delegate or the token that
 * Subscribe returned.
 */
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.Analyst3D
{
  internal sealed class SurfaceLayerRendererChangedEvents : CompositePresentationEvent<SurfaceLayerRendererChangedEventArgs>
  {
    public static SubscriptionToken Subscribe(System.Action<SurfaceLayerRendererChangedEventArgs> action, bool keepSubscriberAlive = false)
    {
      return FrameworkApplication.EventAggregator.GetEvent<SurfaceLayerRendererChangedEvents>().Register(action, keepSubscriberAlive);
    }

    public static void Unsubscribe(System.Action<SurfaceLayerRendererChangedEventArgs> action)
    {
      FrameworkApplication.EventAggregator.GetEvent<SurfaceLayerRendererChangedEvents>().Unregister(action);
    }

    public static void Unsubscribe(SubscriptionToken token)
    {
      FrameworkApplication.EventAggregator.GetEvent<SurfaceLayerRendererChangedEvents>().Unregister(token);
    }

    internal static void Publish(SurfaceLayerRendererChangedEventArgs SurfaceLayerRendererChangedEventArgs)
    {
      FrameworkApplication.EventAggregator.GetEvent<SurfaceLayerRendererChangedEvents>().Broadcast(SurfaceLayerRendererChangedEventArgs);
    }
  }

  internal sealed class SurfaceLayerRendererChangedEventArgs : System.EventArgs
  {
    /// <summary>
    /// The layer is fixed at construction; the private setter keeps subscribers from replacing it.
    /// </summary>
    public SurfaceLayerRendererChangedEventArgs(Mapping.Layer layer)
    {
      Layer = layer;
    }

    public Mapping.Layer Layer { get; private set; }
  }
}
