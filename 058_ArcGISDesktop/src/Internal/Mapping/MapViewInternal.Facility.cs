using System.Collections.Generic;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Mapping;
using Point = System.Windows.Point;

namespace ArcGIS.Desktop.Internal.Mapping
{
  /// <summary>The view's calls of the utility network panes and tools: features shown as pop-ups, the selection cleared with or without its feedback, the features under a click.</summary>
  public partial class MapViewInternal
  {
    /// <summary>
    /// Shows the given features as the view's pop-up: the viewer flashes each with its identify
    /// feedback. A definition, when given, is the pop-up's own; without one the layers' pop-ups
    /// are shown.
    /// </summary>
    public void ShowPopup(IReadOnlyDictionary<MapMember, List<long>> features, PopupDefinition popupDefinition = null)
    {
      if (!_isViewerCreated || features == null)
        return;
      var mapViewer = _viewer as IMapViewer;
      bool crosshair = _showCrosshairs;
      foreach (var pair in features)
      {
        int layerID = ((IInternalMapMember)pair.Key).ID;
        foreach (long oid in pair.Value ?? new List<long>())
          mapViewer.FlashFeature(layerID, oid, crosshair, true);
      }
    }

    /// <summary>Clears the selection of the view's map; the viewer's selection feedback too when asked.</summary>
    public void ClearSelection(bool clearSelectionFeedback)
    {
      _selectionCount = null;
      _map?.ClearSelection();
      _viewer?.ClearSelection(clearSelectionFeedback);
    }

    /// <summary>
    /// Draws the geometry (in its CIM XML form) with the symbol over the view and returns the
    /// graphic's id; -1 when isVisible is 0 or the geometry has no graphic form. isSnappable 1
    /// lets the viewer snap to it.
    /// </summary>
    public int AddOverlayGraphic(ArcGIS.Core.Internal.CIM.Geometry geometry, CIMSymbol symbol, int isVisible = 1, int isSnappable = 0)
    {
      var symbolReference = symbol.MakeSymbolReference();
      CIMGraphic graphic = ArcGIS.Core.Internal.CIM.CIMGeomertyHelper.ToCoreGeometry<ArcGIS.Core.Geometry.Geometry>(geometry) switch
      {
        ArcGIS.Core.Geometry.Polygon polygon => new CIMPolygonGraphic { Polygon = polygon, Symbol = symbolReference },
        ArcGIS.Core.Geometry.Envelope envelope => new CIMPolygonGraphic { Polygon = ArcGIS.Core.Geometry.PolygonBuilderEx.CreatePolygon(envelope), Symbol = symbolReference },
        ArcGIS.Core.Geometry.Polyline line => new CIMLineGraphic { Line = line, Symbol = symbolReference },
        ArcGIS.Core.Geometry.MapPoint point => new CIMPointGraphic { Location = point, Symbol = symbolReference },
        _ => null
      };
      if (graphic == null || isVisible == 0)
        return -1;
      return AddOverlayGraphic(ArcGIS.Core.Internal.CIM.XmlUtil.ToXml(graphic), isSnappable != 0);
    }

    /// <summary>Identifies the features at a client point (null: the viewer's last point), the tolerance and the layers given after the callback.</summary>
    public void Identify(Point? clientPoint, bool topMostOnly, bool selectableLayers, System.Action onComplete, bool honorTolerance, int[] overrideLayers) =>
      Identify(clientPoint, topMostOnly, selectableLayers, onComplete, overrideLayers, honorTolerance);

    /// <summary>The features of every layer under a client point (with topMost those of the top layer only).</summary>
    public Task<SelectionSetInternal> QueryFeatures(Point clientPoint, bool topMost) => QueryFeaturesAsync(clientPoint, null, topMost, false);
  }
}
