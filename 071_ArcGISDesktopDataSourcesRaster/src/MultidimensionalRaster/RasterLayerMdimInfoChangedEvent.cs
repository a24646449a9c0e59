using System;
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.DataSourcesRaster
{
  /// <summary>A raster layer's multidimensional information changed.</summary>
  internal class RasterLayerMdimInfoChangedEventArgs : EventArgs
  {
  }

  /// <summary>
  /// Raised when a raster layer's multidimensional information changes (its mosaic dataset's info was
  /// edited), so the multidimensional panels read it again.
  /// </summary>
  internal sealed class RasterLayerMdimInfoChangedEvent : CompositePresentationEvent<RasterLayerMdimInfoChangedEventArgs>
  {
    public static SubscriptionToken Subscribe(Action<RasterLayerMdimInfoChangedEventArgs> action, bool keepSubscriberAlive = false) =>
      FrameworkApplication.EventAggregator.GetEvent<RasterLayerMdimInfoChangedEvent>().Register(action, keepSubscriberAlive);

    public static void Unsubscribe(Action<RasterLayerMdimInfoChangedEventArgs> action) =>
      FrameworkApplication.EventAggregator.GetEvent<RasterLayerMdimInfoChangedEvent>().Unregister(action);

    internal static void Publish(RasterLayerMdimInfoChangedEventArgs eventArgs) =>
      FrameworkApplication.EventAggregator.GetEvent<RasterLayerMdimInfoChangedEvent>().Broadcast(eventArgs);
  }
}
