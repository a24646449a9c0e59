using System;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Internal.Mapping.Controls;

namespace ArcGIS.Desktop.Mapping
{
  public abstract partial class MapTool
  {
    /// <summary>Draws the geometry with the symbol over the tool's active view; disposing the result removes it (null without a view).</summary>
    protected IDisposable AddOverlay(Geometry geometry, CIMSymbolReference symbol) => ActiveMapView?.AddOverlay(geometry, symbol);

    /// <summary>Redraws an overlay that AddOverlay returned with another geometry and symbol; false once it is removed.</summary>
    protected bool UpdateOverlay(IDisposable overlay, Geometry geometry, CIMSymbolReference symbol)
    {
      if (overlay is DisposeRemoveGraphicOverlay graphic)
        graphic.Symbol = symbol;
      return ActiveMapView?.UpdateOverlay(overlay, geometry) ?? false;
    }
  }
}
