using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Layouts.Properties;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Internal.Models.Utilities;
using ArcGIS.Desktop.Internal.Layouts.Operations;
using ArcGIS.Desktop.Internal.Framework;
using System.Windows;

namespace ArcGIS.Desktop.Layouts
{
  /// <summary>
  /// An element that shows a map of the project on the layout: the map it names (by path), the view
  /// of it (extent, camera), its grids and extent indicators. While a layout view shows it, the map
  /// is drawn by a map view made for the frame.
  /// </summary>
  public partial class MapFrame : Element
  {
    private Map _map;
    private readonly List<MapViewInternal> _mapViewInternals = new List<MapViewInternal>();

    internal MapFrame(IElementContainer parent, Layout layout) : base(parent, layout)
    {
    }

    internal CIMMapFrame CIMMapFrame => CIMElement as CIMMapFrame;

    /// <summary>The path of the map that the frame shows.</summary>
    internal string MapPath => CIMMapFrame?.URI;

    internal CIMMapView CIMMapView => CIMMapFrame?.View;

    internal CIMAutoCamera CIMAutoCamera => CIMMapFrame?.AutoCamera;

    /// <summary>The camera of the frame's view (its scale, center, ...).</summary>
    public Camera Camera => CIMMapView?.Camera is CIMViewCamera c ? new Camera(c.X, c.Y, c.Z, c.Heading, c.Pitch, c.Roll, c.Scale, Map?.SpatialReference) : null;

    /// <summary>Whether the frame shows its map in 2D or as a scene.</summary>
    public MapViewingMode ViewingMode => CIMMapView?.ViewingMode ?? MapViewingMode.Map;

    /// <summary>The map that the frame shows, or null when it shows none.</summary>
    public Map Map
    {
      get
      {
        if (_map == null && !string.IsNullOrEmpty(MapPath))
          _map = LayoutsModule.MappingInternal?.FindMap(MapPath);
        return _map;
      }
      internal set => SetProperty(ref _map, value, nameof(Map));
    }

    /// <summary>Shows another map in the frame.</summary>
    public void SetMap(Map map)
    {
      LayoutUtil.EnsureCIMThread();
      ElementUtil.UpdateElement(_host, Name, Resources.OperationUpdateAssociatedMap, cimElement =>
      {
        if (cimElement is CIMMapFrame mapFrame)
          mapFrame.URI = map?.URI;
      });
    }

    internal override string Category => Resources.CategoryMapFrames;

    internal override bool SupportsExpander => true;

    internal bool HasGrids => CIMMapFrame?.Grids?.Any() == true;

    internal bool ExtentIndicatorsExpanded
    {
      get => CIMMapFrame?.ExtentIndicatorsExpanded ?? false;
      set
      {
        if (CIMMapFrame != null)
        {
          CIMMapFrame.ExtentIndicatorsExpanded = value;
          NotifyPropertyChanged(nameof(ExtentIndicatorsExpanded));
        }
      }
    }

    internal bool MapGridsExpanded
    {
      get => CIMMapFrame?.MapGridsExpanded ?? false;
      set
      {
        if (CIMMapFrame != null)
        {
          CIMMapFrame.MapGridsExpanded = value;
          NotifyPropertyChanged(nameof(MapGridsExpanded));
        }
      }
    }

    internal override void Init(CIMElement cimElement)
    {
      string oldMapPath = MapPath;
      base.Init(cimElement);
      // Another map in the frame: it is looked up again on the next read.
      if (oldMapPath != MapPath)
        _map = null;
      // The shape of the frame (rectangle, circle, ellipse, lasso, polygon) is the engine's to tell.
      ElementType = LayoutsModule.ElementService.GetElementType(InternalProjectExtensions.GetID(Project.Current), (_host as Layout)?.URI, Name);
      NotifyPropertyChanged(nameof(Map));
    }

    /// <summary>The layer of that path in the frame's map, or null.</summary>
    internal Layer FindLayer(string layerURI) => Map?.FindLayer(layerURI, true);

    #region Map views

    /// <summary>The map views that draw the frame's map in the layout views showing it.</summary>
    internal List<MapViewInternal> MapViewInternals => _mapViewInternals;

    /// <summary>
    /// The frame's map views follow the layout views: each open layout view of the frame's layout
    /// lends the map view it made for the frame. Without notify, no property change is told.
    /// </summary>
    internal void RefreshMapViewInternals(bool notify)
    {
      _mapViewInternals.Clear();
      var layoutView = LayoutsModule.ActiveLayoutView;
      if (layoutView?.Layout == _host && layoutView.GetMapView(this) is MapViewInternal mapView)
        _mapViewInternals.Add(mapView);
      if (notify)
        NotifyPropertyChanged(nameof(MapViewInternals));
    }

    /// <summary>The view hands the frame's view definition (its extent or camera) to the map view.</summary>
    internal void UpdateViewer(MapViewInternal mapView)
    {
      if (mapView != null && CIMMapView != null)
        _ = mapView.SetDefinition(CIMMapView);
    }

    /// <summary>
    /// The camera that the frame's automatic camera (following another frame or a map series)
    /// gives is set in the frame's view and handed to its map view.
    /// </summary>
    internal void SyncAutoCamera(MapViewInternal mapView)
    {
      if (mapView == null || CIMAutoCamera == null || CIMMapView == null)
        return;
      var cameraXml = LayoutsModule.ElementService.CalcAutoCamera(Project.Current.GetID(), (_host as Layout)?.URI, Name, MapPath,
        ArcGIS.Core.Internal.CIM.XmlUtil.SerializeCartoXObject(CIMAutoCamera));
      var camera = string.IsNullOrEmpty(cameraXml) ? null : ArcGIS.Core.Internal.CIM.XmlUtil.DeserializeXMLEx<CIMViewCamera>(cameraXml);
      if (camera == null)
        return;
      CIMMapView.Camera = camera;
      _ = mapView.SetDefinition(CIMMapView);
    }

    /// <summary>
    /// Writes the view of the frame's map view (its camera, time, ranges, ...) into the frame: a navigation of the frame, kept out of
    /// the undo history and without making the contents again.
    /// </summary>
    internal Task SetViewAsync(MapViewInternal mapView, Progressor progressor)
    {
      if (mapView == null || CIMMapFrame == null)
        return Task.CompletedTask;
      return QueuedTask.Run(() =>
      {
        var cimMapFrame = CIMMapFrame;
        cimMapFrame.View ??= new CIMMapView();
        mapView.QueryDefinition(cimMapFrame.View);
        var container = _host as IElementContainerInternal;
        container?.OperationManager?.Do(new UpdateElementsOperation(_host, new[] { Name }, new CIMElement[] { cimMapFrame },
          Resources.OperationNavigateMapFrame, addToHistory: false, suppressLayersSync: true));
      }, progressor);
    }

    /// <summary>
    /// The contents' items of the frame's parts (grids, extent indicators) in the panes showing its layout tell again whether the
    /// part shows at the frame's scale.
    /// </summary>
    internal void RefreshScaleThreshold()
    {
      if (_host is not Layout layout)
        return;
      foreach (var pane in ArcGIS.Desktop.Framework.FrameworkApplication.Panes.FindLayoutPanes(layout)?.OfType<LayoutPaneViewModel>() ?? Enumerable.Empty<LayoutPaneViewModel>())
      {
        var items = new Stack<ArcGIS.Desktop.Internal.Framework.Utilities.TreeViewItemViewModel>();
        if (pane.LayoutViewInternal?.ContentsRoot is { } root)
          items.Push(root);
        while (items.Count > 0)
        {
          var item = items.Pop();
          if (item is ArcGIS.Desktop.Internal.Layouts.TOC.TOCElementPartViewModelBase part && part.Element == this)
            part.RefreshScaleThreshold();
          foreach (var child in item.Children ?? Enumerable.Empty<ArcGIS.Desktop.Internal.Framework.Utilities.TreeViewItemViewModel>())
            items.Push(child);
        }
      }
    }

    /// <summary>The layout view showing the frame's layout makes the map view of the frame.</summary>
    internal Task InitViewers()
    {
      var layoutView = LayoutsModule.ActiveLayoutView;
      if (layoutView?.Layout != _host)
        return Task.CompletedTask;
      return layoutView.InitMapFrameAsync(this);
    }

    #endregion

    #region Static helpers

    /// <summary>The surrounds of the layout that belong to the map frame of that name.</summary>
    internal static IEnumerable<MapSurround> FindSurrounds(Layout layout, string mapFrameName)
    {
      if (layout == null || string.IsNullOrEmpty(mapFrameName))
        return Enumerable.Empty<MapSurround>();
      return layout.GetElementsAsFlattenedList().OfType<MapSurround>().Where(s => s.MapFrameName == mapFrameName).ToList();
    }

    /// <summary>The first map frame of the layout that shows the map.</summary>
    internal static MapFrame FindMapFrame(Layout layout, Map map)
    {
      if (layout == null || map == null)
        return null;
      return layout.GetElementsAsFlattenedList().OfType<MapFrame>().FirstOrDefault(mf => mf.MapPath == map.URI);
    }

    /// <summary>
    /// Makes the map frame the default one (the frame that new surrounds and map commands use) of
    /// the layout view showing the layout, when that view has none.
    /// </summary>
    internal static void SetAsDefault(Layout layout, MapFrame mapFrame)
    {
      var layoutView = LayoutsModule.ActiveLayoutView;
      if (layout == null || mapFrame == null || layoutView?.Layout != layout)
        return;
      if (layoutView.DefaultMapFrame == null)
        layoutView.DefaultMapFrame = mapFrame;
    }

    /// <summary>The view of the new map frame shows the bookmark's place (its camera).</summary>
    internal static void ApplyBookmark(CIMMapFrame cimMapFrame, Bookmark bookmark, LinearDisplayUnit pageUnits)
    {
      if (cimMapFrame == null || bookmark == null)
        return;
      if (cimMapFrame.View == null)
        cimMapFrame.View = new CIMMapView();
      cimMapFrame.View.Camera = bookmark.GetDefinition()?.Camera;
    }

    /// <summary>
    /// The view of the new map frame shows the whole of its map: the camera stands at the middle of
    /// the map's default extent, at the scale that fits the extent's width into the frame's width
    /// (the frame in the page's units, the extent in the units of the map's spatial reference).
    /// </summary>
    internal static void ApplyFullExtent(CIMMapFrame cimMapFrame, LinearDisplayUnit pageUnits)
    {
      if (cimMapFrame == null)
        return;
      var map = string.IsNullOrEmpty(cimMapFrame.URI) ? null : LayoutsModule.MappingInternal?.FindMap(cimMapFrame.URI);
      var extent = map?.GetDefinition()?.DefaultExtent;
      if (extent == null || extent.IsEmpty)
        return;
      if (cimMapFrame.View == null)
        cimMapFrame.View = new CIMMapView();
      var camera = new CIMViewCamera
      {
        X = (extent.XMin + extent.XMax) / 2,
        Y = (extent.YMin + extent.YMax) / 2
      };
      var frameWidth = cimMapFrame.Frame?.Extent?.Width ?? 0;
      var mapUnit = extent.SpatialReference?.Unit as LinearUnit;
      if (frameWidth > 0 && pageUnits != null && mapUnit != null)
        camera.Scale = extent.Width * mapUnit.ConversionFactor / (frameWidth * pageUnits.MetersPerUnit);
      cimMapFrame.View.Camera = camera;
    }

    #endregion

    /// <summary>Whether the map series of the frame's layout pages through this map frame.</summary>
    internal bool IsMapSeriesMapFrame() => Name != null && (_host as Layout)?.MapSeries?.MapFrame?.Name == Name;

    /// <summary>Whether this frame shows an extent indicator of the other map frame.</summary>
    internal bool ContainsExtentIndicator(MapFrame mapFrame) =>
      mapFrame != null && CIMMapFrame?.ExtentIndicators?.Any(indicator => indicator?.SourceMapFrame == mapFrame.Name) == true;

    #region Layer visibility overrides

    /// <summary>
    /// Turns the frame's layer visibility overrides on, or off after the user agrees to remove the
    /// overrides it holds (turning them off removes them); true when the change was made.
    /// </summary>
    internal async Task<bool> ToggleLayerVisibilityOverrides()
    {
      var cimMapFrame = await Util.CloneAsync(CIMMapFrame);
      if (cimMapFrame == null)
        return false;
      if (cimMapFrame.OverrideLayerVisibility && cimMapFrame.LayerVisibilityOverrides?.Any() == true &&
          DialogManager.ShowMessageBox(Resources.OverrideLayerVisibilityRemove, Resources.OverrideLayerVisibilityRemoveTitle,
            MessageBoxButton.YesNo, MessageBoxImage.Question) != MessageBoxResult.Yes)
        return false;
      cimMapFrame.OverrideLayerVisibility = !cimMapFrame.OverrideLayerVisibility;
      if (!cimMapFrame.OverrideLayerVisibility)
        cimMapFrame.LayerVisibilityOverrides = null;
      await (_host as IElementContainerInternal).OperationManager.DoAsync(new UpdateElementsOperation(_host, new[] { Name }, new CIMElement[] { cimMapFrame }));
      return true;
    }

    /// <summary>Toggles the layer visibility overrides of the map frame, as its own toggle does.</summary>
    internal static Task<bool> ToggleLayerVisibilityOverrides(MapFrame mapFrame) =>
      mapFrame?.ToggleLayerVisibilityOverrides() ?? Task.FromResult(false);

    /// <summary>
    /// Turns the layer visibility overrides of the map frames on or off, each frame whose setting
    /// differs toggled as its own toggle does; true when every frame now has the setting.
    /// </summary>
    internal static async Task<bool> SetOverrideLayerVisibility(MapFrame[] mapFrames, bool value)
    {
      bool done = true;
      foreach (var mapFrame in mapFrames ?? new MapFrame[0])
      {
        if (mapFrame?.CIMMapFrame != null && mapFrame.CIMMapFrame.OverrideLayerVisibility != value)
          done &= await mapFrame.ToggleLayerVisibilityOverrides();
      }
      return done;
    }

    /// <summary>
    /// Sets the visibility that the frame shows each map member with, replacing the override that
    /// the frame held for it.
    /// </summary>
    internal async Task SetLayerVisibilityOverrides(MapMember[] mapMembers, bool[] visibilities)
    {
      var cimMapFrame = await Util.CloneAsync(CIMMapFrame);
      if (cimMapFrame == null || mapMembers == null || visibilities == null || mapMembers.Length != visibilities.Length)
        return;
      var overrides = (cimMapFrame.LayerVisibilityOverrides ?? new CIMLayerOverrideSet[0]).ToList();
      for (int i = 0; i < mapMembers.Length; i++)
      {
        var uri = mapMembers[i]?.URI;
        if (uri == null)
          continue;
        overrides.RemoveAll(o => o.LayerURI == uri);
        overrides.Add(new CIMLayerOverrideSet { LayerURI = uri, Value = visibilities[i] });
      }
      cimMapFrame.LayerVisibilityOverrides = overrides.ToArray();
      await (_host as IElementContainerInternal).OperationManager.DoAsync(new UpdateElementsOperation(_host, new[] { Name }, new CIMElement[] { cimMapFrame }));
    }

    #endregion
  }
}
