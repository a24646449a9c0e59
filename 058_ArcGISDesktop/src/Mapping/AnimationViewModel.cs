/*
 * Builds a CIMViewKeyframe snapshot of the current map view for an animation: camera, range
 * filter, time, weather, layer and elevation surface states, and exploratory analysis objects.
 * When appending, the keyframe's track time is the previous keyframe's time plus a duration,
 * either a constant-speed travel time derived from the camera distance or the fixed append
 * transition time; otherwise the keyframe sits at the current playhead time. Appended keyframes
 * get fixed default transitions, while other captures look up each parameter's transition through
 * GetValidSetTransition at the rounded playhead time. A _capturingKeyFrame flag, set on entry and
 * cleared in a finally block, makes any overlapping call return null instead of a second keyframe.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Events;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Events;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Controls;
using ArcGIS.Desktop.Internal.Mapping.Controls.RangeSlider;
using ArcGIS.Desktop.Internal.Mapping.Events;
using ArcGIS.Desktop.Internal.Search;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using ESRI.ArcGIS.ItemIndex;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;
using System.Windows;
using System.Xml.Linq;
using System.Xml.Serialization;


namespace ArcGIS.Desktop.Mapping
{
  internal partial class AnimationViewModel: PropertyChangedBase, ServiceContracts.IAnimationServiceSync
  {
    public async Task<CIMViewKeyframe> CaptureKeyframeAsync(CIMViewCamera inputCamera=null, int index=0, bool append=false)
    {
      // Stays null and is returned unchanged when there is no map or a capture is already running,
      // so callers must treat null as "nothing captured".
      CIMViewKeyframe keyframe = null;
      var mapView = CurrentMapView;
      var map = mapView?.Map;
      // The _capturingKeyFrame flag blocks re-entry across the awaits below. It is cleared when the
      // method ends, whether normally or by an exception.
      if ((map == null) || _capturingKeyFrame)
        return keyframe;
      _capturingKeyFrame = true;
      try
      {

      // Index 0 means the new keyframe goes in front of the chain, so the distance below is
      // measured from the new camera to the existing first keyframe instead of from the previous
      // keyframe to the new camera.
      var first = index == 0;

      //We're about to update the time on the views, so we need to update IsCameraStale any time the camera has changed in any way.
      mapView.IsCameraStale = true;
      // The camera is read before any await, so view changes made while later awaits run do not
      // alter the captured camera.
      Camera MapCamera = mapView.Camera;
      var mapPositionCamera = MapCamera.AsCIMViewCamera();
      // A caller-supplied camera replaces the live view camera for the keyframe and for the
      // distance measurement.
      if (inputCamera != null)
        mapPositionCamera = inputCamera;

      double keyframeTime = 0;
      if (append)
      {
        // Works on a new list holding the current entries of _keyframes, so adding or removing
        // entries in _keyframes during the awaits below does not change the count or indexes used
        // here.
        var keyframes = new List<AnimationKeyframe>(_keyframes);

        //Protect against index being out of range
        //Note: index will be 0 if the keyframe isn't in the interpolation list yet.
        if (keyframes.Count > 0)
        {
          // Clamps an index past the end to the count, so keyframes[index - 1] is the last
          // keyframe; for example with 3 keyframes and index 5, index becomes 3 and the previous
          // keyframe is keyframes[2].
          if (index > keyframes.Count)
            index = keyframes.Count;

          //Is the camera at the previous keyframe in the chain the same kind of camera as the current proposed camera?
          var camera1 = first ? mapPositionCamera : (keyframes[index - 1].Keyframe.Camera?.Camera != null ? keyframes[index - 1].Keyframe.Camera.Camera : null);
          var camera2 = first ? (keyframes[0].Keyframe.Camera?.Camera != null ? keyframes[0].Keyframe.Camera.Camera : null) : mapPositionCamera;

          var currentTime = keyframes[keyframes.Count - 1].Keyframe.TrackTime;

          double distance = 0;
          // Constant-speed timing needs at least two existing keyframes, the ConstantSpeed
          // setting, and both cameras; a non-first insert at index 1 does not meet the index
          // condition and takes the fixed append time instead.
          if (keyframes.Count > 1 && ConstantSpeed && (first || index > 1) && (camera1 != null) && (camera2 != null))
          {
            // Starting value passed on to AppendTimeToMaintainSpeed if the unit query below throws
            // before replacing it.
            int cimUnitCode = 9102;
            LinearDisplayUnit displayUnit = null;
            try
            {
              // Unit codes from 9000 up to 9099 take the linear branch; any other code takes the
              // angular branch, with the boolean flag true only when the code equals 9101.
              cimUnitCode = await GeodesyUtilities.QueryUnitCodeAsync(mapView.CIMSpatialReference);

              if (cimUnitCode >= 9000 && cimUnitCode < 9100)
              {
                var linearUnit = await GeodesyUtilities.QueryLinearUnit(cimUnitCode);
                displayUnit = new LinearDisplayUnit(linearUnit);
                // The planar distance between the two camera XY positions is computed in the map's
                // linear unit and returned in the display unit looked up for code 9001.
                distance = await GeodesyUtilities.ComputeCartesianDistanceAsync(camera1.X, camera1.Y, camera2.X, camera2.Y, displayUnit, DisplayUnitEnvironment.GetEnvironment.GetDisplayUnit(9001, DisplayUnitType.Linear) as LinearDisplayUnit);
              }
              else
              {
                //Unit is an angular unit - degrees or gradians
                distance = MapPositionHelpers.FindAngularDistance(camera1.X, camera1.Y, camera2.X, camera2.Y, cimUnitCode == 9101);
              }

              // In a 2D map the scale change is folded in as a third component scaled by 0.01; for
              // example a 300 distance with scale going from 10000 to 20000 gives deltaScale 100
              // and distance sqrt(90000 + 10000) ≈ 316.2.
              if (mapView.MapViewingMode == MapViewingMode.Map)
              {
                double deltaScale = (camera2.Scale - camera1.Scale) * 0.01;
                distance = Math.Sqrt((distance * distance) + (deltaScale * deltaScale));
              }
              else
              {
                // In a scene the camera Z difference is converted to meters with the view's height
                // factor and combined the same way, so a pure climb with no XY movement still
                // yields a nonzero distance.
                double deltaHeight = (camera2.Z - camera1.Z) * mapView.GetHeightMetersPerUnit();
                distance = Math.Sqrt((distance * distance) + (deltaHeight * deltaHeight));
              }
            }
            catch (Exception)
            {
              // Unit isn't a linear display unit nor an angular display unit. Likely a scale or
              // formatted number unit (which we don't support for this situation).
            }

            // if constant speed:
            // compute amount of time required to get up to  
            // speed, travel at constant  speed, and then slow down.
            // also, add time to reflect dwell
            // if there is no camera, append a zero to the current time,
            // if there is a camera, append the time required to drive there at a constant speed
            currentTime = await AppendTimeToMaintainSpeed(mapView, keyframes, index, cimUnitCode, displayUnit, distance);

            // A duration under a millisecond, such as from a zero distance, falls back to the
            // fixed append transition time.
            if (currentTime < .001)
            {
              currentTime = Math.Abs(AppendTransitionTime.TotalSeconds);
            }
          }
          else
          {
            currentTime = Math.Abs(AppendTransitionTime.TotalSeconds);
          }

          // Forces a minimum of 0.01 s, so an append transition time of zero still places the new
          // keyframe after the previous one rather than on top of it.
          if (currentTime < .001)
          {
            currentTime = .01;
          }
          // Duration and resulting time are kept to three decimals; for example a previous
          // keyframe at 4.2 s and a duration of 2.3456 s give a track time of 6.546 s. With index
          // 0 the time is the duration alone, and with no existing keyframes it stays 0.
          keyframeTime = Math.Round(currentTime, 3);
          if (index > 0)
            keyframeTime = keyframes[index - 1].Keyframe.TrackTime + Math.Round(currentTime, 3);
        }
      }
      else
      {
        // Non-append captures use the magnitude of the current playhead time as the track time.
        keyframeTime = Math.Abs(CurrentTime.TotalSeconds);
      }

      //Range slider is my viewermodel. Is specifically for the top view and can't be opened in layouts, thus there will never be a range slider viewmodel in a layout.
      //Fix for BUG-000125240
      var viewPane = mapView.ViewerPane as ViewerPaneViewModel;
      bool exclusion = false;
      CIMRange activeRange = null;
      RangeRelation rangeRelation = RangeRelation.Intersects;
      // The range slider view model is used only when it is bound to this exact map view; its
      // unused start or end is stored as NaN so only the active bound is recorded.
      if (viewPane != null && viewPane.RangeSliderVM != null && viewPane.RangeSliderVM.CurrentView == mapView)
      {
        if (viewPane.RangeSliderVM.UseStartValue || viewPane.RangeSliderVM.UseEndValue)
        {
          activeRange = new CIMRange();
          activeRange.Min = viewPane.RangeSliderVM.UseStartValue ? viewPane.RangeSliderVM.StartValue : double.NaN;
          activeRange.Max = viewPane.RangeSliderVM.UseEndValue ? viewPane.RangeSliderVM.EndValue : double.NaN;
          rangeRelation = viewPane.RangeSliderVM.Relation;
          exclusion = viewPane.RangeSliderVM.IsExclusion;
        }
      }
      else if (mapView.Controls.CurrentRange != null)
      {
        //The layout controls use a different mechanism to track a similar thing
        activeRange = new CIMRange();
        activeRange.Min = mapView.Controls.CurrentRange.Min;
        activeRange.Max = mapView.Controls.CurrentRange.Max;
        rangeRelation = mapView.Controls.CurrentRangeRelation;
        exclusion = mapView.Controls.IsCurrentRangeExclusion;
      }

      //Figure out the active filter name in the viewpane, if any
      string activeRangeName = string.Empty;
      string filterLayerURI = string.Empty;
      // activeRangeName becomes the first active range's name. filterLayerURI is set, to the first
      // active range's layer, only when a later active range has a different name compared
      // case-insensitively; for example active "Depth" on L1 and "Year" on L2 gives L1, while
      // "Depth" on both leaves it empty.
      if (mapView.Controls.FieldRangeInfos.Count > 0)
      {
        string testLayer = string.Empty;
        foreach (var item in mapView.Controls.FieldRangeInfos)
        {
          if (item.IsActiveRange)
          {
            if (string.IsNullOrEmpty(activeRangeName))
            {
              activeRangeName = item.RangeName;
              testLayer = item.LayerURI;
            }
            else if (string.Compare(item.RangeName, activeRangeName, true) != 0) // More than one active range. Specify the filter layer here.
            {
              filterLayerURI = testLayer;
              break;
            }
          }
        }
      }

      //Convert any other kind of CIMTimeValue arriving from another thread to our animation structures
      //Shouldn't happen any more now that the update logic is in layout
      TimeExtent extent = null;
      // The time value is rebuilt as a new TimeExtent with ticks and DateTimeKind copied; an
      // instant becomes an extent whose start and end are the same moment, both marked specified.
      // Any other value type leaves extent null.
      var timeExtent = mapView.Controls.TimeValue as TimeExtent;
      var timeInstant = mapView.Controls.TimeValue as TimeInstant;
      if(timeExtent != null)
      {
        extent = new TimeExtent();
        extent.StartTime = new DateTime(timeExtent.StartTime.Ticks, timeExtent.StartTime.Kind);
        extent.EndTime = new DateTime(timeExtent.EndTime.Ticks, timeExtent.EndTime.Kind);
        extent.StartTimeSpecified = timeExtent.StartTimeSpecified;
        extent.EndTimeSpecified = timeExtent.EndTimeSpecified;
        extent.TimeReference = timeExtent.TimeReference;
      }
      else if(timeInstant != null)
      {
        extent = new TimeExtent();
        extent.StartTime = new DateTime(timeInstant.Time.Ticks, timeInstant.Time.Kind);
        extent.EndTime = new DateTime(timeInstant.Time.Ticks, timeInstant.Time.Kind);
        extent.StartTimeSpecified = true;
        extent.EndTimeSpecified = true;
        extent.TimeReference = timeInstant.TimeReference;
      }

      //Get and store the keyframe
      var arrivalTime = Math.Round(Math.Abs(CurrentTime.TotalSeconds), 3);
      // Appended keyframes use AppendCameraTransition for every camera component with a fixed
      // arrival time, and Cut for range, time, layer, surface and analysis items. Range and time
      // transitions are Ignored whenever the map is not range or time enabled, whether or not
      // appending.
      var keyframe2 = new CIMViewKeyframe()
      {
        TrackTime = Math.Round(keyframeTime, 3),
        Camera = new CIMKeyframeCamera()
        {
          Camera = mapPositionCamera,
          FieldOfView = mapView.FieldOfView,
          XTransition = append ? AppendCameraTransition : GetValidSetTransition(AnimEditProperties.KeyframeParamType.CameraX, arrivalTime),
          YTransition = append ? AppendCameraTransition : GetValidSetTransition(AnimEditProperties.KeyframeParamType.CameraY, arrivalTime),
          ZTransition = append ? AppendCameraTransition : GetValidSetTransition(AnimEditProperties.KeyframeParamType.CameraZ, arrivalTime),
          HeadingTransition = append ? AppendCameraTransition : GetValidSetTransition(AnimEditProperties.KeyframeParamType.CameraHeading, arrivalTime),
          PitchTransition = append ? AppendCameraTransition : GetValidSetTransition(AnimEditProperties.KeyframeParamType.CameraPitch, arrivalTime),
          RollTransition = append ? AppendCameraTransition : GetValidSetTransition(AnimEditProperties.KeyframeParamType.CameraRoll, arrivalTime),
          ScaleTransition = append ? AppendCameraTransition : GetValidSetTransition(AnimEditProperties.KeyframeParamType.CameraScale, arrivalTime),
          FieldOfViewTransition = append ? AppendCameraTransition : GetValidSetTransition(AnimEditProperties.KeyframeParamType.CameraFOV, arrivalTime),
          CameraTransitionMode = append ? esriAnimationTransitionMode.FixedArrivalTime : GetValidSetTransitionMode(arrivalTime)
        },

        Range = new CIMKeyframeRange()
        {
          LayerRangeExtents = AnimCopyHelper.CopyLayerRanges(mapView.Controls.AppliedRanges),
          Range = activeRange,
          RangeRelation = rangeRelation,
          IsExclusion = exclusion,
          MinTransition = MapIsRangeEnabled ? (append ? AnimationTransition.Cut : GetValidSetTransition(AnimEditProperties.KeyframeParamType.RangeMin, arrivalTime)) : AnimationTransition.Ignored,
          MaxTransition = MapIsRangeEnabled ? (append ? AnimationTransition.Cut : GetValidSetTransition(AnimEditProperties.KeyframeParamType.RangeMax, arrivalTime)) : AnimationTransition.Ignored,
          LayerRangeTransition = MapIsRangeEnabled ? (append ? AnimationTransition.Cut : GetValidSetTransition(AnimEditProperties.KeyframeParamType.RangeLayers, arrivalTime)) : AnimationTransition.Ignored,
          ActiveRangeName = activeRangeName,
          ActiveRangeLayer = filterLayerURI
        },
        Time = new CIMKeyframeTime()
        {
          Time = extent,
          TimeRelation = mapView.Controls.TimeRelation,
          StartTimeTransition = MapIsTimeEnabled ? (append ? AnimationTransition.Cut : GetValidSetTransition(AnimEditProperties.KeyframeParamType.TimeMin, arrivalTime)) : AnimationTransition.Ignored,
          EndTimeTransition = MapIsTimeEnabled ? (append ? AnimationTransition.Cut : GetValidSetTransition(AnimEditProperties.KeyframeParamType.TimeMax, arrivalTime)) : AnimationTransition.Ignored
        }
      };
      // Only the X transition decides the scale: 1 when it is Linear, otherwise 0.3.
      keyframe2.Camera.TransitionScale = keyframe2.Camera.XTransition == AnimationTransition.Linear ? 1 : 0.3;

      //Get any other animation properties
      var mapDef = await QueuedTask.Run(map.GetDefinition);
      var weatherCIM = mapDef?.WeatherEffect;
      keyframe2.Weather = weatherCIM;

      //Get the layer visibility and transparency
      var layerKeyframes = new List<CIMKeyframeLayer>();
      // One keyframe layer is written for each non-null layer in the flattened layer list, in list
      // order.
      foreach (var layer in map.GetLayersAsFlattenedList())
      {
        if (layer == null)
          continue;

        var cim = await ((IInternalLayer)layer).QueryCIMDefinitionAsync();

        // The project ID is -1 when no project is open; it is only consumed by the voxel lookup
        // below.
        var projectID = ArcGIS.Desktop.Core.Project.Current == null ? -1 : ArcGIS.Desktop.Core.Project.Current.GetID();
        CIMKeyframeLayer voxelKeyFrameLayer = null;
        //If it is a voxel layer, then we need to add a voxel keyframe layer
        if (layer is VoxelLayer && layer.Map is not null)
        {
          var mapURI = layer.Map.URI;
          var layerURI = layer.URI;

          voxelKeyFrameLayer = await QueuedTask.Run(() => GetVoxelKeyframeLayer(mapURI, layerURI, projectID));
        }

        if (voxelKeyFrameLayer == null)
          voxelKeyFrameLayer = new CIMKeyframeLayer();

        // These shared properties are set after the voxel lookup, so they override any values it
        // filled in; swipe is always reset, vertical exaggeration defaults to 1 and Z offset to 0
        // when the CIM definition or its parts are missing.
        voxelKeyFrameLayer.LayerURI = layer.URI;
        voxelKeyFrameLayer.Transparency = layer.Transparency;
        voxelKeyFrameLayer.Visible = layer.IsVisible;
        voxelKeyFrameLayer.SwipeDirection = SwipeDirection.None;
        voxelKeyFrameLayer.SwipePercent = 0;
        voxelKeyFrameLayer.VerticalExaggeration = cim?.Layer3DProperties?.VerticalExaggeration ?? 1;
        voxelKeyFrameLayer.ZOffset = cim?.LayerElevation?.OffsetZ ?? 0;

        //The default transition type is cut - coded here with equivalent behavior as static and transition, but
        //needs lots more features in ProAnimation to set it correctly
        voxelKeyFrameLayer.TransparencyTransition = append ? AnimationTransition.Cut : GetValidSetTransition(AnimEditProperties.KeyframeParamType.LayerTransparency, arrivalTime, layer.URI);
        layerKeyframes.Add(voxelKeyFrameLayer);
      }

      keyframe2.Layers = layerKeyframes.ToArray();

      //Get any elevation surface layers' states...
      var surfaces = new List<CIMKeyframeSurface>();

      // Only children that are ElevationSurfaceLayer produce a surface entry; each records the
      // visibility of every source sublayer, while the surface itself is always stored as visible
      // with swipe reset.
      if(map.ElevationSurfaceLayerContainer != null)
      {
        foreach (var surfaceLayer in map.ElevationSurfaceLayerContainer.Layers)
        {
          if(surfaceLayer is ElevationSurfaceLayer surface)
          {
            var kfsurface = new CIMKeyframeSurface();
            kfsurface.SurfaceID = surface.URI;
            kfsurface.BaseSources = surface.Layers.Select(sublayer => new CIMKeyframeElevationSource()
            {
              SourceID = sublayer.URI,
              Visible = sublayer.IsVisible
            }).ToArray();
            kfsurface.VerticalExaggeration = surface.VerticalExaggeration;
            kfsurface.Visible = true;
            kfsurface.SwipeDirection = SwipeDirection.None;
            kfsurface.SwipePercent = 0;

            //The default transition type is cut - coded here with equivalent behavior as static and transition, but
            //needs lots more features in ProAnimation to set it correctly
            kfsurface.Transition = append ? AnimationTransition.Cut : GetValidSetTransition(AnimEditProperties.KeyframeParamType.SurfaceSwipeDirection, arrivalTime, surface.URI);

            surfaces.Add(kfsurface);
          }
        }
      }

      keyframe2.Surfaces = surfaces.ToArray();

      //Get the Analysis tools
      var analysisItems = new List<CIMKeyframeAnalysis>();

      //Elevation profiles: at most 1
      if (mapView.Controls.ProfileBox != null) //Only 1 allowed
      {
        //SurfaceZ
        var analItem0 = new CIMKeyframeAnalysis();
        analItem0.Analysis = AnimCopyHelper.CopyAnalysis(mapView.Controls.ProfileBox);
        analItem0.Analysis.ID = mapView.Controls.ProfileId;
        analItem0.Transition = append ? AnimationTransition.Cut : GetValidSetTransition(AnimEditProperties.KeyframeParamType.AnalysisCullDirection, arrivalTime, mapView.Controls.ProfileId.ToString());
        analysisItems.Add(analItem0);
      }

      //Viewshed, Line of Sight and Threat Dome. Collect all of them, then vet them as duplicates and make copies of what's changed.
      // * Viewshed - Collected from Top level Controls because it's available in M3DV and thus accessible in an animation
      var viewsheds = mapView.Controls.GetInteractiveAnalysisItems(ExploratoryAnalysisType.Viewshed);
      if (viewsheds != null)
      {
        foreach (var item in viewsheds)
        {
          CameraInfo camInfo = new();
          WKSPoint angles = new();
          double minDistance = 0;
          double maxDistance = 0;
          mapView.Controls.GetExploratoryAnalysisViewshed(item, ref camInfo, ref angles, ref minDistance, ref maxDistance);

          var ea = new CIMViewshedEADefinition();
          ea.ID = item;
          ea.Heading = camInfo.Heading;
          ea.Pitch = camInfo.Pitch;
          ea.HorizontalAngle = angles.X;
          ea.VerticalAngle = angles.Y;
          ea.MaximumDistance = maxDistance;
          ea.MinimumDistance = minDistance;
          AnimCopyHelper.SetEAPoint(ea, camInfo.EyeXYZ);

          var analItem2 = new CIMKeyframeAnalysis();
          analItem2.Analysis = ea;
          analItem2.Transition = append ? AnimationTransition.Cut : GetValidSetTransition(AnimEditProperties.KeyframeParamType.AnalysisCullDirection, arrivalTime, item.ToString());
          analysisItems.Add(analItem2);
        }
      }

      //Line of Sight
      var lineOfSights = mapView.Controls.GetInteractiveAnalysisItems(ExploratoryAnalysisType.LineOfSight);
      if (lineOfSights != null)
      {
        // Line-of-sight items are skipped entirely when no target coordinates come back, so an
        // item without targets is not stored in the keyframe.
        foreach (var item in lineOfSights)
        {
          WKSPointZ viewer = new();
          double[] targets = new double[0];
          double minDistance = 0;
          double maxDistance = 0;
          mapView.Controls.GetExploratoryAnalysisLineOfSight(item, ref viewer, ref targets, ref minDistance, ref maxDistance);
          if (targets != null && targets.Length > 0)
          {
            var ea = new CIMLineOfSightEADefinition();
            ea.ID = item;
            ea.MaximumDistance = maxDistance;
            ea.MinimumDistance = minDistance;
            AnimCopyHelper.SetEAPoint(ea, viewer);
            // The targets come back as a flat array of doubles and are stored as the definition's
            // point list.
            AnimCopyHelper.SetEAPointList(ea, targets);

            var analItem1 = new CIMKeyframeAnalysis();
            analItem1.Analysis = ea;
            analItem1.Transition = append ? AnimationTransition.Cut : GetValidSetTransition(AnimEditProperties.KeyframeParamType.AnalysisCullDirection, arrivalTime, item.ToString());
            analysisItems.Add(analItem1);
          }
        }
      }

      //Threat Dome
      var threatDomes = mapView.Controls.GetInteractiveAnalysisItems(ExploratoryAnalysisType.ThreatDome);
      if (threatDomes != null)
      {
        // Each threat dome stores only its viewer position and minimum and maximum distances.
        foreach (var item in threatDomes)
        {
          WKSPointZ viewer = new();
          double minDistance = 0;
          double maxDistance = 0;
          mapView.Controls.GetExploratoryAnalysisThreatDome(item, ref viewer, ref minDistance, ref maxDistance);

          var ea = new CIMViewDomeEADefinition();
          ea.ID = item;
          ea.MaximumDistance = maxDistance;
          ea.MinimumDistance = minDistance;
          AnimCopyHelper.SetEAPoint(ea, viewer);

          var analItem1 = new CIMKeyframeAnalysis();
          analItem1.Analysis = ea;
          analItem1.Transition = append ? AnimationTransition.Cut : GetValidSetTransition(AnimEditProperties.KeyframeParamType.AnalysisCullDirection, arrivalTime, item.ToString());
          analysisItems.Add(analItem1);
        }
      }

      //Cut and Fill Polygon
      var cutAndFills = mapView.Controls.GetInteractiveAnalysisItems(ExploratoryAnalysisType.CutAndFillPolygon);
      if (cutAndFills != null)
      {
        foreach (var item in cutAndFills)
        {
          double[] rings = new double[0];
          WKSPointZ center = new();
          // The rings come back as a flat array of doubles; passing true stores them as the
          // definition's point list in the helper's alternate form.
          mapView.Controls.GetExploratoryAnalysisCutAndFillPolygon(item, ref rings, ref center);

          var ea = new CIMCutAndFillEADefinition();
          ea.ID = item;
          AnimCopyHelper.SetEAPointList(ea, rings, true);

          var analItem1 = new CIMKeyframeAnalysis();
          analItem1.Analysis = ea;
          analItem1.Transition = append ? AnimationTransition.Cut : GetValidSetTransition(AnimEditProperties.KeyframeParamType.AnalysisCullDirection, arrivalTime, item.ToString());
          analysisItems.Add(analItem1);
        }
      }

      //Slice rectangles
      var sliceRects = mapView.Controls.GetInteractiveAnalysisItems(ExploratoryAnalysisType.SliceRect);
      if (sliceRects != null)
      {
        foreach (var item in sliceRects)
        {
          WKSPointZ center = new();
          WKSPointZ headingPitchBank = new(); //Bank ignored, Heading = Z, Pitch = Y
          double width = 0;
          double height = 0;
          ExploratoryAnalysisCullDirection cullDirection = ExploratoryAnalysisCullDirection.Camera;
          mapView.Controls.GetExploratoryAnalysisSliceRect(item, ref center, ref headingPitchBank, ref width, ref height, ref cullDirection);

          var ea = new CIMSlicePlaneEADefinition();
          ea.ID = item;
          ea.Heading = headingPitchBank.Z;
          ea.Pitch = headingPitchBank.Y;
          ea.Height = height;
          ea.Width = width;
          // The cull direction is cast between two enum types, which maps by underlying numeric
          // value, so both enums must keep matching member values.
          ea.CullDirection = (CullDirection)cullDirection;
          AnimCopyHelper.SetEAPoint(ea, center);

          var analItem1 = new CIMKeyframeAnalysis();
          analItem1.Analysis = ea;
          analItem1.Transition = append ? AnimationTransition.Cut : GetValidSetTransition(AnimEditProperties.KeyframeParamType.AnalysisCullDirection, arrivalTime, item.ToString());
          analysisItems.Add(analItem1);
        }
      }

      //Slice boxes
      var sliceBoxes = mapView.Controls.GetInteractiveAnalysisItems(ExploratoryAnalysisType.SliceBox);
      if (sliceBoxes != null)
      {
        foreach (var item in sliceBoxes)
        {
          WKSPointZ center = new();
          WKSPointZ hwdSize = new(); //Height Width Depth. Maps to Z, X, Y.
          double heading = 0;
          ExploratoryAnalysisCullDirection cullDirection = ExploratoryAnalysisCullDirection.Camera;
          bool clipFront = false;
          mapView.Controls.GetExploratoryAnalysisSliceBox(item, ref center, ref hwdSize, ref heading, ref cullDirection, ref clipFront);

          var ea = new CIMSliceBoxEADefinition();
          ea.ID = item;
          ea.Heading = heading;
          ea.Height = hwdSize.Z;
          ea.Width = hwdSize.X;
          ea.Depth = hwdSize.Y;
          ea.CullDirection = (CullDirection)cullDirection;
          AnimCopyHelper.SetEAPoint(ea, center);

          var analItem1 = new CIMKeyframeAnalysis();
          analItem1.Analysis = ea;
          analItem1.Transition = append ? AnimationTransition.Cut : GetValidSetTransition(AnimEditProperties.KeyframeParamType.AnalysisCullDirection, arrivalTime, item.ToString());
          analysisItems.Add(analItem1);
        }
      }

      //Slice cylinders
      var sliceCylinders = mapView.Controls.GetInteractiveAnalysisItems(ExploratoryAnalysisType.SliceCylinder);
      if (sliceCylinders != null)
      {
        foreach (var item in sliceCylinders)
        {
          WKSPointZ center = new();
          WKSPointZ headingPitchBank = new(); //Bank ignored, Heading = Z, Pitch = Y
          double diameter = 0;
          double height = 0;
          ExploratoryAnalysisCullDirection cullDirection = ExploratoryAnalysisCullDirection.Camera;
          mapView.Controls.GetExploratoryAnalysisSliceCylinder(item, ref center, ref headingPitchBank, ref diameter, ref height, ref cullDirection);

          var ea = new CIMSliceCylinderEADefinition();
          ea.ID = item;
          ea.Heading = headingPitchBank.Z;
          ea.Pitch = headingPitchBank.Y;
          ea.Height = height;
          // The cylinder's diameter is stored in the definition's Width field.
          ea.Width = diameter;
          ea.CullDirection = (CullDirection)cullDirection;
          AnimCopyHelper.SetEAPoint(ea, center);

          var analItem1 = new CIMKeyframeAnalysis();
          analItem1.Analysis = ea;
          analItem1.Transition = append ? AnimationTransition.Cut : GetValidSetTransition(AnimEditProperties.KeyframeParamType.AnalysisCullDirection, arrivalTime, item.ToString());
          analysisItems.Add(analItem1);
        }
      }

      //Slice spheres
      var sliceSpheres = mapView.Controls.GetInteractiveAnalysisItems(ExploratoryAnalysisType.SliceSphere);
      if (sliceSpheres != null)
      {
        foreach (var item in sliceSpheres)
        {
          WKSPointZ center = new();
          double radius = 0;
          ExploratoryAnalysisCullDirection cullDirection = ExploratoryAnalysisCullDirection.Camera;
          mapView.Controls.GetExploratoryAnalysisSliceSphere(item, ref center, ref radius, ref cullDirection);

          var ea = new CIMSliceSphereEADefinition();
          ea.ID = item;
          // Each slice sphere stores its center, radius and cull direction.
          ea.Radius = radius;
          ea.CullDirection = (CullDirection)cullDirection;
          AnimCopyHelper.SetEAPoint(ea, center);

          var analItem1 = new CIMKeyframeAnalysis();
          analItem1.Analysis = ea;
          analItem1.Transition = append ? AnimationTransition.Cut : GetValidSetTransition(AnimEditProperties.KeyframeParamType.AnalysisCullDirection, arrivalTime, item.ToString());
          analysisItems.Add(analItem1);
        }
      }

      // Analysis items are stored in the order they were collected: profile, viewsheds, lines of
      // sight, threat domes, cut and fill, then slice rectangles, boxes, cylinders and spheres.
      keyframe2.ExploratoryAnalysis = analysisItems.ToArray();

      _capturingKeyFrame = false;
      return keyframe2;
      }
      finally
      {
        // Clearing the flag here as well means an exception anywhere in the capture still allows
        // later captures; otherwise every later call would return null.
        _capturingKeyFrame = false;
      }
    }
  }
}
