using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.DesktopService;
using WKSPointZ = ArcGIS.Desktop.Internal.DesktopService.WKSPointZ;

namespace ArcGIS.Desktop.Internal.Mapping
{
  /// <summary>
  /// The view's exploratory analysis (viewsheds, lines of sight, threat domes, slices, cut and
  /// fill, elevation profiles, steepest paths): the engine's map viewer keeps the items; the view
  /// hands the requests on to it and keeps the profile and steepest path graphics.
  /// </summary>
  public partial class MapViewControls
  {
    private Polyline _lastSteepestPathLine;
    private Polyline[] _lastSteepestPathLines;
    private int _lastSteepestPathId = -1;
    private bool _profileAutoComplete = true;

    private IMapViewer MapViewer => _viewer as IMapViewer;

    #region Items

    /// <summary>The id of the analysis item at the client point of the view (-1: none).</summary>
    public int HitTestExploratoryAnalysis(WKSPoint ptClient)
    {
      int id = -1, targetId = -1;
      bool isSelected = false;
      MapViewer?.HitTestExploratoryAnalysis(ptClient, ref id, ref targetId, ref isSelected);
      return id;
    }

    /// <summary>The ids of the view's analysis items of a kind (empty without a viewer).</summary>
    public int[] GetInteractiveAnalysisItems(ExploratoryAnalysisType type) => MapViewer?.GetExploratoryAnalysisList(type) ?? new int[0];

    /// <summary>The view makes analyses of a kind (None: works on the items made) from clicks, as the flags say.</summary>
    public void EnterExploratoryAnalysisMode(ExploratoryAnalysisType type, bool minimalClicks, bool observerFromCamera, bool horizontalRect, bool creatingProfile) =>
      MapViewer?.EnterExploratoryAnalysisMode(type, minimalClicks, observerFromCamera, horizontalRect, creatingProfile);

    public void ExitExploratoryAnalysisMode() => MapViewer?.ExitExploratoryAnalysisMode();

    /// <summary>Selects an item (-1: none).</summary>
    public void SelectExploratoryAnalysis(int id, int targetId = -1) => MapViewer?.SelectExploratoryAnalysis(id, targetId);

    /// <summary>Removes an item.</summary>
    public void RemoveExploratoryAnalysis(int id) => MapViewer?.RemoveExploratoryAnalysis(id);

    /// <summary>The defaults new viewsheds and lines of sight take.</summary>
    public void SetExploratoryAnalysisSliceEditMode(ExploratoryAnalysisSliceEditMode mode) => MapViewer?.SetExploratoryAnalysisSliceEditMode(mode);

    /// <summary>The camera moves to the item: a viewshed's to its observer, a slice rectangle's square on to it.</summary>
    public void GoToExploratoryAnalysis(int id)
    {
      var mapViewer = MapViewer;
      if (mapViewer == null)
        return;
      CameraInfo camera = default;
      double minDistance = 0, maxDistance = 0;
      if (GetInteractiveAnalysisItems(ExploratoryAnalysisType.Viewshed).Contains(id))
      {
        WKSPoint fieldOfView = default;
        mapViewer.GetExploratoryAnalysisViewshed(id, ref camera, ref fieldOfView, ref minDistance, ref maxDistance);
      }
      else if (GetInteractiveAnalysisItems(ExploratoryAnalysisType.SliceRect).Contains(id))
        mapViewer.GetExploratoryAnalysisViewFromSliceRect(id, ref camera, ref minDistance);
      else
        return;
      mapViewer.GoTo(camera);
    }

    /// <summary>The slice rectangle goes with the camera: the view moves square on to it and the slice stays at its distance before the camera.</summary>
    public void AttachSlicePlaneToCamera(int id)
    {
      var mapViewer = MapViewer;
      if (mapViewer == null || !GetInteractiveAnalysisItems(ExploratoryAnalysisType.SliceRect).Contains(id))
        return;
      CameraInfo camera = default;
      double distance = 0;
      mapViewer.GetExploratoryAnalysisViewFromSliceRect(id, ref camera, ref distance);
      mapViewer.GoTo(camera);
      mapViewer.SetExploratoryAnalysisSliceView(distance);
    }

    public void SetExploratoryAnalysisDefaults(CameraInfo camera, WKSPoint fieldOfView, double minDistance, double maxDistance, double observerOffset, double targetOffset)
      => MapViewer?.SetExploratoryAnalysisDefaults(camera, fieldOfView, minDistance, maxDistance, observerOffset, targetOffset);

    /// <summary>The colors of viewsheds, lines of sight or threat domes.</summary>
    public void SetExploratoryAnalysisColors(ExploratoryAnalysisType type, CIMColor visibleColor, CIMColor notVisibleColor, CIMColor outOfRangeColor, CIMColor multipleCoverageColor, CIMColor wireframeColor)
      => RecordColors(type, visibleColor, notVisibleColor, outOfRangeColor, multipleCoverageColor, wireframeColor)?.SetExploratoryAnalysisColors(type, ColorXml(visibleColor), ColorXml(notVisibleColor), ColorXml(outOfRangeColor), ColorXml(multipleCoverageColor), ColorXml(wireframeColor));

    public void SetExploratoryAnalysisLOSLineWidth(double width, bool forceMaxDistance) => RecordLineOfSight(width, forceMaxDistance)?.SetExploratoryAnalysisLOSLineWidth(width, forceMaxDistance);

    public void SetExploratoryAnalysisLOSMarkerOptions(bool enable, esriUnits unit) => RecordLineOfSightMarkers(enable, unit)?.SetExploratoryAnalysisLOSMarkerOptions(enable, unit);

    public void SetExploratoryAnalysisSliceColors(ExploratoryAnalysisType type, CIMColor wireframeColor, CIMColor constructionColor)
      => RecordSliceColors(wireframeColor, constructionColor)?.SetExploratoryAnalysisSliceColors(type, ColorXml(wireframeColor), ColorXml(constructionColor));

    public void SetExploratoryAnalysisSliceCutGeometryColor(CIMColor color) => RecordSliceCutColor(color)?.SetExploratoryAnalysisSliceCutGeometryColor(ColorXml(color));

    public void SetExploratoryAnalysisSliceDefaults(WKSPointZ angles, double width, double height, double depth, ExploratoryAnalysisCullDirection cullDirection)
      => MapViewer?.SetExploratoryAnalysisSliceDefaults(angles, width, height, depth, cullDirection);

    public void SetExploratoryAnalysisCutAndFillColors(ExploratoryAnalysisType type, CIMColor wireframeColor, CIMColor wireframeFillColor)
      => RecordCutAndFillColors(wireframeColor, wireframeFillColor)?.SetExploratoryAnalysisCutAndFillColors(type, ColorXml(wireframeColor), ColorXml(wireframeFillColor));

    public void SetExploratoryAnalysisCutAndFillVolumeColors(CIMColor cutColor, CIMColor fillColor)
      => RecordCutAndFillVolumeColors(cutColor, fillColor)?.SetExploratoryAnalysisCutAndFillVolumeColors(ColorXml(cutColor), ColorXml(fillColor));

    public void GetExploratoryAnalysisViewshed(int id, ref CameraInfo camera, ref WKSPoint fieldOfView, ref double minDistance, ref double maxDistance)
      => MapViewer?.GetExploratoryAnalysisViewshed(id, ref camera, ref fieldOfView, ref minDistance, ref maxDistance);

    public void UpdateExploratoryAnalysisViewshed(int id, CameraInfo camera, WKSPoint fieldOfView, double minDistance, double maxDistance)
      => MapViewer?.UpdateExploratoryAnalysisViewshed(id, camera, fieldOfView, minDistance, maxDistance);

    public void GetExploratoryAnalysisLineOfSight(int id, ref WKSPointZ startPosition, ref double[] endPositions, ref double minDistance, ref double maxDistance)
      => MapViewer?.GetExploratoryAnalysisLineOfSight(id, ref startPosition, ref endPositions, ref minDistance, ref maxDistance);

    public void UpdateExploratoryAnalysisLineOfSight(int id, WKSPointZ startPosition, double[] endPositions, double minDistance, double maxDistance)
      => MapViewer?.UpdateExploratoryAnalysisLineOfSight(id, startPosition, endPositions, minDistance, maxDistance);

    public void GetExploratoryAnalysisThreatDome(int id, ref WKSPointZ position, ref double minDistance, ref double maxDistance)
      => MapViewer?.GetExploratoryAnalysisThreatDome(id, ref position, ref minDistance, ref maxDistance);

    public void UpdateExploratoryAnalysisThreatDome(int id, WKSPointZ position, double minDistance, double maxDistance)
      => MapViewer?.UpdateExploratoryAnalysisThreatDome(id, position, minDistance, maxDistance);

    public void GetExploratoryAnalysisSliceRect(int id, ref WKSPointZ position, ref WKSPointZ angles, ref double width, ref double height, ref ExploratoryAnalysisCullDirection cullDirection)
      => MapViewer?.GetExploratoryAnalysisSliceRect(id, ref position, ref angles, ref width, ref height, ref cullDirection);

    public void UpdateExploratoryAnalysisSliceRect(int id, WKSPointZ position, WKSPointZ angles, double width, double height, ExploratoryAnalysisCullDirection cullDirection)
      => MapViewer?.UpdateExploratoryAnalysisSliceRect(id, position, angles, width, height, cullDirection);

    public void GetExploratoryAnalysisSliceBox(int id, ref WKSPointZ position, ref WKSPointZ dimensions, ref double rotation, ref ExploratoryAnalysisCullDirection cullDirection, ref bool profile)
      => MapViewer?.GetExploratoryAnalysisSliceBox(id, ref position, ref dimensions, ref rotation, ref cullDirection, ref profile);

    public void UpdateExploratoryAnalysisSliceBox(int id, WKSPointZ position, WKSPointZ dimensions, double rotation, ExploratoryAnalysisCullDirection cullDirection)
      => MapViewer?.UpdateExploratoryAnalysisSliceBox(id, position, dimensions, rotation, cullDirection);

    public void GetExploratoryAnalysisSliceCylinder(int id, ref WKSPointZ position, ref WKSPointZ angles, ref double width, ref double height, ref ExploratoryAnalysisCullDirection cullDirection)
      => MapViewer?.GetExploratoryAnalysisSliceCylinder(id, ref position, ref angles, ref width, ref height, ref cullDirection);

    public void UpdateExploratoryAnalysisSliceCylinder(int id, WKSPointZ position, WKSPointZ angles, double width, double height, ExploratoryAnalysisCullDirection cullDirection)
      => MapViewer?.UpdateExploratoryAnalysisSliceCylinder(id, position, angles, width, height, cullDirection);

    public void GetExploratoryAnalysisSliceSphere(int id, ref WKSPointZ position, ref double radius, ref ExploratoryAnalysisCullDirection cullDirection)
      => MapViewer?.GetExploratoryAnalysisSliceSphere(id, ref position, ref radius, ref cullDirection);

    public void UpdateExploratoryAnalysisSliceSphere(int id, WKSPointZ position, double radius, ExploratoryAnalysisCullDirection cullDirection)
      => MapViewer?.UpdateExploratoryAnalysisSliceSphere(id, position, radius, cullDirection);

    public void GetExploratoryAnalysisCutAndFillPolygon(int id, ref double[] positions, ref WKSPointZ angles)
      => MapViewer?.GetExploratoryAnalysisCutAndFillPolygon(id, ref positions, ref angles);

    private static string ColorXml(CIMColor color) => color == null ? null : XmlUtil.ToXml(color);

    #endregion

    #region Elevation profile

    /// <summary>The profile line's points and graphics.</summary>
    public ProfileGraphHelper ProfileGraphHlpr => _profileGraphHlpr ??= new ProfileGraphHelper(_mapView);

    /// <summary>The id of the profile's slice box (-1: the view has no profile).</summary>
    public int ProfileId
    {
      get => _profileId;
      set
      {
        if (_profileId == value)
          return;
        _profileId = value;
        NotifyPropertyChanged();
        UpdateProfileBox();
      }
    }

    /// <summary>The profile's slice box as the view's definition stores it.</summary>
    public CIMSliceBoxEADefinition ProfileBox
    {
      get => _profileBox;
      set
      {
        _profileBox = value;
        NotifyPropertyChanged();
      }
    }

    /// <summary>Whether the profile's slice box is being moved and turned.</summary>
    public bool ProfileMoveRotate
    {
      get => _profileMoveRotate;
      set
      {
        _profileMoveRotate = value;
        UpdateSliceEditMode();
        NotifyPropertyChanged();
      }
    }

    /// <summary>Whether the profile's slice box is being scaled.</summary>
    public bool ProfileScale
    {
      get => _profileScale;
      set
      {
        _profileScale = value;
        UpdateSliceEditMode();
        NotifyPropertyChanged();
      }
    }

    /// <summary>The viewer edits the profile's slice box as the move/rotate and scale choices say.</summary>
    private void UpdateSliceEditMode()
    {
      var mode = (_profileMoveRotate ? ExploratoryAnalysisSliceEditMode.Move | ExploratoryAnalysisSliceEditMode.Rotate : 0)
        | (_profileScale ? ExploratoryAnalysisSliceEditMode.Scale : 0);
      MapViewer?.SetExploratoryAnalysisSliceEditMode(mode);
    }

    /// <summary>Whether a profile is being drawn.</summary>
    public bool ProfileCreating
    {
      get => _profileCreating;
      set
      {
        _profileCreating = value;
        NotifyPropertyChanged();
      }
    }

    /// <summary>Whether the profile exists (its line is drawn).</summary>
    public bool ProfileCreated
    {
      get => _profileCreated;
      set
      {
        _profileCreated = value;
        NotifyPropertyChanged();
      }
    }

    /// <summary>Whether the profile completes as soon as its line is drawn.</summary>
    public bool ProfileAutoComplete
    {
      get => _profileAutoComplete;
      set
      {
        _profileAutoComplete = value;
        NotifyPropertyChanged();
      }
    }

    /// <summary>The line the profile view goes along.</summary>
    public Polyline ProfileViewPath
    {
      get => _profileViewPath;
      set
      {
        _profileViewPath = value;
        NotifyPropertyChanged();
      }
    }

    /// <summary>Ends drawing the profile: the profile exists and the tool that drew it goes back to the one before.</summary>
    public void ProfileFinished()
    {
      ProfileCreating = false;
      ProfileCreated = ProfileViewPath != null;
      if (!string.IsNullOrEmpty(_profileResetTool))
        ResetTool(_profileResetTool);
    }

    /// <summary>Makes the tool current again once the profile has been drawn (the explore tool when it is the current one).</summary>
    public void ResetTool(string toolId)
    {
      _profileResetTool = null;
      if (FrameworkApplication.CurrentTool == toolId)
        FrameworkApplication.SetCurrentToolAsync(ArcGIS.Desktop.Internal.Mapping.Ribbon.ExploreTool.ToolId);
      else
        _profileResetTool = toolId;
    }

    private enum ProfileSource { CrossSection, CreatedLine, SelectedLine }
    private ProfileSource _profileSource;

    /// <summary>The profile is made as a cross section (the default); choosing one way of making it drops the others.</summary>
    public bool CreateProfileFromCrossSection { get => _profileSource == ProfileSource.CrossSection; set => SetProfileSource(ProfileSource.CrossSection, value); }

    /// <summary>The profile goes along a line drawn for it.</summary>
    public bool CreateProfileFromCreatedLine { get => _profileSource == ProfileSource.CreatedLine; set => SetProfileSource(ProfileSource.CreatedLine, value); }

    /// <summary>The profile goes along the selected line feature.</summary>
    public bool CreateProfileFromSelectedLine { get => _profileSource == ProfileSource.SelectedLine; set => SetProfileSource(ProfileSource.SelectedLine, value); }

    private void SetProfileSource(ProfileSource source, bool value)
    {
      if (value)
        _profileSource = source;
      else if (_profileSource == source)
        _profileSource = ProfileSource.CrossSection;
      NotifyPropertyChanged(nameof(CreateProfileFromCrossSection));
      NotifyPropertyChanged(nameof(CreateProfileFromCreatedLine));
      NotifyPropertyChanged(nameof(CreateProfileFromSelectedLine));
    }

    /// <summary>
    /// The profile goes along the first selected line feature that the viewer gives a path for
    /// (x, y, z triples); the profile is then made.
    /// </summary>
    public void LoadProfilePathFromSelection()
    {
      var mapViewer = MapViewer;
      var selection = _mapView.Map?.GetSelection()?.ToDictionary<ArcGIS.Desktop.Mapping.FeatureLayer>();
      if (mapViewer == null || selection == null)
        return;
      QueuedTask.Run(() =>
      {
        foreach (var entry in selection)
        {
          esriUnits units = esriUnits.esriUnknownUnits;
          double[] path = mapViewer.GetElevationProfilePathFromLine(((IInternalMapMember)entry.Key).ID, entry.Value.ToArray(), ref units);
          if (path == null || path.Length < 6)
            continue;
          var points = new List<MapPoint>();
          for (int i = 0; i + 2 < path.Length; i += 3)
            points.Add(MapPointBuilderEx.CreateMapPoint(path[i], path[i + 1], path[i + 2], _mapView.Map.SpatialReference));
          var line = PolylineBuilderEx.CreatePolyline(points, _mapView.Map.SpatialReference);
          Utilities.StartOnUIThread(() =>
          {
            ProfileViewPath = line;
            ProfileFinished();
          }, System.Windows.Threading.DispatcherPriority.Normal, true);
          return;
        }
      });
    }

    /// <summary>Moves the profile's slice box forward (or back) by its depth, along its heading.</summary>
    public void MoveProfile(bool forward)
    {
      var mapViewer = MapViewer;
      int id = _profileId;
      if (mapViewer == null || id < 0)
        return;
      QueuedTask.Run(() =>
      {
        WKSPointZ position = default, dimensions = default;
        double rotation = 0;
        var cullDirection = ExploratoryAnalysisCullDirection.Camera;
        bool profile = true;
        mapViewer.GetExploratoryAnalysisSliceBox(id, ref position, ref dimensions, ref rotation, ref cullDirection, ref profile);
        double step = forward ? dimensions.Y : -dimensions.Y;
        position.X += step * Math.Sin(rotation * Math.PI / 180);
        position.Y += step * Math.Cos(rotation * Math.PI / 180);
        mapViewer.UpdateExploratoryAnalysisSliceBox(id, position, dimensions, rotation, cullDirection);
      });
    }

    /// <summary>Restores a stored view's profile slice box in the viewer.</summary>
    private void SetProfileBox(CIMExploratoryAnalysisDefinition[] definitions)
    {
      var box = definitions?.OfType<CIMSliceBoxEADefinition>().FirstOrDefault();
      var mapViewer = MapViewer;
      if (box == null || mapViewer == null || box.CenterPoint == null)
        return;
      var position = new WKSPointZ { X = box.CenterPoint.X, Y = box.CenterPoint.Y, Z = box.CenterPoint.Z };
      var dimensions = new WKSPointZ { X = box.Width, Y = box.Depth, Z = box.Height };
      QueuedTask.Run(() =>
      {
        int id = mapViewer.AddExploratoryAnalysisSliceBox(position, dimensions, box.Heading, (ExploratoryAnalysisCullDirection)box.CullDirection, true);
        Utilities.StartOnUIThread(() => ProfileId = id, System.Windows.Threading.DispatcherPriority.Normal, true);
      });
    }

    /// <summary>Shows the profile's slice box values in the view's property control, when it shows them.</summary>
    private void UpdateProfileParamControl()
    {
      if (_profileParamControlUpdate || !_profileShowingProperties)
        return;
      _profileParamControlUpdate = true;
      try
      {
        NotifyPropertyChanged(nameof(ProfileBox));
      }
      finally
      {
        _profileParamControlUpdate = false;
      }
    }

    #endregion

    #region Steepest path

    /// <summary>The last steepest path found.</summary>
    public Polyline SteepestPathLine => _lastSteepestPathLine;

    /// <summary>Removes the steepest path graphics (with <paramref name="clearPaths"/> the paths too).</summary>
    public void ResetSteepestPathGraphics(bool clearPaths)
    {
      var viewer = _viewer;
      var ids = new List<int>(_steepestPathOtherLineGraphicIDs.Concat(_steepestPathOtherPointGraphicIDs));
      if (_steepestPathLineGraphicID >= 0)
        ids.Add(_steepestPathLineGraphicID);
      if (_steepestPathPointGraphicID >= 0)
        ids.Add(_steepestPathPointGraphicID);
      _steepestPathLineGraphicID = _steepestPathPointGraphicID = -1;
      _steepestPathOtherLineGraphicIDs.Clear();
      _steepestPathOtherPointGraphicIDs.Clear();
      if (viewer != null && ids.Count > 0)
        QueuedTask.Run(() => ids.ForEach(viewer.RemoveOverlayGraphic));
      if (clearPaths)
      {
        SteepestPathList.Clear();
        _latestSteepestPathIndex = -1;
        _lastSteepestPathLine = null;
        _lastSteepestPathLines = null;
        _lastSteepestPathId = -1;
        _hasSteepestPathStart = false;
      }
    }

    /// <summary>Draws a steepest path as the current one and others as the other paths (on the worker thread).</summary>
    private void UpdateSteepestPathGraphics(Polyline line, Polyline[] otherLines)
    {
      ResetSteepestPathGraphics(false);
      if (_viewer == null)
        return;
      if (line != null && _steepestPathLineGraphic != null)
      {
        _steepestPathLineGraphic.Line = line;
        _steepestPathLineGraphicID = _viewer.AddOverlayGraphic(XmlUtil.ToXml(_steepestPathLineGraphic), false);
      }
      if (otherLines == null || _steepestPathOtherLineSymbol == null)
        return;
      foreach (var other in otherLines.Where(l => l != null))
      {
        var graphic = new CIMLineGraphic { Line = other, Symbol = _steepestPathOtherLineSymbol };
        _steepestPathOtherLineGraphicIDs.Add(_viewer.AddOverlayGraphic(XmlUtil.ToXml(graphic), false));
      }
    }

    /// <summary>Shows the last steepest path as the profile line (of the surface the path was found on).</summary>
    private void MoveSteepestPathToProfile(string surfaceId)
    {
      var line = _lastSteepestPathLine;
      if (line == null)
        return;
      ProfileGraphHlpr.SurfaceId = surfaceId;
      ProfileGraphHlpr.ProfileLine = line;
    }

    #endregion
  }

  /// <summary>
  /// The points of a view's profile line and the graphic that shows the line; the profile chart
  /// that the engine draws along it is closed with the line.
  /// </summary>
  public class ProfileGraphHelper
  {
    private readonly MapViewInternal _mapView;
    private int _profileLineGraphicID = -1;
    private Polyline _profileLine;

    public ProfileGraphHelper(MapViewInternal mapView)
    {
      _mapView = mapView;
    }

    /// <summary>The points the profile line goes through, as they were picked.</summary>
    public List<MapPoint> ProfilePathPts { get; } = new List<MapPoint>();

    /// <summary>The surface the profile follows (null: the map's ground).</summary>
    public string SurfaceId { get; set; }

    /// <summary>The profile line (null: none).</summary>
    public Polyline ProfileLine
    {
      get => _profileLine;
      set
      {
        _profileLine = value;
        ResetProfileGraphics(false);
        if (value != null)
          _profileLineGraphicID = _mapView.AddOverlayGraphic(XmlUtil.ToXml(new CIMLineGraphic { Line = value }), false);
      }
    }

    /// <summary>The control that shows the profile chart over the view (null: none is shown).</summary>
    public System.Windows.FrameworkElement ElevationProfileCtrl { get; set; }

    /// <summary>Draws the profile chart again, in the chart colors the analysis pane now holds.</summary>
    public void UpdateProfileChartColors() => ElevationProfileCtrl?.InvalidateVisual();

    /// <summary>Whether the profile line is drawn.</summary>
    public bool HasProfileLineGraphic => _profileLineGraphicID >= 0;

    /// <summary>Removes the profile line's graphic (with <paramref name="clearPoints"/> its points too).</summary>
    public void ResetProfileGraphics(bool clearPoints)
    {
      if (_profileLineGraphicID >= 0)
      {
        int id = _profileLineGraphicID;
        _profileLineGraphicID = -1;
        _mapView.RemoveOverlayGraphicAsync(id);
      }
      if (clearPoints)
      {
        ProfilePathPts.Clear();
        _profileLine = null;
      }
    }

    /// <summary>Closes the profile: its line and points go.</summary>
    public void CloseProfileChart()
    {
      ResetProfileGraphics(true);
    }
  }
}
