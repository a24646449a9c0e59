/*
 * Backs a panel that lists the network locations found under a Locations query sketch on the
 * current map view. The constructor subscribes OnQuerySketchCompleted to sketch-completed events.
 * For each sketch it queries the location sublayers of ActiveContextNALayer on the MCT and
 * transforms each hit to map geometry. It then sorts the hits by PrimaryFilterMetric and adds each
 * one to Items with an overlay graphic. Overlay IDs are kept in _overlayIDs and
 * _highlightOverlayID, and RemoveOverlays, ClearItems and UpdateMapView keep these in step with
 * Items and the view. Setting HighlightedItem redraws the single highlight overlay, and
 * HighlightNavigate moves it through Items.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Events;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Models.Utilities;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.NetworkDataSource;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility;
using ArcGIS.Desktop.Mapping;
using NetworkAnalysisTransportationModule = ArcGIS.Desktop.NetworkAnalysis.Transportation.NetworkAnalysisTransportationModule;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ViewModels.Ribbon
{
  /// <summary>
  /// The explore locations panel: the analysis layer it explores (the one selected in the
  /// contents, else the map's first), the network locations under the last Locations query sketch,
  /// nearest first, each drawn over the map view, and the one highlighted.
  /// </summary>
  internal class LoxploreViewModel : ArcGIS.Desktop.Framework.Contracts.ViewModelBase
  {
    /// <summary>
    /// This is the view the overlays are drawn on. When it is null, overlay drawing is skipped.
    /// </summary>
    private MapViewInternal _mapView;
    private NetworkAnalystLayer _activeContextNALayer;
    private LoxploreItem _highlightedItem;
    private bool _isOverlayControlExpanded = true;
    /// <summary>
    /// Maps each item to the overlay graphic ID it has on _mapView. Adding the same item again
    /// overwrites its entry.
    /// </summary>
    private readonly Dictionary<LoxploreItem, int> _overlayIDs = new();
    /// <summary>
    /// A value of -1 means no highlight graphic is drawn.
    /// </summary>
    private int _highlightOverlayID = -1;

    internal LoxploreViewModel(MapViewInternal mapView)
    {
      _mapView = mapView;
      NetworkDatasetQuerySketchCompletedEvent.Subscribe(OnQuerySketchCompleted);
      UpdateActiveContextNALayer();
    }

    public ObservableCollection<LoxploreItem> Items { get; } = new();

    public bool IsOverlayControlExpanded
    {
      get => _isOverlayControlExpanded;
      set => SetProperty(ref _isOverlayControlExpanded, value, () => IsOverlayControlExpanded);
    }

    public NetworkAnalystLayer ActiveContextNALayer
    {
      get => _activeContextNALayer;
      private set => SetProperty(ref _activeContextNALayer, value, () => ActiveContextNALayer);
    }

    public LoxploreItem HighlightedItem
    {
      get => _highlightedItem;
      set
      {
        // SetProperty returns true only when the value changes, so selecting the same item again
        // does not redraw. The redraw runs without being awaited.
        if (SetProperty(ref _highlightedItem, value, () => HighlightedItem))
          Util.NonAwaitCall(() => DrawHighlightAsync(value));
      }
    }

    /// <summary>
    /// Takes the analysis layer selected in the contents (else the map's first); a change of layer
    /// clears the items of the one before.
    /// </summary>
    internal void UpdateActiveContextNALayer()
    {
      Map map = _mapView?.Map;
      // Layers tied to the contents selection come first. Otherwise the map's first analysis layer
      // is used, and the result is null when there is none or no map.
      NetworkAnalystLayer naLayer = map?.GetNetworkAnalystLayersAssociatedWithSelection(true).FirstOrDefault()
        ?? map?.GetNetworkAnalystLayers().FirstOrDefault();
      // Keeping the same layer keeps its items. On a change, items are cleared before the new
      // layer is set.
      if (naLayer == ActiveContextNALayer)
        return;
      ClearItems();
      ActiveContextNALayer = naLayer;
    }

    internal bool IsShowingCurrentContext(MapView mapView)
      => mapView != null && NetworkAnalysisTransportationModule.MappingInternal?.GetInternalMapView(mapView) == _mapView;

    /// <summary>The items move their graphics to the new view.</summary>
    internal void UpdateMapView(MapViewInternal mapView)
    {
      if (mapView == _mapView)
        return;
      // Items and the highlighted item are captured before RemoveOverlays resets the overlay IDs.
      // The items themselves stay in Items.
      LoxploreItem[] items = Items.ToArray();
      LoxploreItem highlighted = HighlightedItem;
      RemoveOverlays();
      _mapView = mapView;
      // The overlays are redrawn on the new view one by one, then the highlight, without the
      // caller waiting.
      Util.NonAwaitCall(async () =>
      {
        foreach (LoxploreItem item in items)
          await AddOverlayAsync(item);
        await DrawHighlightAsync(highlighted);
      });
      // The new view's map may be different, so the layer is chosen again. A different layer
      // clears the items.
      UpdateActiveContextNALayer();
    }

    internal void ClearItems()
    {
      // The overlays go first, while their IDs still exist. The backing field is set directly so
      // that DrawHighlightAsync does not run, because the highlight overlay has already been
      // removed.
      RemoveOverlays();
      Items.Clear();
      _highlightedItem = null;
      NotifyPropertyChanged(() => HighlightedItem);
    }

    /// <summary>
    /// Highlights the next (or previous) item, or the last (or first) when jumping to the end;
    /// with none highlighted the first step takes the first (or last) item.
    /// </summary>
    internal void HighlightNavigate(bool next, bool jumpToEnd)
    {
      if (Items.Count == 0)
        return;
      // IndexOf returns -1 when nothing is highlighted.
      int index = Items.IndexOf(HighlightedItem);
      // Example with five items and none highlighted: next gives 0 and previous gives 4. With
      // jumpToEnd, next gives 4 and previous gives 0. With index 4 highlighted, next clamps 5 to
      // 4, so it stays on the last item.
      if (jumpToEnd || index < 0)
        index = next ? (jumpToEnd ? Items.Count - 1 : 0) : (jumpToEnd ? 0 : Items.Count - 1);
      else
        index = Math.Clamp(index + (next ? 1 : -1), 0, Items.Count - 1);
      HighlightedItem = Items[index];
    }

    private async void OnQuerySketchCompleted(NetworkDatasetQuerySketchToolEventArgs args)
    {
      // Sketches of other query categories, and events without a finished sketch, are ignored.
      if (args.Category != NetworkQueryCategory.Locations || args.FinishedSketch == null)
        return;
      // A sketch from a different map view is ignored. An event with no active view is accepted.
      if (args.ActiveMapView != null && !IsShowingCurrentContext(args.ActiveMapView))
        return;
      // The layer and view are copied into locals, so the later awaits keep using the ones current
      // when the sketch finished.
      NetworkAnalystLayer naLayer = ActiveContextNALayer;
      MapViewInternal mapView = _mapView;
      if (naLayer == null || mapView == null)
        return;

      BackStageOptionsArchiveManager.SymbolStoreSet symStoreSet = await BackStageOptionsArchiveManager.QueryLocationSymbolStoreSetAsync();
      // A point sketch is used as the focus point itself. Any other geometry uses its centroid.
      // The focus point is handed to every item.
      MapPoint focusPoint = args.FinishedSketch as MapPoint ?? GeometryEngine.Instance.Centroid(args.FinishedSketch);
      var features = await QueuedTask.Run(() => QueryLocationFeatures(naLayer, args.FinishedSketch));
      var items = new List<LoxploreItem>();
      foreach (var (classType, subLayerName, feature) in features)
      {
        // Each feature is transformed to the view's map geometry on the MCT, one at a time.
        await QueuedTask.Run(() => feature.TransformToMapGeometryAsync(mapView, new CurrentSurface(), null));
        items.Add(new LoxploreItem(classType, subLayerName, feature, symStoreSet, focusPoint));
      }

      // Old items are cleared only after every query and transform has finished, so they stay
      // shown while the new ones load.
      ClearItems();
      // Items are added in ascending PrimaryFilterMetric order, each overlay added before the next
      // item.
      foreach (LoxploreItem item in items.OrderBy(i => i.PrimaryFilterMetric))
      {
        Items.Add(item);
        await AddOverlayAsync(item);
      }
    }

    /// <summary>
    /// The features of the layer's network location classes (the sublayers whose class has the
    /// location fields) that the sketch touches.
    /// </summary>
    private static List<(NAClassType, string, NALocationExploreFeature)> QueryLocationFeatures(NetworkAnalystLayer naLayer, Geometry sketch)
    {
      var found = new List<(NAClassType, string, NALocationExploreFeature)>();
      // Every NAClassType except None is tried. Class types with no feature sublayer are skipped.
      foreach (NAClassType classType in Enum.GetValues<NAClassType>())
      {
        if (classType == NAClassType.None
            || ((IInternalNetworkAnalystLayer)naLayer).FindSubDataLayer(classType) is not FeatureLayer subLayer)
          continue;
        using FeatureClass featureClass = subLayer.GetFeatureClass();
        if (featureClass == null)
          continue;
        FeatureClassDefinition definition = featureClass.GetDefinition();
        // A class that lacks either the SnapX or the Status field is not treated as a location
        // class.
        if (definition.FindField("SnapX") < 0 || definition.FindField("Status") < 0)
          continue;
        var fields = new NALocationExploreFeatureFields(definition);
        SpatialReference dataSR = definition.GetSpatialReference();
        // The sketch is projected into the data's spatial reference, so the intersection test
        // compares coordinates in one system.
        var filter = new SpatialQueryFilter
        {
          FilterGeometry = GeometryEngine.Instance.Project(sketch, dataSR),
          SpatialRelationship = SpatialRelationship.Intersects
        };
        using RowCursor cursor = featureClass.Search(filter, false);
        while (cursor.MoveNext())
        {
          // Each feature is disposed at the end of its own iteration.
          using var feature = (Feature)cursor.Current;
          found.Add((classType, subLayer.Name, new NALocationExploreFeature(feature, fields, dataSR)));
        }
      }
      return found;
    }

    private async Task AddOverlayAsync(LoxploreItem item)
    {
      if (_mapView == null || item?.Graphic == null)
        return;
      // An item with no graphic, or no view, gets no overlay and no entry.
      _overlayIDs[item] = await _mapView.AddOverlayGraphicAsync(ArcGIS.Core.Internal.CIM.XmlUtil.ToXml(item.Graphic));
    }

    private async Task DrawHighlightAsync(LoxploreItem item)
    {
      if (_mapView == null)
        return;
      // The old highlight is removed before the new one is added, so at most one highlight overlay
      // is tracked.
      if (_highlightOverlayID >= 0)
        await _mapView.RemoveOverlayGraphicAsync(_highlightOverlayID);
      // A null item, or an item without a HighlightGraphic, leaves the ID at -1.
      _highlightOverlayID = item?.HighlightGraphic == null ? -1
        : await _mapView.AddOverlayGraphicAsync(ArcGIS.Core.Internal.CIM.XmlUtil.ToXml(item.HighlightGraphic));
    }

    private void RemoveOverlays()
    {
      // The view is captured so the unawaited removals target the view the graphics were drawn on,
      // even after UpdateMapView replaces _mapView.
      MapViewInternal mapView = _mapView;
      // The highlight ID is included here. Negative IDs, meaning nothing was drawn, are filtered
      // out.
      int[] ids = _overlayIDs.Values.Append(_highlightOverlayID).Where(id => id >= 0).ToArray();
      _overlayIDs.Clear();
      _highlightOverlayID = -1;
      if (mapView != null)
        foreach (int id in ids)
          Util.NonAwaitCall(() => mapView.RemoveOverlayGraphicAsync(id));
    }
  }
}
