/*
 * Holds the fiducial editor's shared state: the session's image list, the fiducial and template
 * tables, a preview viewer and a 3x3 grid of viewers. ActivateAsync subscribes to tool, selection,
 * process-run and sketch events, asks the support object for templates, then rebuilds the image
 * list, and the first image can load from there; DeactivateAsync undoes the subscriptions and
 * empties the viewers. OnQueryFiducialTemplates fills the template table, and
 * OnQueryFiducialPoints fills _fiducialsTable, _positionIndex and _fidToViewId, which
 * EditFiducialPointAsync and RenderFiducialsAsync then read. Marks can only be drawn once
 * SetViewerControl has supplied exactly nine grid viewers.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using System.Windows.Media;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Events;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Events;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.DataSourcesRaster.Utils;
using ArcGIS.Desktop.Internal.Mapping.Controls;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Controls;
using ArcGIS.Desktop.Mapping.Events;

namespace ArcGIS.Desktop.DataSourcesRaster.OrthoMapping
{
  /// <summary>The engine's states of a fiducial mark.</summary>
  internal enum RPointStatus
  {
    /// <summary>
    /// OnQueryFiducialPoints treats only this status as a valid mark, and EditFiducialPointAsync
    /// writes it back for a mark it places.
    /// </summary>
    rpIdentified = 3480,
    /// <summary>
    /// A mark with this status gets NaN image coordinates in OnQueryFiducialPoints, so it shows
    /// empty and stays out of the residual statistics.
    /// </summary>
    rpNoCorrespondence = 3481,
  }

  // The fiducial editor model's core: its session, tables, viewers and image list, written from the calls of its other pieces.
  internal partial class FiducialEditorViewModel
  {
    /// <summary>An image of the session's list.</summary>
    internal class FiducialImage
    {
      /// <summary>
      /// Passed to the support object's fiducial and image extent queries; ImageName comes from the
      /// same index of the engine's answer.
      /// </summary>
      public int ImageID { get; set; }
      public string ImageName { get; set; }
    }

    /// <summary>A fiducial coordinate system the marks may be read in.</summary>
    internal class FCSInfo
    {
      /// <summary>
      /// Read at index fcs of a fiducial query to set CurrentFCSIcon.
      /// </summary>
      public ImageSource IconLarge { get; set; }
    }

    /// <summary>The template edit tool's state.</summary>
    internal class EditToolInfo
    {
      /// <summary>
      /// When set, loading an image into the preview reactivates the sketch tool.
      /// </summary>
      public bool IsChecked { get; set; }
    }

    // the 3x3 viewers in column major order; slot 4 (the centre) holds the temp map
    private const int c_viewers = 9;
    // the fiducial location shown in each viewer but the centre: upper left, left, lower left, top, bottom, upper right, right, lower right
    // (the locations are those of ComputeFilmCoords' default points)
    private static readonly int[] c_FiducialIndex = new[] { 2, 4, 0, 6, 7, 1, 5, 3 };
    // the corner and edge locations clockwise, which a fiducial coordinate system turns by quarter turns
    private static readonly int[] c_corners = new[] { 2, 1, 3, 0 };
    /// <summary>
    /// With fcs 1, LocationWithFcs turns edge 6 into 5, and edge 4 wraps round to 6.
    /// </summary>
    private static readonly int[] c_edges = new[] { 6, 5, 7, 4 };
    private const string c_CaptureTemplate_ContextID = "esri_datasourcesraster_fiducialTemplateCapture";

    /// <summary>
    /// The template, fiducial, image list and image extent queries all go through this object.
    /// </summary>
    private readonly IFiducialSupport _fiducialSupport;
    private readonly string _sessionID;
    private readonly Layer _layer;
    /// <summary>
    /// Used both as the workspace connection string and as the prefix of each image's dataset
    /// string.
    /// </summary>
    private readonly string _imageCollectionPath;
    private readonly WorkspaceFactory _wksFactoryType;
    private readonly string _mapPath;

    private MapControl _viewerControl;
    private MapControl[] _viewerControls;
    private bool _viewerInitialized;
    private bool _viewersInitialized;
    private bool _isActive;
    private bool _isLoading;
    private bool _isSuspended;
    /// <summary>
    /// Reset to false on every image list reload; while it is false and _x is null, loading an
    /// image also queries its extent.
    /// </summary>
    private bool _hasFiducials;
    private bool _currentImageOnly;
    /// <summary>
    /// Set from the fcs of each fiducial query; LocationWithFcs turns locations by this many
    /// quarter turns.
    /// </summary>
    private int _currentFcs;
    /// <summary>
    /// Passed to each image list query and replaced by the third item of its result.
    /// </summary>
    private string _querystring = string.Empty;
    private Cursor _cursor => Cursors.Cross;
    private double[] _x;
    private double[] _y;

    /// <summary>
    /// Rows are sorted by PointID, and a row's index is the key of _fidToViewId.
    /// </summary>
    private readonly ObservableCollection<dynamic> _fiducialsTable = new ObservableCollection<dynamic>();
    /// <summary>
    /// Maps a fiducial's LocationID to its row in _fiducialsTable; it is rebuilt after each sort.
    /// </summary>
    private readonly Dictionary<int, int> _positionIndex = new Dictionary<int, int>();
    /// <summary>
    /// Maps a table row to its position in c_FiducialIndex, which is the viewer slot before the
    /// centre offset; -1 means no viewer.
    /// </summary>
    private readonly Dictionary<int, int> _fidToViewId = new Dictionary<int, int>();
    private List<FiducialImage> _selectedImages = new List<FiducialImage>();

    /// <summary>
    /// One dynamic row per template, holding OID, Camera, Type and ImageId.
    /// </summary>
    private readonly List<dynamic> _templatesTable = new List<dynamic>();
    /// <summary>
    /// -1 means no template; OnQueryFiducialTemplates clamps it into the table.
    /// </summary>
    private int _templateIndex = -1;
    private MapPoint _templateCenter;
    private MapPoint _templateCorner;
    private IDisposable _templateGraphic;
    /// <summary>
    /// Keyed by template OID; IsTemplateValid needs an entry for every template.
    /// </summary>
    private readonly Dictionary<int, MapPoint> _templateCoords = new Dictionary<int, MapPoint>();
    private readonly Dictionary<string, Dictionary<int, Tuple<int, MapPoint>>> _cameraTemplateCoords = new Dictionary<string, Dictionary<int, Tuple<int, MapPoint>>>();

    /// <summary>
    /// These are null while inactive, so the ??= in ActivateAsync subscribes each event only once
    /// across repeated activations.
    /// </summary>
    private SubscriptionToken _toolToken, _selectionToken, _runToken, _sketchToken;

    internal FiducialEditorViewModel(IFiducialSupport fiducialSupport, string sessionID, Layer layer, string imageCollectionPath,
                                     WorkspaceFactory wksFactoryType, string mapPath)
    {
      _fiducialSupport = fiducialSupport;
      _sessionID = sessionID;
      _layer = layer;
      _imageCollectionPath = imageCollectionPath;
      _wksFactoryType = wksFactoryType;
      _mapPath = mapPath;
    }

    public bool CanComputeFiducials { get; private set; }
    public bool CanNavigate { get; private set; }
    public ImageSource CurrentFCSIcon { get; private set; }
    public int CurrentImageIndex { get; set; } = -1;
    public EditToolInfo EditTemplateToolInfo { get; } = new EditToolInfo();
    /// <summary>
    /// Four entries, indexed directly by the fcs value of a fiducial query.
    /// </summary>
    public IReadOnlyList<FCSInfo> FCSInfos { get; } = Enumerable.Range(0, 4).Select(_ => new FCSInfo()).ToList();
    public ObservableCollection<dynamic> FiducialPointIndex => _fiducialsTable;
    public string FiducialResiduals { get; private set; }
    public bool IsCoordsEditMode { get; set; }
    public bool IsDRA { get; set; }
    public bool IsDrawingPreviewMap { get; private set; }
    public List<FiducialImage> SelectedImages => _selectedImages;

    internal void SetViewerControl(MapControl viewer, MapControl[] viewers)
    {
      // The handler is taken off the old preview before it is added to the new one, so a repeated
      // call with the same viewer does not attach it twice.
      var old = _viewerControl?.GetMapControlView();
      if (old != null)
        old.ContentLoaded -= OnPreviewMapContentLoaded;
      _viewerControl = viewer;
      _viewerControls = viewers;
      var view = _viewerControl?.GetMapControlView();
      if (view != null)
        view.ContentLoaded += OnPreviewMapContentLoaded;
    }

    internal async Task ActivateAsync()
    {
      _isActive = true;
      _toolToken ??= ActiveToolChangedEvent.Subscribe(OnActiveToolChanged);
      _selectionToken ??= MapSelectionChangedEvent.Subscribe(OnSelectionChanged);
      _runToken ??= OrthoMappingProcessRunEvent.Subscribe(OnOMProcessRunStateChangedEvent);
      _sketchToken ??= ArcGIS.Desktop.Mapping.SketchCompletedEvent.Subscribe(e => OnSketchCompleted(this, e));
      // UpdateImageList reads the current template's camera, so templates are queried first.
      await _fiducialSupport.QueryTemplatesAsync();
      // UpdateImageList is async void, so activation does not wait for the image list.
      UpdateImageList();
    }

    internal async Task DeactivateAsync()
    {
      _isActive = false;
      ActiveToolChangedEvent.Unsubscribe(_toolToken);
      MapSelectionChangedEvent.Unsubscribe(_selectionToken);
      OrthoMappingProcessRunEvent.Unsubscribe(_runToken);
      ArcGIS.Desktop.Mapping.SketchCompletedEvent.Unsubscribe(_sketchToken);
      // Clearing the tokens lets the next ActivateAsync subscribe again.
      _toolToken = _selectionToken = _runToken = _sketchToken = null;
      // false removes only the drawn box and keeps the template's centre and corner.
      RemoveTemplateGraphic(false);
      await ClearViewers(false);
    }

    internal async Task OnShowAsync(bool isVisible)
    {
      if (isVisible && _isActive)
        await LoadSelectedImageAsync();
    }

    /// <summary>The id of the session (its workspace) whose images the editor shows.</summary>
    internal string SessionID => _sessionID;

    /// <summary>The engine's answer to QueryTemplatesAsync: a template (its camera and mark location) a row.</summary>
    internal void OnQueryFiducialTemplates(int[] oids, string[] cameras, string[] locations)
    {
      _templatesTable.Clear();
      // Null oids give an empty table; cameras and locations are read at the same index, so they
      // must be at least as long as oids.
      for (int i = 0; i < (oids?.Length ?? 0); i++)
      {
        dynamic row = new ObservableDynamicObject();
        row.OID = oids[i];
        row.Camera = cameras[i];
        row.Type = locations[i];
        row.ImageId = -1;
        _templatesTable.Add(row);
      }
      // An index past the end moves to the last row (5 with three templates becomes 2), -1 becomes
      // 0 once templates exist, an empty table gives -1, and an in-range index stays as it is.
      if (_templateIndex >= _templatesTable.Count || (_templateIndex < 0 && _templatesTable.Count > 0))
        _templateIndex = _templatesTable.Count > 0 ? Math.Min(Math.Max(_templateIndex, 0), _templatesTable.Count - 1) : -1;
      CheckTemplates();
    }

    private bool CanSwitchImage() => _selectedImages.Count > 1;

    /// <summary>
    /// An empty template table counts as invalid.
    /// </summary>
    private bool IsTemplateValid() => _templatesTable.Count > 0 && _templatesTable.All(t => _templateCoords.ContainsKey((int)t.OID));

    /// <summary>The location the fiducial at a location of the default layout has in the current coordinate system.</summary>
    private int LocationWithFcs(int location)
    {
      var cycle = Array.IndexOf(c_corners, location) >= 0 ? c_corners : c_edges;
      int pos = Array.IndexOf(cycle, location);
      // Example: location 2 with fcs 1 sits at position 0 of the corners and becomes 1, and
      // location 6 with fcs 2 becomes 7; any location in neither cycle is returned unchanged.
      return pos < 0 ? location : cycle[(pos + _currentFcs) % cycle.Length];
    }

    private Task QueryFiducialsAsync()
    {
      // An out-of-range index issues no query.
      if (CurrentImageIndex < 0 || CurrentImageIndex >= _selectedImages.Count)
        return Task.CompletedTask;
      return _fiducialSupport.QueryFiducialsAsync(_selectedImages[CurrentImageIndex].ImageID);
    }

    private async Task EditFiducialPointAsync(int viewIdx)
    {
      // the viewer's slot to its fiducial location (slot 4 holds the temp map)
      int location = LocationWithFcs(c_FiducialIndex[viewIdx > 4 ? viewIdx - 1 : viewIdx]);
      // A location with no row in the current table leaves the viewer unedited.
      if (!_positionIndex.TryGetValue(location, out int row))
        return;
      var view = _viewerControls?[viewIdx]?.GetMapControlView();
      var center = view?.Extent?.Center;
      if (center == null)
        return;
      // The map point at the viewer's centre becomes the mark's image coordinates.
      double[] coords = await DataSourcesRasterModule.MappingInternal.QueryImageCoordsFromMapAsync(MapControlView.TempProjectId,
        view.MapDefinition?.URI, view.LayerDefinitions?.FirstOrDefault()?.URI, center.X, center.Y, true);
      dynamic fiducial = _fiducialsTable[row];
      await _fiducialSupport.UpdateFiducialAsync((int)fiducial.OID, coords[0], coords[1], (int)RPointStatus.rpIdentified, false);
      // Querying again rebuilds the table and redraws the marks through OnQueryFiducialPoints.
      await QueryFiducialsAsync();
    }

    /// <summary>Draws (or removes) each fiducial's mark in its viewer.</summary>
    private async Task RenderFiducialsAsync(bool show)
    {
      // Without exactly nine grid viewers nothing is drawn or removed.
      if (_viewerControls == null || _viewerControls.Length != c_viewers)
        return;
      var symbolRef = await QueuedTask.Run(() => SymbolFactory.Instance.ConstructPointSymbol(
        ColorFactory.Instance.CreateRGBColor(255, 0, 0), 10.0, SimpleMarkerStyle.Cross).MakeSymbolReference());
      for (int cnt = 0; cnt < _fiducialsTable.Count; cnt++)
      {
        dynamic fiducial = _fiducialsTable[cnt];
        (fiducial.OvrlyGrfxObjRef as IDisposable)?.Dispose();
        fiducial.OvrlyGrfxObjRef = null;
        // Rows with no viewer or a NaN MapX get no mark.
        if (!show || !_fidToViewId.TryGetValue(cnt, out int idx) || idx < 0 || double.IsNaN((double)fiducial.MapX))
          continue;
        // Example: position 4 (bottom) goes to slot 5, while position 3 stays in slot 3.
        if (idx > 3) // offset, slot 4 is the temp map
          ++idx;
        var view = _viewerControls[idx]?.GetMapControlView();
        if (view == null)
          continue;
        // The values are copied out of the dynamic row before the work moves to the queued task.
        double x = fiducial.MapX, y = fiducial.MapY;
        fiducial.OvrlyGrfxObjRef = await QueuedTask.Run(() => view.AddOverlay(MapPointBuilder.CreateMapPoint(x, y, view.SpatialReference), symbolRef));
      }
    }

    /// <summary>Draws the template's box (its centre and corner) over the preview.</summary>
    private async Task RenderTemplateAsync()
    {
      // The previous box is removed first, so at most one is shown.
      RemoveTemplateGraphic(false);
      var view = _viewerControl?.GetMapControlView();
      if (view == null || _templateCenter == null || _templateCorner == null)
        return;
      // The box is symmetric about the centre, whatever quadrant the corner lies in: a centre of
      // (10,10) and a corner of (13,6) give X 7..13 and Y 6..14.
      double dx = Math.Abs(_templateCorner.X - _templateCenter.X), dy = Math.Abs(_templateCorner.Y - _templateCenter.Y);
      _templateGraphic = await QueuedTask.Run(() =>
      {
        var box = EnvelopeBuilderEx.CreateEnvelope(_templateCenter.X - dx, _templateCenter.Y - dy, _templateCenter.X + dx, _templateCenter.Y + dy, _templateCenter.SpatialReference);
        var outline = SymbolFactory.Instance.ConstructPolygonSymbol(ColorFactory.Instance.CreateRGBColor(0, 255, 255), SimpleFillStyle.Null,
          SymbolFactory.Instance.ConstructStroke(ColorFactory.Instance.CreateRGBColor(0, 255, 255), 2.0));
        return view.AddOverlay(PolygonBuilderEx.CreatePolygon(box), outline.MakeSymbolReference());
      });
    }

    private void RemoveTemplateGraphic(bool clearTemplate)
    {
      _templateGraphic?.Dispose();
      _templateGraphic = null;
      if (clearTemplate)
        _templateCenter = _templateCorner = null;
    }

    /// <summary>Re-reads the session's images for the current selection and the current template's camera.</summary>
    private async void UpdateImageList()
    {
      try
      {
        // With no current template the image list is not limited to a camera.
        string camera = _templateIndex >= 0 && _templateIndex < _templatesTable.Count ? (string)_templatesTable[_templateIndex].Camera : string.Empty;
        var result = await _fiducialSupport.QueryImageListAsync(_querystring, 0, string.Empty, camera);
        _querystring = result?.Item3 ?? string.Empty;
        // The names in Item2 are read at the same index as the ids in Item1.
        _selectedImages = (result?.Item1 ?? Array.Empty<int>()).Select((id, i) => new FiducialImage { ImageID = id, ImageName = result.Item2[i] }).ToList();
        _hasFiducials = false;
        // If the list shrank, the index moves to its last image; an empty list gives -1.
        if (CurrentImageIndex >= _selectedImages.Count)
          CurrentImageIndex = _selectedImages.Count - 1;
        NotifyPropertyChanged(nameof(SelectedImages));
        NotifyPropertyChanged(nameof(CurrentImageIndex));
        CheckTemplates();
        // The first image is chosen and loaded only while active and when nothing is selected.
        if (_isActive && CurrentImageIndex < 0 && _selectedImages.Count > 0)
        {
          CurrentImageIndex = 0;
          await LoadSelectedImageAsync();
        }
      }
      catch (Exception ex)
      {
        // Being async void, the method handles its own exceptions here instead of passing them to
        // a caller.
        OrthoUtils.ProcessException(nameof(FiducialEditorViewModel), nameof(UpdateImageList), ex);
      }
    }

    /// <summary>Empties the viewers (the preview too unless only the tab switches).</summary>
    private async Task ClearViewers(bool bSwitchTab)
    {
      // Marks are removed while their viewers still hold content.
      await RenderFiducialsAsync(false);
      if (_viewerControls != null)
        foreach (var control in _viewerControls)
        {
          var view = control?.GetMapControlView();
          if (view != null)
            await view.SetContentAsync(null);
        }
      _viewersInitialized = false;
      // On a tab switch the preview keeps its content and its initialized flag.
      if (!bSwitchTab && _viewerControl?.GetMapControlView() is MapControlView preview)
      {
        await preview.SetContentAsync(null);
        _viewerInitialized = false;
      }
    }
  }
}
