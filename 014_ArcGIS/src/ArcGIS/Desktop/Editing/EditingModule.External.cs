using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Internal.Mapping;

namespace ArcGIS.Desktop.Editing
{
  // What the module offers other parts' sessions, which find it by its id (IEditingExternal).
  internal sealed partial class EditingModule : IEditingExternal
  {
    /// <summary>
    /// Draws the geometry with the symbol over the map view of the viewer; returns the overlay's id
    /// (-1 when no open map view has the viewer).
    /// </summary>
    public Task<int> AddOverlayAsync(int viewerId, Geometry geom, CIMSymbolReference symbol)
    {
      var view = MapViewInternal.Find(viewerId);
      if (view == null)
        return Task.FromResult(-1);
      CIMGraphic graphic = geom switch
      {
        MapPoint point => new CIMPointGraphic { Location = point, Symbol = symbol },
        Polyline line => new CIMLineGraphic { Line = line, Symbol = symbol },
        Polygon polygon => new CIMPolygonGraphic { Polygon = polygon, Symbol = symbol },
        Multipoint points => new CIMMultipointGraphic { Multipoint = points, Symbol = symbol },
        _ => new CIMMultiPatchGraphic { MultiPatch = geom as Multipatch, Symbol = symbol },
      };
      return view.AddOverlayGraphicAsync(ArcGIS.Core.Internal.CIM.XmlUtil.ToXml(graphic));
    }
  }
}
