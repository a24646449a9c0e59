using System;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Internal.Mapping.Controls;

namespace ArcGIS.Desktop.Mapping
{
  public sealed partial class MapView
  {
    /// <summary>The extent the view shows (null without an internal view).</summary>
    public Envelope Extent => MapViewInternal?.Extent;

    /// <summary>Draws the geometry with the symbol over the view; disposing the result removes it.</summary>
    public IDisposable AddOverlay(Geometry geometry, CIMSymbolReference symbol)
    {
      int id = MapViewInternal?.AddOverlayGraphic(ArcGIS.Core.Internal.CIM.XmlUtil.ToXml(ToOverlayGraphic(geometry, symbol))) ?? -1;
      return new DisposeRemoveGraphicOverlay(MapViewInternal, id) { Symbol = symbol };
    }

    /// <summary>Redraws an overlay that AddOverlay returned with another geometry and its own symbol; false once it is removed.</summary>
    public bool UpdateOverlay(IDisposable overlay, Geometry geometry)
    {
      return overlay is DisposeRemoveGraphicOverlay graphic && graphic.Update(ToOverlayGraphic(geometry, graphic.Symbol));
    }

    internal static CIMGraphic ToOverlayGraphic(Geometry geometry, CIMSymbolReference symbol) => geometry switch
    {
      MapPoint point => new CIMPointGraphic { Location = point, Symbol = symbol },
      Polyline line => new CIMLineGraphic { Line = line, Symbol = symbol },
      Polygon polygon => new CIMPolygonGraphic { Polygon = polygon, Symbol = symbol },
      Multipoint points => new CIMMultipointGraphic { Multipoint = points, Symbol = symbol },
      _ => new CIMMultiPatchGraphic { MultiPatch = geometry as Multipatch, Symbol = symbol },
    };
  }
}
