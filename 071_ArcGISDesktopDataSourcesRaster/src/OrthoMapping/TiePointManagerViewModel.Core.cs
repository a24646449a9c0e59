using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping.Controls;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Controls;

namespace ArcGIS.Desktop.DataSourcesRaster.OrthoMapping
{
  /// <summary>
  /// The tie point manager's core: the session's georeferencing it edits through, the images it shows
  /// and the inspection state it was prepared for; its viewers, the tie points of the current set and
  /// the browse criteria, written from the calls of its other pieces.
  /// </summary>
  internal partial class TiePointManagerViewModel : ViewModelBase
  {
    /// <summary>One image viewer: the image it shows and its map control.</summary>
    internal class ImageViewerInfo
    {
      public int ImageID { get; set; }
      public string ImageIDLabel { get; set; } = string.Empty;
      /// <summary>The image's extent in image space, its coordinates multiplied by Transform.SCALE_FACTOR.</summary>
      public Envelope ImageEnvelope { get; set; }
      public MapControl MapViewerControl { get; set; }
    }

    /// <summary>A check tool of the manager (synchronized panning, multi tie point display).</summary>
    internal class ToolInfo
    {
      public bool IsChecked { get; set; }
    }

    /// <summary>The factor image space coordinates are stored multiplied by.</summary>
    private static class Transform
    {
      public const double SCALE_FACTOR = 1000.0;
    }

    private readonly IBlockGeoreferencingSupport _blkGeorefSupport;
    private readonly string _imageCollectionPath;
    private readonly WorkspaceFactory _wksFactoryType;

    // viewer 0 keeps the current image, the others page through the set's points
    private readonly int _viewerCount = 4;
    private readonly ImageViewerInfo[] _imageViewers;
    private readonly bool[] _viewerInitialized;
    private readonly ToolInfo _syncPanTool = new ToolInfo();
    private readonly ToolInfo _showMTPTool = new ToolInfo();
    private readonly TiePointsFilterViewModel _tiePointsFilterVM = new TiePointsFilterViewModel();
    private readonly Dictionary<int, double> _imageRotations = new Dictionary<int, double>();
    private readonly List<IDisposable> _solutionPointGraphics = new List<IDisposable>();
    private readonly List<IDisposable> _mtpGraphics = new List<IDisposable>();

    private List<ImageTiePoint1> _tiePointsInSet = new List<ImageTiePoint1>();
    private List<object> _selectedTiePoints = new List<object>();
    private MapPoint _tiePoint;
    private Envelope _extent;
    private string _resFilter = "";
    private bool _hasResiduals;
    private bool _isSuspended;
    private bool _canEnableDRA;
    private bool _hasPointselection;
    private int _pageId;
    private int _curPointID = -1;
    private double _currentViewScale = -1;
    private double _initScale = -1;

    public TiePointManagerViewModel(IBlockGeoreferencingSupport blkGeorefSupport, string imageCollectionPath = null,
                                    WorkspaceFactory wksFactoryType = WorkspaceFactory.FileGDB)
    {
      _blkGeorefSupport = blkGeorefSupport;
      _imageCollectionPath = imageCollectionPath;
      _wksFactoryType = wksFactoryType;
      _imageViewers = Enumerable.Range(0, _viewerCount).Select(_ => new ImageViewerInfo()).ToArray();
      _viewerInitialized = new bool[_viewerCount];
    }

    /// <summary>The images whose tie points the manager shows (none: all).</summary>
    public int[] ImageIDs { get; set; }

    public esriImageInspectorState InspectionState { get; private set; } = esriImageInspectorState.Initialized;

    /// <summary>The tie point the table has selected.</summary>
    public object SelectedTiePoint { get; set; }

    public bool HasPointselection
    {
      get => _hasPointselection;
      set => SetProperty(ref _hasPointselection, value, () => HasPointselection);
    }

    /// <summary>Whether the points are browsed image by image (else point set by point set).</summary>
    public bool IsByImages { get; set; }

    public bool ShowSolutionPoints { get; set; }

    public int TiepointCount => _tiePointsInSet.Count;

    /// <summary>The tie points are asked again; the engine reports them through its callbacks.</summary>
    public Task RefreshAsync() => _blkGeorefSupport?.QueryTiePointsAsync(null, string.Empty, string.Empty, 0) ?? Task.CompletedTask;

    /// <summary>Takes the workspace's new state and shows its tie points.</summary>
    public Task PrepareForImageInspectionAsync(esriImageInspectorState state)
    {
      InspectionState = state;
      return RefreshAsync();
    }

    private MapControlView GetView(int viewIdx) => _imageViewers[viewIdx].MapViewerControl?.GetMapControlView();

    /// <summary>Starts the browse again: no set, no current point; the point sets' residual range sets the residual filter's.</summary>
    private async Task ResetPointInfosAsync()
    {
      _tiePointsInSet = new List<ImageTiePoint1>();
      _pageId = 0;
      _curPointID = -1;
      _tiePoint = null;
      // the point sets' properties: their smallest and largest residual
      double[] props = await _blkGeorefSupport.GetPointsetsPropertiesAsync();
      _hasResiduals = props != null && props.Length > 1 && props[1] > 0;
      if (_hasResiduals)
      {
        dynamic slider = _tiePointsFilterVM.Settings.ResidualMinMaxSliderVM.Settings;
        slider.MinValue = props[0];
        slider.MaxValue = props[1];
      }
    }

    /// <summary>Asks for the tie points of the images the filter names (or the given ones) in the extent.</summary>
    private async void GetImageList(string imageFilter, int[] imageIDs)
    {
      try
      {
        string where = imageIDs?.Length > 0 ? $"IMAGEID IN ({string.Join(",", imageIDs)})" : imageFilter ?? string.Empty;
        await _blkGeorefSupport.QueryTiePointsAsync(_extent, where, _resFilter, _pageId);
      }
      catch (Exception ex)
      {
        OrthoUtils.ProcessException(nameof(TiePointManagerViewModel), nameof(GetImageList), ex);
      }
    }

    /// <summary>Asks for the tie points the filter leaves, of the selected points' sets only and of the manager's images only when asked.</summary>
    private Task FilterTiePointsAsync(bool useSelection, string tpFilter, bool useOverlap)
    {
      var clauses = new List<string>();
      if (!string.IsNullOrEmpty(tpFilter))
        clauses.Add(tpFilter);
      if (useSelection && _selectedTiePoints?.Count > 0)
        clauses.Add($"POINTID IN ({string.Join(",", _selectedTiePoints.Select(p => (int)((dynamic)p).PointID))})");
      if (useOverlap && ImageIDs?.Length > 0)
        clauses.Add($"IMAGEID IN ({string.Join(",", ImageIDs)})");
      return _blkGeorefSupport.QueryTiePointsAsync(_extent, string.Join(" AND ", clauses), _resFilter, _pageId);
    }

    /// <summary>Moves the point of the image viewer 0 shows to the front of the set.</summary>
    private void MakeCurrentImageFirst()
    {
      int idx = _tiePointsInSet.FindIndex(t => t.ImageID == _imageViewers[0].ImageID);
      if (idx <= 0)
        return;
      var current = _tiePointsInSet[idx];
      _tiePointsInSet.RemoveAt(idx);
      _tiePointsInSet.Insert(0, current);
    }

    private async Task ClearViewers()
    {
      await RenderAllSolutionPointGraphicsAsync(false);
      await RenderAllMTPGraphicsAsync(false);
      for (int i = 0; i < _viewerCount; ++i)
      {
        _imageViewers[i].ImageID = 0;
        await ClearViewer(i);
      }
      _curPointID = -1;
    }

    private async Task ClearViewer(int viewIdx)
    {
      var viewer = _imageViewers[viewIdx];
      viewer.ImageIDLabel = string.Empty;
      viewer.ImageEnvelope = null;
      _viewerInitialized[viewIdx] = false;
      var view = GetView(viewIdx);
      if (view != null)
        await view.SetContentAsync(null);
    }

    /// <summary>Centres the viewer on the image's point of the set (at the viewer's scale, or the initial one).</summary>
    private async Task CenterToTiePointAsync(int imgID, int viewIdx)
    {
      var tp = _tiePointsInSet.FirstOrDefault(t => t.ImageID == imgID);
      var view = GetView(viewIdx);
      if (tp == null || view == null)
        return;
      var point = await _blkGeorefSupport.GetTiePointInICSAsync(tp.OID, imgID);
      var camera = view.ViewCamera;
      if (point == null || camera == null)
        return;
      camera.X = point.X;
      camera.Y = point.Y;
      if (_currentViewScale > 0)
        camera.Scale = _currentViewScale;
      else if (_initScale > 0)
        camera.Scale = _initScale;
      await view.SetCameraAsync(camera);
      _curPointID = tp.PointID;
    }

    private double GetRotationAngle(int viewIdx) =>
      _imageRotations.TryGetValue(_imageViewers[viewIdx].ImageID, out double angle) ? angle : 0.0;

    private bool CanEnableDRA() => _imageViewers.Any(v => v.ImageID > 0);

    /// <summary>Draws (or removes) the solution point of each viewer's image.</summary>
    private Task RenderAllSolutionPointGraphicsAsync(bool show) =>
      RenderPointGraphicsAsync(_solutionPointGraphics, show, t => t.SlnPoint, ColorFactory.Instance.CreateRGBColor(0, 255, 255));

    /// <summary>Draws (or removes) the multi tie points of each viewer's image.</summary>
    private Task RenderAllMTPGraphicsAsync(bool show) =>
      RenderPointGraphicsAsync(_mtpGraphics, show, t => t.Mtps, ColorFactory.Instance.CreateRGBColor(255, 0, 255));

    private async Task RenderPointGraphicsAsync(List<IDisposable> graphics, bool show, Func<ImageTiePoint1, Geometry> geometryOf, CIMColor color)
    {
      graphics.ForEach(g => g?.Dispose());
      graphics.Clear();
      if (!show)
        return;
      for (int i = 0; i < _viewerCount; ++i)
      {
        var view = GetView(i);
        var tp = _tiePointsInSet.FirstOrDefault(t => t.ImageID == _imageViewers[i].ImageID);
        var geometry = tp == null ? null : geometryOf(tp);
        if (view == null || geometry == null)
          continue;
        graphics.Add(await QueuedTask.Run(() => view.AddOverlay(geometry,
          SymbolFactory.Instance.ConstructPointSymbol(color, 8.0, SimpleMarkerStyle.Circle).MakeSymbolReference())));
      }
    }
  }
}
