using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Editing
{
  internal sealed partial class EditingQueryService
  {
    /// <summary>
    /// Draws the layer's feature with the symbol over the view (a line reversed when flip is set) and
    /// gives the overlay's id; -1 when there is no view or no such feature.
    /// </summary>
    public async Task<int> AddOverlayAsync(MapViewInternal mapView, Layer layer, long oid, bool flip, CIMSymbolReference symbol)
    {
      if (mapView == null || !(layer is BasicFeatureLayer featureLayer))
        return -1;
      var graphic = await QueuedTask.Run(() =>
      {
        using (var cursor = featureLayer.Search(new QueryFilter { ObjectIDs = new[] { oid } }))
        {
          if (cursor == null || !cursor.MoveNext())
            return null;
          using (var feature = cursor.Current as Feature)
          {
            var shape = feature?.GetShape();
            if (flip && shape is Polyline)
              shape = GeometryEngine.Instance.ReverseOrientation((Multipart)shape);
            return shape == null ? null : ArcGIS.Core.Internal.CIM.XmlUtil.ToXml(Graphic(shape, symbol));
          }
        }
      });
      return graphic == null ? -1 : await mapView.AddOverlayGraphicAsync(graphic, false);
    }

    private static CIMGraphic Graphic(Geometry shape, CIMSymbolReference symbol) => shape switch
    {
      MapPoint point => new CIMPointGraphic { Location = point, Symbol = symbol },
      Polyline line => new CIMLineGraphic { Line = line, Symbol = symbol },
      Polygon polygon => new CIMPolygonGraphic { Polygon = polygon, Symbol = symbol },
      Multipoint points => new CIMMultipointGraphic { Multipoint = points, Symbol = symbol },
      _ => new CIMMultiPatchGraphic { MultiPatch = shape as Multipatch, Symbol = symbol },
    };

    /// <summary>Removes the overlay with the id from the view (nothing without a view or for -1).</summary>
    public void RemoveOverlay(MapViewInternal mapView, int overlayId)
    {
      if (mapView == null || overlayId < 0)
        return;
      mapView.RemoveOverlayGraphicAsync(overlayId);
    }
  }
}
