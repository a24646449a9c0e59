using System.Collections.Generic;
using System.Threading.Tasks;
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

    /// <summary>The features of every layer under a client point (with topMost those of the top layer only).</summary>
    public Task<SelectionSetInternal> QueryFeatures(Point clientPoint, bool topMost) => QueryFeaturesAsync(clientPoint, null, topMost, false);
  }
}
