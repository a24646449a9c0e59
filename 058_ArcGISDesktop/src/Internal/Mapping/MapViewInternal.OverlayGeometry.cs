using System;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping.Controls;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping
{
  public partial class MapViewInternal
  {
    /// <summary>Draws the geometry with the symbol over the view; disposing the result removes it.</summary>
    public Task<IDisposable> AddOverlayGraphicAsync(Geometry geometry, CIMSymbolReference symbol) =>
      QueuedTask.Run(() => (IDisposable)new DisposeRemoveGraphicOverlay(this,
        AddOverlayGraphic(ArcGIS.Core.Internal.CIM.XmlUtil.ToXml(MapView.ToOverlayGraphic(geometry, symbol)))) { Symbol = symbol });

    /// <summary>
    /// Zooms to the geometry's extent expanded by dx and dy (ratios when asRatio), or (not zoom)
    /// centres the view's extent on it. The view moves at once: animate is not followed here.
    /// </summary>
    public Task NavigateToAsync(Geometry geometry, bool animate, double dx, double dy, bool asRatio, bool zoom)
    {
      var extent = geometry?.Extent;
      if (extent == null || extent.IsEmpty)
        return Task.CompletedTask;
      if (zoom)
        Extent = extent.Expand(dx, dy, asRatio);
      else if (Extent is Envelope current)
      {
        double halfWidth = (current.XMax - current.XMin) / 2, halfHeight = (current.YMax - current.YMin) / 2;
        double x = (extent.XMin + extent.XMax) / 2, y = (extent.YMin + extent.YMax) / 2;
        Extent = EnvelopeBuilderEx.CreateEnvelope(x - halfWidth, y - halfHeight, x + halfWidth, y + halfHeight, current.SpatialReference);
      }
      return Task.CompletedTask;
    }
  }
}
