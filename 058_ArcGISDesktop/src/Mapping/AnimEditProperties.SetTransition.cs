/*
 * Edits how keyframes of an animation interpolate a given parameter: camera, time range, time
 * slider, layer, surface, exploratory analysis and weather. It also reads and writes the camera's
 * transition mode, converts heading to and from azimuth, and maps elevation source IDs to names.
 * The first group of cases creates a missing camera, range or time block when the requested
 * transition is not None. Each edit updates the keyframe first and then tells the owning view
 * model `_vm`, which schedules delayed recomputation and rebuilds the splines. The source lookups
 * read the current map view's elevation surfaces and merge per-source visibility across keyframes
 * into a yes, no or mixed value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Framework.Controls;
using ArcGIS.Desktop.Internal.Mapping.Locate;


namespace ArcGIS.Desktop.Mapping
{
  internal partial class AnimEditProperties : PropertyChangedBase
  {
    #region Keyframe transitions

    /// <summary>
    /// Passing Default turns a parameter that is off (None) back on with a fallback type. Passing
    /// any other value replaces the type only when the parameter is not already None, so a None
    /// parameter stays None unless Default is passed. `id` selects the layer, surface or analysis
    /// for the per-item cases.
    /// </summary>
    private void SetTransition(AnimationTransition transition, KeyframeParamType paramType, AnimationKeyframe key, string id = null)
    {
      switch (paramType)
      {
        //Camera interpolation stuff
        case KeyframeParamType.CameraX:
          // A keyframe with no camera block already has no camera interpolation, so asking for
          // None returns early. In that case neither NotifyTransitionType nor UpdateSplines runs.
          // Any other request builds a camera from GetNoneCamera before the field is touched.
          if (key.Keyframe.Camera == null)
          {
            if (transition == AnimationTransition.None)
              return;
            key.Keyframe.Camera = GetNoneCamera();
          }
          // For example, with XTransition currently Linear, passing AdjustableArc stores
          // AdjustableArc. With XTransition None, passing AdjustableArc leaves it None but still
          // requests control points.
          if (transition != AnimationTransition.Default)
          {
            if (key.Keyframe.Camera.XTransition != AnimationTransition.None)
              key.Keyframe.Camera.XTransition = transition;
            // An adjustable arc needs generated control points, so they are requested from the
            // view model, which defers the work.
            if (transition == AnimationTransition.AdjustableArc)
              _vm.DelayedGetGeneratedControlPoints();
          }
          else if (key.Keyframe.Camera.XTransition == AnimationTransition.None)
            key.Keyframe.Camera.XTransition = AnimationTransition.FixedArc;
          // Marks the thumbnail for redraw, schedules a rescale of the current transition, and
          // raises TrackHasAdjustableArc because the X type can change whether the track has an
          // adjustable arc.
          key.ThumbnailIsDirty = true;
          _vm.DelayedUpdateCurrentTransitionScale();
          _vm.NotifyProp("TrackHasAdjustableArc");
          break;
        // Same rules as CameraX, applied to YTransition.
        case KeyframeParamType.CameraY:
          if (key.Keyframe.Camera == null)
          {
            if (transition == AnimationTransition.None)
              return;
            key.Keyframe.Camera = GetNoneCamera();
          }
          if (transition != AnimationTransition.Default)
          {
            if (key.Keyframe.Camera.YTransition != AnimationTransition.None)
              key.Keyframe.Camera.YTransition = transition;
            if (transition == AnimationTransition.AdjustableArc)
              _vm.DelayedGetGeneratedControlPoints();
          }
          else if (key.Keyframe.Camera.YTransition == AnimationTransition.None)
            key.Keyframe.Camera.YTransition = AnimationTransition.FixedArc;
          key.ThumbnailIsDirty = true;
          _vm.DelayedUpdateCurrentTransitionScale();
          _vm.NotifyProp("TrackHasAdjustableArc");
          break;
        // Roll, pitch, heading and field of view follow the X/Y rules. They don't request control
        // points or raise TrackHasAdjustableArc.
        case KeyframeParamType.CameraRoll:
          if (key.Keyframe.Camera == null)
          {
            if (transition == AnimationTransition.None)
              return;
            key.Keyframe.Camera = GetNoneCamera();
          }
          if (transition != AnimationTransition.Default)
          {
            if (key.Keyframe.Camera.RollTransition != AnimationTransition.None)
              key.Keyframe.Camera.RollTransition = transition;
          }
          else if (key.Keyframe.Camera.RollTransition == AnimationTransition.None)
            key.Keyframe.Camera.RollTransition = AnimationTransition.FixedArc;
          key.ThumbnailIsDirty = true;
          _vm.DelayedUpdateCurrentTransitionScale();
          break;
        // Same rules as CameraRoll, applied to PitchTransition.
        case KeyframeParamType.CameraPitch:
          if (key.Keyframe.Camera == null)
          {
            if (transition == AnimationTransition.None)
              return;
            key.Keyframe.Camera = GetNoneCamera();
          }
          if (transition != AnimationTransition.Default)
          {
            if (key.Keyframe.Camera.PitchTransition != AnimationTransition.None)
              key.Keyframe.Camera.PitchTransition = transition;
          }
          else if (key.Keyframe.Camera.PitchTransition == AnimationTransition.None)
            key.Keyframe.Camera.PitchTransition = AnimationTransition.FixedArc;
          key.ThumbnailIsDirty = true;
          _vm.DelayedUpdateCurrentTransitionScale();
          break;
        // Same rules as CameraRoll, applied to HeadingTransition.
        case KeyframeParamType.CameraHeading:
          if (key.Keyframe.Camera == null)
          {
            if (transition == AnimationTransition.None)
              return;
            key.Keyframe.Camera = GetNoneCamera();
          }
          if (transition != AnimationTransition.Default)
          {
            if (key.Keyframe.Camera.HeadingTransition != AnimationTransition.None)
              key.Keyframe.Camera.HeadingTransition = transition;
          }
          else if (key.Keyframe.Camera.HeadingTransition == AnimationTransition.None)
            key.Keyframe.Camera.HeadingTransition = AnimationTransition.FixedArc;
          key.ThumbnailIsDirty = true;
          _vm.DelayedUpdateCurrentTransitionScale();
          break;
        // Same rules as CameraRoll, applied to FieldOfViewTransition.
        case KeyframeParamType.CameraFOV:
          if (key.Keyframe.Camera == null)
          {
            if (transition == AnimationTransition.None)
              return;
            key.Keyframe.Camera = GetNoneCamera();
          }
          if (transition != AnimationTransition.Default)
          {
            if (key.Keyframe.Camera.FieldOfViewTransition != AnimationTransition.None)
              key.Keyframe.Camera.FieldOfViewTransition = transition;
          }
          else if (key.Keyframe.Camera.FieldOfViewTransition == AnimationTransition.None)
            key.Keyframe.Camera.FieldOfViewTransition = AnimationTransition.FixedArc;
          key.ThumbnailIsDirty = true;
          _vm.DelayedUpdateCurrentTransitionScale();
          break;
        // The three look-at coordinates share one look-at point, so any of them switches the whole
        // point on or off. A transition other than None or Default changes nothing here except the
        // thumbnail flag.
        case KeyframeParamType.CameraLookAtX:
        case KeyframeParamType.CameraLookAtY:
        case KeyframeParamType.CameraLookAtZ:
          // Stays true for an existing camera and becomes false when the camera is freshly built
          // below. The value is passed on to SetLookAtPoint.
          bool fromSettings = true;
          if (key.Keyframe.Camera == null)
          {
            if (transition == AnimationTransition.None)
              return;
            key.Keyframe.Camera = GetNoneCamera();
            fromSettings = false;
          }
          // None removes the look-at point by storing a null point.
          if (transition == AnimationTransition.None)
            AnimCopyHelper.SetLookAtPoint(key.Keyframe.Camera, (MapPoint)null, fromSettings);
          else if (transition == AnimationTransition.Default)
          {
            // Default keeps an existing look-at point. Only when there is none does it derive one
            // from the current view.
            var lookAt = AnimCopyHelper.GetLookAtPoint(key.Keyframe.Camera, true);
            if (lookAt == null)
            {
              // If there is no current map view, this zero-initialized point is used as is, giving
              // a look-at point of (0, 0, 0).
              WKSPointZ camPos = new WKSPointZ();
              var mapView = _vm.CurrentMapView;
              if (mapView != null)
              {
                var cam = mapView.GetLookAtCamera(true);
                // When the look-at camera is empty or has a NaN eye X, it falls back to the view's
                // own camera with its eye Z lowered by 1. For example, an eye at Z 500 gives a
                // look-at point at Z 499.
                if (cam.IsEmpty || Double.IsNaN(cam.EyeXYZ.X))
                {
                  cam = mapView.Camera;
                  cam.EyeXYZ.Z = cam.EyeXYZ.Z - 1;
                }
                camPos.X = cam.EyeXYZ.X;
                camPos.Y = cam.EyeXYZ.Y;
                camPos.Z = cam.EyeXYZ.Z;
              }
              lookAt = camPos;
            }
            AnimCopyHelper.SetLookAtPoint(key.Keyframe.Camera, lookAt.Value, fromSettings);
          }
          key.ThumbnailIsDirty = true;
          break;
        // Z, scale and elevation share one state. GetTransition reads that combined state, and
        // ZTransition and ScaleTransition are always written together so they stay in step.
        case KeyframeParamType.CameraZ:
        case KeyframeParamType.CameraScale:
        case KeyframeParamType.CameraElevation:
          if (key.Keyframe.Camera == null)
          {
            if (transition == AnimationTransition.None)
              return;
            key.Keyframe.Camera = GetNoneCamera();
          }
          if (transition != AnimationTransition.Default)
          {
            if (GetTransition(paramType, key, id) != AnimationTransition.None)
            {
              key.Keyframe.Camera.ZTransition = transition;
              key.Keyframe.Camera.ScaleTransition = transition;
            }
            // As with X and Y, an adjustable arc here needs control points, and the track-level
            // adjustable-arc flag is re-raised.
            if (transition == AnimationTransition.AdjustableArc)
              _vm.DelayedGetGeneratedControlPoints();
          }
          else if (GetTransition(paramType, key, id) == AnimationTransition.None)
          {
            key.Keyframe.Camera.ZTransition = AnimationTransition.FixedArc;
            key.Keyframe.Camera.ScaleTransition = AnimationTransition.FixedArc;
          }
          key.ThumbnailIsDirty = true;
          _vm.DelayedUpdateCurrentTransitionScale();
          _vm.NotifyProp("TrackHasAdjustableArc");
          break;
        //Time range stuff
        case KeyframeParamType.RangeMin:
          // A missing range block is handled like a missing camera: None returns early, and
          // anything else builds one from GetNoneRange.
          if (key.Keyframe.Range == null)
          {
            if (transition == AnimationTransition.None)
              return;
            key.Keyframe.Range = GetNoneRange();
          }
          if (transition != AnimationTransition.Default)
          {
            if (key.Keyframe.Range.MinTransition != AnimationTransition.None)
              key.Keyframe.Range.MinTransition = transition;
          }
          else if (key.Keyframe.Range.MinTransition == AnimationTransition.None)
            key.Keyframe.Range.MinTransition = AnimationTransition.Linear;
          key.ThumbnailWasFullyDrawn = false;
          _vm.DelayedUpdateTimeRangeFiltering();
          break;
        // Same rules as RangeMin, applied to MaxTransition.
        case KeyframeParamType.RangeMax:
          if (key.Keyframe.Range == null)
          {
            if (transition == AnimationTransition.None)
              return;
            key.Keyframe.Range = GetNoneRange();
          }
          if (transition != AnimationTransition.Default)
          {
            if (key.Keyframe.Range.MaxTransition != AnimationTransition.None)
              key.Keyframe.Range.MaxTransition = transition;
          }
          else if (key.Keyframe.Range.MaxTransition == AnimationTransition.None)
            key.Keyframe.Range.MaxTransition = AnimationTransition.Linear;
          key.ThumbnailWasFullyDrawn = false;
          _vm.DelayedUpdateTimeRangeFiltering();
          break;
        // Same rules as RangeMin, applied to LayerRangeTransition.
        case KeyframeParamType.RangeLayers:
          if (key.Keyframe.Range == null)
          {
            if (transition == AnimationTransition.None)
              return;
            key.Keyframe.Range = GetNoneRange();
          }
          if (transition != AnimationTransition.Default)
          {
            if (key.Keyframe.Range.LayerRangeTransition != AnimationTransition.None)
              key.Keyframe.Range.LayerRangeTransition = transition;
          }
          else if (key.Keyframe.Range.LayerRangeTransition == AnimationTransition.None)
            key.Keyframe.Range.LayerRangeTransition = AnimationTransition.Linear;
          key.ThumbnailWasFullyDrawn = false;
          _vm.DelayedUpdateTimeRangeFiltering();
          break;

        //Time slider stuff
        case KeyframeParamType.TimeMin:
          if (key.Keyframe.Time == null)
          {
            if (transition == AnimationTransition.None)
              return;
            key.Keyframe.Time = GetNoneTime();
          }
          if (transition != AnimationTransition.Default)
          {
            if (key.Keyframe.Time.StartTimeTransition != AnimationTransition.None)
              key.Keyframe.Time.StartTimeTransition = transition;
          }
          else if (key.Keyframe.Time.StartTimeTransition == AnimationTransition.None)
            key.Keyframe.Time.StartTimeTransition = AnimationTransition.Linear;
          key.ThumbnailWasFullyDrawn = false;
          _vm.DelayedUpdateTimeRangeFiltering();
          break;
        // Same rules as TimeMin, applied to EndTimeTransition.
        case KeyframeParamType.TimeMax:
          if (key.Keyframe.Time == null)
          {
            if (transition == AnimationTransition.None)
              return;
            key.Keyframe.Time = GetNoneTime();
          }
          if (transition != AnimationTransition.Default)
          {
            if (key.Keyframe.Time.EndTimeTransition != AnimationTransition.None)
              key.Keyframe.Time.EndTimeTransition = transition;
          }
          else if (key.Keyframe.Time.EndTimeTransition == AnimationTransition.None)
            key.Keyframe.Time.EndTimeTransition = AnimationTransition.Linear;
          key.ThumbnailWasFullyDrawn = false;
          _vm.DelayedUpdateTimeRangeFiltering();
          break;
        // Every layer and voxel parameter is controlled by the single TransparencyTransition of
        // the keyframe layer whose LayerURI equals `id`.
        case KeyframeParamType.LayerVisibility:
        case KeyframeParamType.LayerTransparency:
        case KeyframeParamType.LayerSwipeDirection:
        case KeyframeParamType.LayerSwipePercent:
        case KeyframeParamType.LayerVerticalExaggeration:
        case KeyframeParamType.LayerZOffset:
        case KeyframeParamType.VoxelVariable:
        case KeyframeParamType.VoxelFilterEnabled:
        case KeyframeParamType.VoxelFilterMax:
        case KeyframeParamType.VoxelFilterMin:
        case KeyframeParamType.VoxelSurfaces:
        case KeyframeParamType.VoxelSurfaceVis:
        case KeyframeParamType.VoxelSurfaceValue:
        case KeyframeParamType.VoxelSurfaceColor:
        case KeyframeParamType.VoxelSectionVis:
        case KeyframeParamType.VoxelSectionPos:
        case KeyframeParamType.VoxelSectionHeading:
        case KeyframeParamType.VoxelSectionTilt:
        case KeyframeParamType.VoxelSliceVis:
        case KeyframeParamType.VoxelSlicePos:
        case KeyframeParamType.VoxelSliceHeading:
        case KeyframeParamType.VoxelSliceTilt:
        case KeyframeParamType.VoxelLockSectVis:
          // If the keyframe has no layers or none matches `id`, nothing changes.
          // NotifyTransitionType and UpdateSplines still run after the switch.
          if (key.Keyframe.Layers != null)
          {
            CIMKeyframeLayer cimLayer = key.Keyframe.Layers.Where(layer => layer.LayerURI == id).FirstOrDefault();

            if (cimLayer != null)
            {
              if (transition != AnimationTransition.Default)
              {
                if (cimLayer.TransparencyTransition != AnimationTransition.None)
                  cimLayer.TransparencyTransition = transition;
              }
              else if (cimLayer.TransparencyTransition == AnimationTransition.None)
                cimLayer.TransparencyTransition = AnimationTransition.Linear;
              key.ThumbnailWasFullyDrawn = false;
            }
          }
          break;
        // All surface parameters share the one Transition of the keyframe surface whose SurfaceID
        // equals `id`. A missing list or no match changes nothing.
        case KeyframeParamType.SurfaceVisibility:
        case KeyframeParamType.SurfaceSourceVisibility:
        case KeyframeParamType.SurfaceSwipeDirection:
        case KeyframeParamType.SurfaceSwipePercent:
        case KeyframeParamType.SurfaceVerticalExaggeration:
          if (key.Keyframe.Surfaces != null)
          {
            var surface = key.Keyframe.Surfaces.Where(surface => surface.SurfaceID == id).FirstOrDefault();
            if (surface != null)
            {
              if (transition != AnimationTransition.Default)
              {
                if (surface.Transition != AnimationTransition.None)
                  surface.Transition = transition;
              }
              else if (surface.Transition == AnimationTransition.None)
                surface.Transition = AnimationTransition.Linear;
              key.ThumbnailWasFullyDrawn = false;
            }
          }
          break;
        // All analysis parameters share the Transition of the entry whose analysis ID, converted
        // to a string, equals `id`. The comparison is an exact string match.
        case KeyframeParamType.AnalysisX:
        case KeyframeParamType.AnalysisY:  
        case KeyframeParamType.AnalysisZ:
        case KeyframeParamType.AnalysisTargetX:
        case KeyframeParamType.AnalysisTargetY:
        case KeyframeParamType.AnalysisTargetZ:
        case KeyframeParamType.AnalysisHeading:
        case KeyframeParamType.AnalysisPitch:
        case KeyframeParamType.AnalysisHorizontalAngle:
        case KeyframeParamType.AnalysisVerticalAngle:
        case KeyframeParamType.AnalysisMaxDistance:
        case KeyframeParamType.AnalysisMinDistance:
        case KeyframeParamType.AnalysisHeight:
        case KeyframeParamType.AnalysisWidth:
        case KeyframeParamType.AnalysisDepth:
        case KeyframeParamType.AnalysisRadius:
        case KeyframeParamType.AnalysisCullDirection:
          if (key.Keyframe.ExploratoryAnalysis != null)
          {
            var analysis = key.Keyframe.ExploratoryAnalysis.Where(analysis => analysis.Analysis.ID.ToString() == id).FirstOrDefault();
            if (analysis != null)
            {
              if (transition != AnimationTransition.Default)
              {
                if (analysis.Transition != AnimationTransition.None)
                  analysis.Transition = transition;
              }
              else if (analysis.Transition == AnimationTransition.None)
                analysis.Transition = AnimationTransition.Linear;
              key.ThumbnailWasFullyDrawn = false;
            }
          }
          break;
        // Weather works differently from the other cases. None deletes the keyframe's whole
        // weather block, and any other value only ensures a block exists, so an existing block is
        // left unchanged.
        case KeyframeParamType.WeatherType:
        case KeyframeParamType.WeatherIsActive:
        case KeyframeParamType.WeatherCloudBaseElevation:
        case KeyframeParamType.WeatherCloudCover:
        case KeyframeParamType.WeatherFogColor:
        case KeyframeParamType.WeatherFogStrength:
        case KeyframeParamType.WeatherPrecipitation:
        case KeyframeParamType.WeatherSnowCover:
        case KeyframeParamType.WeatherWindDirection:
        case KeyframeParamType.WeatherWindSpeed:
          if (transition == AnimationTransition.None)
          {
            key.Keyframe.Weather = null;
          }
          else if (key.Keyframe.Weather == null)
          {
            // A new block comes from GetDefaultWeather. The track editor's weather properties are
            // refreshed only when a block was created.
            key.Keyframe.Weather = GetDefaultWeather();
            NotifyTrackEditorWeatherProps();
          }
          key.ThumbnailWasFullyDrawn = false;
          break;
      }
      // Runs for every case that did not return early, including cases where no matching item was
      // found.
      key.NotifyTransitionType();
      _vm.UpdateSplines();
    }
  
    #endregion Keyframe transitions

    #region Camera transition

    /// <summary>
    /// A keyframe without a camera block reports Fly. Nothing is created in that case.
    /// </summary>
    private esriAnimationTransitionMode GetCameraTransitionMode(AnimationKeyframe key)
    {
      if (key.Keyframe.Camera != null)
        return key.Keyframe.Camera.CameraTransitionMode;
      return esriAnimationTransitionMode.Fly;
    }

    /// <summary>
    /// Creates the camera block if it is missing, so setting a mode always succeeds, then rebuilds
    /// the splines to reflect it.
    /// </summary>
    private void SetCameraTransitionMode(esriAnimationTransitionMode transition, AnimationKeyframe key)
    {
      if (key.Keyframe.Camera == null)
        key.Keyframe.Camera = GetNoneCamera();
      key.Keyframe.Camera.CameraTransitionMode = transition;
      _vm.UpdateSplines();
    }

    #endregion Camera transition

    #region Camera heading/azimuth

    //Heading defined as going from north, increasing counterclockwise
    private double ToAzimuth(double heading)
    {
      // Azimuth is the negated heading, so heading 30 becomes azimuth -30. Applying it twice gives
      // back the original value.
      return heading * -1;
    }

    /// <summary>
    /// The inverse of ToAzimuth, which is the same negation. For example, azimuth -30 becomes
    /// heading 30.
    /// </summary>
    private double FromAzimuth(double azimuth)
    {
      return azimuth * -1;
    }

    #endregion Camera heading/azimuth

    #region Elevation sources

    /// <summary>
    /// Looks up the elevation surface whose URI equals `surfaceId`, then the first source in it
    /// whose URI equals `sourceId`, and returns that source's name. It returns null when there is
    /// no map, `surfaceId` is empty, the map has no surface container, or no surface or source
    /// matches.
    /// </summary>
    private string ElevationSourceNameFromId(string surfaceId, string sourceId)
    {
      var mapView = _vm.CurrentMapView;
      if (mapView?.Map == null || String.IsNullOrEmpty(surfaceId))
        return null;
      string sourceName = null;
      if (mapView.Map.ElevationSurfaceLayerContainer != null)
      {
        foreach (var l in mapView.Map.ElevationSurfaceLayerContainer.Layers)
        {
          // Non-surface layers become null here and never match. Only the first matching surface
          // is searched.
          ElevationSurfaceLayer surface = l as ElevationSurfaceLayer;
          if (surface?.URI == surfaceId)
          {
            sourceName = surface.Layers.Where(s => s.URI == sourceId).FirstOrDefault()?.Name;
            break;
          }
        }
      }
      return sourceName;
    }

    /// <summary>
    /// The reverse of ElevationSourceNameFromId, with the same null cases. If two sources in the
    /// surface share a name, the first one's URI is returned.
    /// </summary>
    private string ElevationSourceIdFromName(string surfaceId, string name)
    {
      var mapView = _vm.CurrentMapView;
      if (mapView?.Map == null || String.IsNullOrEmpty(surfaceId))
        return null;
      string sourceById = null;
      if (mapView.Map.ElevationSurfaceLayerContainer != null)
      {
        foreach (var l in mapView.Map.ElevationSurfaceLayerContainer.Layers)
        {
          ElevationSurfaceLayer surface = l as ElevationSurfaceLayer;
          if (surface?.URI == surfaceId)
          {
            sourceById = surface.Layers.Where(s => s.Name == name).FirstOrDefault()?.URI;
            break;
          }
        }
      }
      return sourceById;
    }

    /// <summary>
    /// Folds one keyframe's source visibilities into a map keyed by source name. The first value
    /// seen for a name is stored, and a later disagreeing value sets it to null, meaning mixed. For
    /// example, true then false gives null, and null then stays null.
    /// </summary>
    private void MergeSurfaceVisibilityValues(CIMKeyframeElevationSource[] elevationSources, string surfaceId, ref Dictionary<string, bool?> surfaceSourcesVisibility)
    {
      if (elevationSources == null)
        return;
      foreach (var s in elevationSources)
      {
        if (s != null)
        {
          // Sources whose ID can't be resolved to a name in the current map are skipped. Because
          // the map is keyed by name, sources that share a name are merged into one entry.
          var srcName = ElevationSourceNameFromId(surfaceId, s.SourceID);
          if (srcName != null)
          {
            if (surfaceSourcesVisibility.ContainsKey(srcName))
            {
              if (surfaceSourcesVisibility[srcName] != null && surfaceSourcesVisibility[srcName] != s.Visible)
              {
                surfaceSourcesVisibility[srcName] = null;
              }
            }
            else
              surfaceSourcesVisibility[srcName] = s.Visible;
          }
        }
      }
    }

    #endregion Elevation sources
  }
}
