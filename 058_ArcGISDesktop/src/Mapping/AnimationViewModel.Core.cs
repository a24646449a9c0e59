using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Mapping;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using XmlUtil = ArcGIS.Core.Internal.CIM.XmlUtil;

namespace ArcGIS.Desktop.Mapping
{
  /// <summary>
  /// The animation of one map: its keyframes, the time the views show and the settings with which
  /// new keyframes are captured.
  /// </summary>
  internal partial class AnimationViewModel
  {
    private readonly ObservableCollection<AnimationKeyframe> _keyframes = new ObservableCollection<AnimationKeyframe>();
    private bool _capturingKeyFrame;
    private TimeSpan _currentTime;
    private TimeSpan _appendTransitionTime = TimeSpan.FromSeconds(3);
    private AnimationTransition _appendCameraTransition = AnimationTransition.FixedArc;
    private bool _constantSpeed;
    private bool _lockViewAspectRatio;
    private bool? _hasAnalyses;

    internal AnimationViewModel(Map map)
    {
      MapURI = map?.URI;
    }

    /// <summary>The URI of the animated map.</summary>
    internal string MapURI { get; }

    /// <summary>The keyframes of the active track, in the order of their track times.</summary>
    internal ObservableCollection<AnimationKeyframe> Keyframes => _keyframes;

    /// <summary>A CIM keyframe as the track lists it.</summary>
    internal AnimationKeyframe WrapKeyframe(CIMViewKeyframe keyframe)
    {
      return new AnimationKeyframe(keyframe, _keyframes);
    }

    /// <summary>A keyframe of the track holds exploratory analyses (worked out again after ResetHasAnalyses).</summary>
    internal bool HasAnalyses => _hasAnalyses ??= _keyframes.Any(key => key.Keyframe?.ExploratoryAnalysis?.Length > 0);

    /// <summary>The keyframes' analyses changed: HasAnalyses is worked out again.</summary>
    internal void ResetHasAnalyses()
    {
      _hasAnalyses = null;
      NotifyPropertyChanged(nameof(HasAnalyses));
    }

    /// <summary>
    /// The layer IDs of the animated map mapped to those of the map copy that an export draws the
    /// keyframes' analyses in; null while the analyses are drawn in the animated map itself.
    /// </summary>
    internal Dictionary<int, int> EATLayerIdMap { get; private set; }

    /// <summary>
    /// The exploratory analysis settings of the views changed (the analysis pane's colors) or an export
    /// copies the map: the keyframes' analyses take the settings again, with their layers mapped by
    /// layerIdMap (null for the animated map itself).
    /// </summary>
    internal void SetEATGlobalProperties(Dictionary<int, int> layerIdMap)
    {
      EATLayerIdMap = layerIdMap;
      NotifyPropertyChanged(nameof(EATLayerIdMap));
    }

    /// <summary>The active map view when it shows the animated map; null otherwise.</summary>
    internal MapViewInternal CurrentMapView
    {
      get
      {
        var mapView = MappingModule.ActiveMapViewInternal;
        return mapView?.Map != null && mapView.Map.URI == MapURI ? mapView : null;
      }
    }

    /// <summary>The position on the timeline that the view shows.</summary>
    public TimeSpan CurrentTime
    {
      get => _currentTime;
      set => SetProperty(ref _currentTime, value);
    }

    /// <summary>How long after the last keyframe an appended keyframe comes.</summary>
    public TimeSpan AppendTransitionTime
    {
      get => _appendTransitionTime;
      set => SetProperty(ref _appendTransitionTime, value);
    }

    /// <summary>The camera transition of appended keyframes.</summary>
    public AnimationTransition AppendCameraTransition
    {
      get => _appendCameraTransition;
      set => SetProperty(ref _appendCameraTransition, value);
    }

    /// <summary>Appended keyframes are timed so that the camera keeps the speed of the track.</summary>
    public bool ConstantSpeed
    {
      get => _constantSpeed;
      set => SetProperty(ref _constantSpeed, value);
    }

    /// <summary>
    /// The view keeps the aspect ratio of the export resolution while the animation is edited;
    /// tools that need the view's full size switch it off while they run.
    /// </summary>
    public bool LockViewAspectRatio
    {
      get => _lockViewAspectRatio;
      set => SetProperty(ref _lockViewAspectRatio, value);
    }

    /// <summary>The view's time slider is on (the layout's controls: a time is set).</summary>
    internal bool MapIsTimeEnabled
    {
      get
      {
        var mapView = CurrentMapView;
        if (mapView?.ViewerPane is ViewerPaneViewModel viewPane && viewPane.TimeSliderVM != null)
          return viewPane.TimeSliderVM.SliderEnabled;
        return mapView?.Controls.TimeValue != null;
      }
    }

    /// <summary>The view's range slider is on (the layout's controls: a range is set).</summary>
    internal bool MapIsRangeEnabled
    {
      get
      {
        var mapView = CurrentMapView;
        if (mapView?.ViewerPane is ViewerPaneViewModel viewPane && viewPane.RangeSliderVM != null)
          return viewPane.RangeSliderVM.RangeEnabled;
        return mapView?.Controls.CurrentRange != null;
      }
    }

    /// <summary>
    /// The transition of a parameter for a keyframe set at the given track time: the one that the
    /// keyframe before it (or, with none before, the first keyframe) has, where that keyframe
    /// holds the parameter; else the default that the track editor restores (FixedArc for the
    /// camera, Linear for the rest).
    /// </summary>
    internal AnimationTransition GetValidSetTransition(AnimEditProperties.KeyframeParamType paramType, double time, string id = null)
    {
      var transition = AnimEditProperties.GetTransition(paramType, GetKeyframeBefore(time), id);
      if (transition != AnimationTransition.None && transition != AnimationTransition.Ignored && transition != AnimationTransition.Default)
        return transition;
      switch (paramType)
      {
        case AnimEditProperties.KeyframeParamType.CameraX:
        case AnimEditProperties.KeyframeParamType.CameraY:
        case AnimEditProperties.KeyframeParamType.CameraZ:
        case AnimEditProperties.KeyframeParamType.CameraScale:
        case AnimEditProperties.KeyframeParamType.CameraElevation:
        case AnimEditProperties.KeyframeParamType.CameraRoll:
        case AnimEditProperties.KeyframeParamType.CameraPitch:
        case AnimEditProperties.KeyframeParamType.CameraHeading:
        case AnimEditProperties.KeyframeParamType.CameraFOV:
          return AnimationTransition.FixedArc;
      }
      return AnimationTransition.Linear;
    }

    /// <summary>The camera transition mode of the keyframe before the given track time (see GetValidSetTransition).</summary>
    internal esriAnimationTransitionMode GetValidSetTransitionMode(double time)
    {
      return GetKeyframeBefore(time)?.Keyframe?.Camera?.CameraTransitionMode ?? esriAnimationTransitionMode.FixedArrivalTime;
    }

    private AnimationKeyframe GetKeyframeBefore(double time)
    {
      var keyframes = _keyframes.Where(key => key.Keyframe != null).ToList();
      return keyframes.LastOrDefault(key => Math.Round(key.Keyframe.TrackTime, 3) <= time) ?? keyframes.FirstOrDefault();
    }

    /// <summary>
    /// The time that the camera needs to travel the distance to a new keyframe at the speed it
    /// has between the neighbouring keyframes (those before index, or the first two when the new
    /// keyframe goes first); 0 when that speed can't be measured.
    /// </summary>
    private async Task<double> AppendTimeToMaintainSpeed(MapViewInternal mapView, List<AnimationKeyframe> keyframes, int index, int cimUnitCode, LinearDisplayUnit displayUnit, double distance)
    {
      int from = index == 0 ? 0 : index - 2;
      if (from < 0 || from + 1 >= keyframes.Count)
        return 0;
      var key1 = keyframes[from].Keyframe;
      var key2 = keyframes[from + 1].Keyframe;
      var camera1 = key1.Camera?.Camera;
      var camera2 = key2.Camera?.Camera;
      double duration = key2.TrackTime - key1.TrackTime;
      if (camera1 == null || camera2 == null || duration <= 0)
        return 0;
      double segment;
      try
      {
        segment = await GetTravelDistance(mapView, camera1, camera2, cimUnitCode, displayUnit);
      }
      catch (Exception)
      {
        // As in CaptureKeyframeAsync: a unit that is neither linear nor angular gives no distance.
        return 0;
      }
      if (segment <= 0)
        return 0;
      return distance * duration / segment;
    }

    /// <summary>The camera travel between two cameras, measured as CaptureKeyframeAsync measures it.</summary>
    private static async Task<double> GetTravelDistance(MapViewInternal mapView, CIMViewCamera camera1, CIMViewCamera camera2, int cimUnitCode, LinearDisplayUnit displayUnit)
    {
      double distance;
      if (cimUnitCode >= 9000 && cimUnitCode < 9100 && displayUnit != null)
        distance = await GeodesyUtilities.ComputeCartesianDistanceAsync(camera1.X, camera1.Y, camera2.X, camera2.Y, displayUnit, DisplayUnitEnvironment.GetEnvironment.GetDisplayUnit(9001, DisplayUnitType.Linear) as LinearDisplayUnit);
      else
        distance = MapPositionHelpers.FindAngularDistance(camera1.X, camera1.Y, camera2.X, camera2.Y, cimUnitCode == 9101);
      double delta = mapView.MapViewingMode == MapViewingMode.Map ? (camera2.Scale - camera1.Scale) * 0.01 : (camera2.Z - camera1.Z) * mapView.GetHeightMetersPerUnit();
      return Math.Sqrt((distance * distance) + (delta * delta));
    }

    /// <summary>
    /// The state of a voxel layer as a keyframe holds it, as the voxel layer service gives it for
    /// animation; null when it gives none. Runs on the MCT.
    /// </summary>
    private CIMKeyframeLayer GetVoxelKeyframeLayer(string mapURI, string layerURI, int projectID)
    {
      string xml = MappingModule.Current.VoxelLayerService.GetUIPropertiesForAnimation(projectID, mapURI, layerURI);
      return string.IsNullOrEmpty(xml) ? null : XmlUtil.DeserializeCIMObject(xml) as CIMKeyframeLayer;
    }
  }
}
