/*
 * Copies the map view's current state into the selected animation keyframes one aspect at a time,
 * refreshes their thumbnails, and adds screen overlay graphics. UpdateSelectedKeyframes takes a
 * single snapshot from the view model and merges it into every selected keyframe. A whole part is
 * replaced when the keyframe lacks it or its part-level transition is Locked. Otherwise each field
 * is copied only if its own transition is neither Locked nor Hold, and dirty flags on
 * EditPaneProps record what changed. The lazily created commands each call it with one flag set
 * and share one guard. AddScreenOverlayGraphic works out a start and end track time from the
 * ribbon or keyframe selection, then creates, inserts and selects the overlay.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Mapping
{
  internal partial class AnimationVMCommands : PropertyChangedBase
  {
    /// <summary>
    /// The guard is checked here as well as by the commands because the method is public. Since the
    /// method is async void, the selected keyframes are read only after the snapshot await
    /// completes.
    /// </summary>
    public async void UpdateSelectedKeyframes(bool updateCamera, bool updateRange, bool updateTime, bool updateLayers, bool updateSurfaces, bool updateAnalyses, bool updateWeather)
    {
      if (!CanUpdateSelectedKeyframes() || _vm.CurrentMapView == null)
        return;

      //Grab a snapshot of the new current settings
      var cimNewCurrentKeyframe = await _vm.CaptureNewKeyframe(includeOverlays: false);
      // If no snapshot could be captured, no keyframe is touched.
      if (cimNewCurrentKeyframe == null)
        return;

      // Every selected keyframe is edited in place from the same snapshot, so parts are copied
      // through AnimCopyHelper before being assigned to a keyframe.
      foreach (var animKeyframe in _vm.EditPaneProps.SelectedKeyframes)
      {
        if (updateCamera)
        {
          // The copied camera is only read during the field merge; it is copied again before a
          // whole-camera assignment, so each keyframe gets its own instance.
          var newCam = cimNewCurrentKeyframe.Camera == null ? null : AnimCopyHelper.CopyKeyframeCamera(cimNewCurrentKeyframe.Camera);
          if (newCam?.Camera != null)
          {
            // Replace the whole camera when the keyframe has none or its camera transition is
            // Locked; otherwise merge field by field into the existing camera object.
            if (animKeyframe.Keyframe.Camera?.Camera == null || animKeyframe.CameraTransitionType == AnimationTransition.Locked)
              animKeyframe.Keyframe.Camera = AnimCopyHelper.CopyKeyframeCamera(newCam);
            else
            {
              var toCam = animKeyframe.Keyframe.Camera;

              newCam.TransitionScale = toCam.TransitionScale;

              // Each axis follows its own transition. For example, with XTransition Hold and
              // YTransition not locked, X keeps its old value while Y takes the view's Y.
              if (toCam.XTransition != AnimationTransition.Locked && toCam.XTransition != AnimationTransition.Hold)
                toCam.Camera.X = newCam.Camera.X;
              if (toCam.YTransition != AnimationTransition.Locked && toCam.YTransition != AnimationTransition.Hold)
                toCam.Camera.Y = newCam.Camera.Y;
              if (toCam.ZTransition != AnimationTransition.Locked && toCam.ZTransition != AnimationTransition.Hold)
              {
                // Z and the viewport size move together under ZTransition.
                toCam.Camera.Z = newCam.Camera.Z;
                toCam.Camera.ViewportHeight = newCam.Camera.ViewportHeight;
                toCam.Camera.ViewportWidth = newCam.Camera.ViewportWidth;
              }
              
              if (toCam.HeadingTransition != AnimationTransition.Locked && toCam.HeadingTransition != AnimationTransition.Hold)
                toCam.Camera.Heading = newCam.Camera.Heading;
              if (toCam.PitchTransition != AnimationTransition.Locked && toCam.PitchTransition != AnimationTransition.Hold)
                toCam.Camera.Pitch = newCam.Camera.Pitch;
              if (toCam.RollTransition != AnimationTransition.Locked && toCam.RollTransition != AnimationTransition.Hold)
                toCam.Camera.Roll = newCam.Camera.Roll;
              if (toCam.ScaleTransition != AnimationTransition.Locked && toCam.ScaleTransition != AnimationTransition.Hold)
                toCam.Camera.Scale = newCam.Camera.Scale;
              // FieldOfView sits on the keyframe camera wrapper, not on the inner camera, so it is
              // read and written one level up.
              if (toCam.FieldOfViewTransition != AnimationTransition.Locked && toCam.FieldOfViewTransition != AnimationTransition.Hold)
                toCam.FieldOfView = newCam.FieldOfView;
            }
          }
        }

        if (updateRange)
        {
          var newRange = cimNewCurrentKeyframe.Range;
          if(newRange?.Range != null)
          {
            // Replace the whole range when it is locked, or when the keyframe has neither a value
            // range nor any layer range extents. A replacement can change the layer extents, so
            // the range-layers dirty flag is raised.
            if (animKeyframe.RangeTransitionType == AnimationTransition.Locked ||
              (animKeyframe.Keyframe.Range?.Range == null && (animKeyframe.Keyframe.Range?.LayerRangeExtents == null || animKeyframe.Keyframe.Range.LayerRangeExtents.Length == 0)))
            {
              animKeyframe.Keyframe.Range = AnimCopyHelper.CopyKeyframeRange(newRange);
              _vm.EditPaneProps.SelectedKeyframesRangeLayersDirty = true;
            }
            else
            {
              // In the merge branch IsExclusion always follows the snapshot, whatever the min and
              // max transitions are.
              animKeyframe.Keyframe.Range.IsExclusion = newRange.IsExclusion;
              var toRange = animKeyframe.Keyframe.Range.Range;
              // A keyframe can hold layer extents without a value range, in which case min and max
              // are skipped.
              if(toRange != null)
              {
                if (animKeyframe.Keyframe.Range.MaxTransition != AnimationTransition.Locked && animKeyframe.Keyframe.Range.MaxTransition != AnimationTransition.Hold)
                  toRange.Max = newRange.Range.Max;
                if (animKeyframe.Keyframe.Range.MinTransition != AnimationTransition.Locked && animKeyframe.Keyframe.Range.MinTransition != AnimationTransition.Hold)
                  toRange.Min = newRange.Range.Min;
              }

              // Layer extents are replaced only when the keyframe already has some and their
              // transition is free. The snapshot's array is assigned as is.
              if(animKeyframe.Keyframe.Range.LayerRangeExtents != null && animKeyframe.Keyframe.Range.LayerRangeExtents.Length > 0 &&
                animKeyframe.Keyframe.Range.LayerRangeTransition != AnimationTransition.Locked && animKeyframe.Keyframe.Range.LayerRangeTransition != AnimationTransition.Hold)
              {
                animKeyframe.Keyframe.Range.LayerRangeExtents = newRange.LayerRangeExtents;
                _vm.EditPaneProps.SelectedKeyframesRangeLayersDirty = true;
              }
            }           
          }
        }

        if (updateTime)
        {
          var newTime = cimNewCurrentKeyframe.Time;
          if (newTime?.Time != null)
          {
            // Same rule as the camera: no time or a Locked time transition means a full copy.
            if (animKeyframe.Keyframe.Time?.Time == null || animKeyframe.TimeTransitionType == AnimationTransition.Locked)
              animKeyframe.Keyframe.Time = AnimCopyHelper.CopyKeyframeTime(newTime);
            else
            {

              // TimeRelation and TimeReference always follow the snapshot when merging; only start
              // and end honour their transitions.
              animKeyframe.Keyframe.Time.TimeRelation = newTime.TimeRelation;
              animKeyframe.Keyframe.Time.Time.TimeReference = newTime.Time.TimeReference;

              if (animKeyframe.Keyframe.Time.StartTimeTransition != AnimationTransition.Locked && animKeyframe.Keyframe.Time.StartTimeTransition != AnimationTransition.Hold)
              {
                // Each time value and its Specified flag are written as a pair under the same
                // transition.
                animKeyframe.Keyframe.Time.Time.StartTime = new System.DateTime(newTime.Time.StartTime.Ticks, newTime.Time.StartTime.Kind);
                animKeyframe.Keyframe.Time.Time.StartTimeSpecified = newTime.Time.StartTimeSpecified;
              }
              if (animKeyframe.Keyframe.Time.EndTimeTransition != AnimationTransition.Locked && animKeyframe.Keyframe.Time.EndTimeTransition != AnimationTransition.Hold)
              {
                animKeyframe.Keyframe.Time.Time.EndTime = new System.DateTime(newTime.Time.EndTime.Ticks, newTime.Time.EndTime.Kind);
                animKeyframe.Keyframe.Time.Time.EndTimeSpecified = newTime.Time.EndTimeSpecified;
              }
            }
          }
        }

        if (updateLayers)
        {
          // A full copy happens when the keyframe has no layers or no layer has a non-Locked
          // transparency transition; an empty list also counts, since Any is false. The else
          // branch needs both lists non-empty, so a snapshot without layers leaves the keyframe's
          // layers unchanged.
          if(animKeyframe.Keyframe.Layers == null || !animKeyframe.Keyframe.Layers.Any((l) => l.TransparencyTransition != AnimationTransition.Locked))
          {
            animKeyframe.Keyframe.Layers = AnimCopyHelper.CopyKeyframeLayers(cimNewCurrentKeyframe.Layers);
            _vm.EditPaneProps.SelectedKeyframesLayersDirty = true;
          }
          else if (animKeyframe.Keyframe.Layers != null && animKeyframe.Keyframe.Layers.Count() > 0 && cimNewCurrentKeyframe.Layers != null && cimNewCurrentKeyframe.Layers.Count() > 0)
          {
            foreach (var cimKeyLayer in animKeyframe.Keyframe.Layers)
            {
              if (cimKeyLayer != null && cimKeyLayer.TransparencyTransition != AnimationTransition.Locked && cimKeyLayer.TransparencyTransition != AnimationTransition.Hold)
              {
                // Layers are matched by LayerURI. A keyframe layer missing from the snapshot stays
                // unchanged, and snapshot layers absent from the keyframe are not added.
                var newCimKeyLayer = cimNewCurrentKeyframe.Layers.Where((layer) => layer.LayerURI == cimKeyLayer.LayerURI)
                  .FirstOrDefault();

                if (newCimKeyLayer != null)
                {
                  // The dirty flag is raised on the first matched layer and stays set for the rest
                  // of the batch.
                  _vm.EditPaneProps.SelectedKeyframesLayersDirty = true;

                  cimKeyLayer.Transparency = newCimKeyLayer.Transparency;
                  cimKeyLayer.Visible = newCimKeyLayer.Visible;
                  cimKeyLayer.SwipeDirection = newCimKeyLayer.SwipeDirection;
                  cimKeyLayer.SwipePercent = newCimKeyLayer.SwipePercent;
                  cimKeyLayer.VerticalExaggeration = newCimKeyLayer.VerticalExaggeration;
                  cimKeyLayer.ZOffset = newCimKeyLayer.ZOffset;

                  // Voxel settings are copied only when both sides are voxel layers. Surfaces and
                  // planes go through the copy helpers instead of sharing the snapshot's arrays.
                  var newKeyVoxLayer = newCimKeyLayer as CIMKeyframeVoxelLayer;
                  var keyVoxLayer = cimKeyLayer as CIMKeyframeVoxelLayer;
                  if (newKeyVoxLayer != null && keyVoxLayer != null)
                  {
                    keyVoxLayer.VariableName = newKeyVoxLayer.VariableName;
                    keyVoxLayer.ShowSurface = newKeyVoxLayer.ShowSurface;
                    keyVoxLayer.DataFilterMax = newKeyVoxLayer.DataFilterMax;
                    keyVoxLayer.DataFilterMin = newKeyVoxLayer.DataFilterMin;

                    keyVoxLayer.Isosurfaces = AnimCopyHelper.CopyVoxelSurfaces(newKeyVoxLayer.Isosurfaces);
                    keyVoxLayer.Sections = AnimCopyHelper.CopyVoxelPlanes(newKeyVoxLayer.Sections);
                    keyVoxLayer.LockedSections = AnimCopyHelper.CopyVoxelPlanes(newKeyVoxLayer.LockedSections);
                    keyVoxLayer.Slices = AnimCopyHelper.CopyVoxelPlanes(newKeyVoxLayer.Slices);
                  }
                }
              }
            }
          }
        }

        if (updateSurfaces)
        {
          // Surfaces follow the same replace-or-merge rule as layers, keyed on Transition and
          // matched by SurfaceID.
          if (animKeyframe.Keyframe.Surfaces == null || !animKeyframe.Keyframe.Surfaces.Any((s) => s.Transition != AnimationTransition.Locked))
          {
            animKeyframe.Keyframe.Surfaces = AnimCopyHelper.CopyKeyframeSurfaces(cimNewCurrentKeyframe.Surfaces);
            _vm.EditPaneProps.SelectedKeyframesSurfacesDirty = true;
          }
          else if (animKeyframe.Keyframe.Surfaces != null && animKeyframe.Keyframe.Surfaces.Count() > 0 && cimNewCurrentKeyframe.Surfaces != null && cimNewCurrentKeyframe.Surfaces.Count() > 0)
          {
            foreach (var cimKeySurface in animKeyframe.Keyframe.Surfaces)
            {
              if (cimKeySurface != null && cimKeySurface.Transition != AnimationTransition.Locked && cimKeySurface.Transition != AnimationTransition.Hold)
              {
                var newCimKeySurface = cimNewCurrentKeyframe.Surfaces.Where((surface) => surface.SurfaceID == cimKeySurface.SurfaceID)
                  .FirstOrDefault();

                if (newCimKeySurface != null)
                {
                  _vm.EditPaneProps.SelectedKeyframesSurfacesDirty = true;

                  cimKeySurface.Visible = newCimKeySurface.Visible;
                  cimKeySurface.SwipeDirection = newCimKeySurface.SwipeDirection;
                  cimKeySurface.SwipePercent = newCimKeySurface.SwipePercent;
                  cimKeySurface.VerticalExaggeration = newCimKeySurface.VerticalExaggeration;

                  // ToArray gives the keyframe its own array rather than the snapshot's.
                  cimKeySurface.BaseSources = newCimKeySurface.BaseSources.ToArray();
                }
              }
            }
          }
        }

        if (updateAnalyses)
        {
          // The analyses dirty flag is raised whenever either side has any analyses, before the
          // merge is chosen, so it can be set even when nothing ends up changing.
          if ((animKeyframe.Keyframe.ExploratoryAnalysis != null && animKeyframe.Keyframe.ExploratoryAnalysis.Length > 0) ||
          (cimNewCurrentKeyframe.ExploratoryAnalysis != null && cimNewCurrentKeyframe.ExploratoryAnalysis.Length > 0))
            _vm.EditPaneProps.SelectedKeyframesAnalysesDirty = true;

          // Locked means a full copy; the helper receives a callback that calls
          // _vm.ResetHasAnalyses.
          if (animKeyframe.AnalysisTransitionType == AnimationTransition.Locked)
          {
            animKeyframe.Keyframe.ExploratoryAnalysis = AnimCopyHelper.CopyKeyframeAnalyses(cimNewCurrentKeyframe.ExploratoryAnalysis,
              resetKeyframeHasAnalyses: () =>
              {
                _vm.ResetHasAnalyses();
              });
          }
          else if (cimNewCurrentKeyframe.ExploratoryAnalysis != null && cimNewCurrentKeyframe.ExploratoryAnalysis.Length > 0)
          {
            // A keyframe with no analyses takes the snapshot's array directly.
            if (animKeyframe.Keyframe.ExploratoryAnalysis == null)
              animKeyframe.Keyframe.ExploratoryAnalysis = cimNewCurrentKeyframe.ExploratoryAnalysis;
            else
            {
              //Make sure we don't replicate excluded layers / tables
              List<CIMKeyframeAnalysis> newKeyframeAnalysis = new List<CIMKeyframeAnalysis>();
              // The list is rebuilt in snapshot order. Before each snapshot analysis goes any
              // unlocked keyframe analysis with the same ID but a different AnalysisType. For
              // example, keyframe {5:A, 9:A} and snapshot {5:B, 7:A} give [old 5:A, new 5:B, new
              // 7:A]. Keyframe analyses without such a match, like 9, are dropped.
              foreach (var cimKeyAnalysis in cimNewCurrentKeyframe.ExploratoryAnalysis)
              {
                var existingExcludeAnalysis = animKeyframe.Keyframe.ExploratoryAnalysis
                  .Where((analysis) => analysis.Transition != AnimationTransition.Locked && analysis.Analysis.ID == cimKeyAnalysis.Analysis.ID && _vm.AnalysisType(analysis.Analysis) != _vm.AnalysisType(cimKeyAnalysis.Analysis)).FirstOrDefault();

                if (existingExcludeAnalysis != null)
                  newKeyframeAnalysis.Add(existingExcludeAnalysis);

                newKeyframeAnalysis.Add(cimKeyAnalysis);
              }
              animKeyframe.Keyframe.ExploratoryAnalysis = newKeyframeAnalysis.ToArray();
            }
          }
        }

        // Weather ignores lock state; it is skipped only when the snapshot has none.
        if (updateWeather && (cimNewCurrentKeyframe.Weather != null))
        {
          //Locking the weather feels like a weak feature, so we'll always update the weather in the keyframe
          animKeyframe.Keyframe.Weather = AnimCopyHelper.CopyWeather(cimNewCurrentKeyframe.Weather);
        }

        // Runs once per keyframe after all requested parts are merged, so bindings see the final
        // transition types.
        animKeyframe.NotifyTransitionType();
      }

      // After the loop, the track editor is notified, then all splines are rebuilt (null
      // argument), then the transition scale is recomputed, and finally the viewer image and
      // thumbnails are refreshed.
      _vm.EditPaneProps.NotifyTrackEditor(); //Active spline colors may need to change.
      _vm.UpdateSplines(null);
      _vm.UpdateCurrentTransitionScale();

      //Capture viewer snapshot to show we applied something

      _vm.CaptureViewerImage();
      // RefreshSelectedThumbnails applies the same conditions as this method's guard.
      RefreshSelectedThumbnails();
    }

    /// <summary>
    /// Disabled while playing, while ribbon selection is in use, while a keyframe import is in
    /// progress, or when nothing is selected.
    /// </summary>
    public bool CanUpdateSelectedKeyframes()
    {
      //Disable the control if playing or all keyframes are being viewed.
      return !_vm.Playing && !_vm.EditPaneProps.UseRibbonSelection && !_importingKeyFrame && _vm.EditPaneProps.SelectedKeyframes.Count > 0;
    }

    /// <summary>
    /// Each command is built on first access and cached in its backing field, so bindings reuse one
    /// instance.
    /// </summary>
    public ICommand UpdateSelectedKeyframesCameraCmd
    {
      get
      {
        if (_updateSelectedKeyframesCameraCmd == null)
        {
          // Exactly one update flag is true per command; the flag order matches the method's
          // parameters.
          _updateSelectedKeyframesCameraCmd = new RelayCommand(() => UpdateSelectedKeyframes(true, false, false, false, false, false, false), () => CanUpdateSelectedKeyframes(), true);
        }
        return _updateSelectedKeyframesCameraCmd;
      }
    }
    public ICommand UpdateSelectedKeyframesRangeCmd
    {
      get
      {
        if (_updateSelectedKeyframesRangeCmd == null)
        {
          _updateSelectedKeyframesRangeCmd = new RelayCommand(() => UpdateSelectedKeyframes(false, true, false, false, false, false, false), () => CanUpdateSelectedKeyframes(), true);
        }
        return _updateSelectedKeyframesRangeCmd;
      }
    }
    public ICommand UpdateSelectedKeyframesTimeCmd
    {
      get
      {
        if (_updateSelectedKeyframesTimeCmd == null)
        {
          _updateSelectedKeyframesTimeCmd = new RelayCommand(() => UpdateSelectedKeyframes(false, false, true, false, false, false, false), () => CanUpdateSelectedKeyframes(), true);
        }
        return _updateSelectedKeyframesTimeCmd;
      }
    }
    public ICommand UpdateSelectedKeyframesLayersCmd
    {
      get
      {
        if (_updateSelectedKeyframesLayersCmd == null)
        {
          _updateSelectedKeyframesLayersCmd = new RelayCommand(() => UpdateSelectedKeyframes(false, false, false, true, false, false, false), () => CanUpdateSelectedKeyframes(), true);
        }
        return _updateSelectedKeyframesLayersCmd;
      }
    }
    public ICommand UpdateSelectedKeyframesSurfacesCmd
    {
      get
      {
        if (_updateSelectedKeyframesSurfacesCmd == null)
        {
          _updateSelectedKeyframesSurfacesCmd = new RelayCommand(() => UpdateSelectedKeyframes(false, false, false, false, true, false, false), () => CanUpdateSelectedKeyframes(), true);
        }
        return _updateSelectedKeyframesSurfacesCmd;
      }
    }
    public ICommand UpdateSelectedKeyframesAnalysesCmd
    {
      get
      {
        if (_updateSelectedKeyframesAnalysesCmd == null)
        {
          _updateSelectedKeyframesAnalysesCmd = new RelayCommand(() => UpdateSelectedKeyframes(false, false, false, false, false, true, false), () => CanUpdateSelectedKeyframes(), true);
        }
        return _updateSelectedKeyframesAnalysesCmd;
      }
    }
    public ICommand UpdateSelectedKeyframesWeatherCmd
    {
      get
      {
        if (_updateSelectedKeyframesWeatherCmd == null)
        {
          _updateSelectedKeyframesWeatherCmd = new RelayCommand(() => UpdateSelectedKeyframes(false, false, false, false, false, false, true), () => CanUpdateSelectedKeyframes(), true);
        }
        return _updateSelectedKeyframesWeatherCmd;
      }
    }

    /// <summary>
    /// Created lazily like the update commands; its guard is the same selection check.
    /// </summary>
    public ICommand RefreshSelectedThumbnailsCmd
    {
      get
      {
        if (_refreshSelectedThumbnailsCmd == null)
        {
          _refreshSelectedThumbnailsCmd = new RelayCommand(() => RefreshSelectedThumbnails(), () => CanRefreshSelectedThumbnails());
        }
        return _refreshSelectedThumbnailsCmd;
      }
    }

    /// <summary>
    /// Marks every selected keyframe's thumbnail as dirty and not fully drawn, then asks the view
    /// model to regenerate thumbnails once for the whole batch.
    /// </summary>
    public void RefreshSelectedThumbnails()
    {
      if (!CanRefreshSelectedThumbnails())
        return;

      foreach (var animKeyframe in _vm.EditPaneProps.SelectedKeyframes)
      {
        animKeyframe.ThumbnailIsDirty = true;
        animKeyframe.ThumbnailWasFullyDrawn = false;
      }

      _vm.UpdateThumbnails();
    }

    /// <summary>
    /// Same conditions as CanUpdateSelectedKeyframes.
    /// </summary>
    public bool CanRefreshSelectedThumbnails()
    {
      return !_vm.Playing && !_vm.EditPaneProps.UseRibbonSelection && !_importingKeyFrame && _vm.EditPaneProps.SelectedKeyframes.Count > 0;
    }

    public ICommand AddScreenOverlayGraphicCmd
    {
      get
      {
        if (_addScreenOverlayGraphicCmd == null)
        {
          // The command parameter carries the overlay type and is cast directly to
          // AnimationScreenOverlayType.
          _addScreenOverlayGraphicCmd = new RelayCommand((type) => AddScreenOverlayGraphic((AnimationScreenOverlayType)type), () => CanAddScreenOverlayGraphic());
        }
        return _addScreenOverlayGraphicCmd;
      }
    }

    /// <summary>
    /// The overlay spans startTime to endTime in track seconds. An endTime of NaN means no end was
    /// worked out, which happens when every keyframe is selected.
    /// </summary>
    public async void AddScreenOverlayGraphic(AnimationScreenOverlayType type)
    {
      if (!CanAddScreenOverlayGraphic())
        return;

      ScreenOverlayGraphic screenOverlayGraphic = null;

      double startTime = 0;
      double endTime = double.NaN;

      if(_vm.EditPaneProps.UseRibbonSelection)
      {
        if(_vm.EditPaneProps.SnapOverlayKeys)
        {
          AnimationKeyframe nextKeyframe = null;
          AnimationKeyframe currKeyframe = null;
          // The current time is taken as an absolute value and rounded to milliseconds, to match
          // keyframe track times.
          var time = Math.Round(Math.Abs(_vm.CurrentTime.TotalSeconds), 3);
          // Walks keyframes in order. currKeyframe ends as the last keyframe with a nonzero track
          // time before the current time, and nextKeyframe as the first at or after it. For
          // example, with keyframes at 0, 2, 5 and 8 and a current time of 3.2, the 0 is skipped,
          // curr becomes 2, and next becomes 5.
          foreach (var key in _vm.Keyframes)
          {
            nextKeyframe = key;
            //Skip Estimated Keyframes
            if (key.Keyframe.TrackTime == 0)
              continue;
            if (key.Keyframe.TrackTime >= time)
              break;

            currKeyframe = key;
          }
          
          if(currKeyframe != null)
          {
            startTime = currKeyframe.Keyframe.TrackTime;
            // The 1 ms offset starts the overlay just after the previous keyframe, giving 2.001 to
            // 5 in the example. Past the last keyframe, curr and next are the same keyframe, so
            // start and end both equal its time.
            if (currKeyframe != nextKeyframe)
              startTime += 0.001;
          }
          if (nextKeyframe != null)
            endTime = nextKeyframe.Keyframe.TrackTime;
        }
        else
        {
          // Without snapping the overlay starts at the current time and lasts the append
          // transition time, so 3.2 with a 2 s append gives 3.2 to 5.2.
          startTime = Math.Round(Math.Abs(_vm.CurrentTime.TotalSeconds), 3);
          endTime = Math.Round(startTime + Math.Abs(_vm.AppendTransitionTime.TotalSeconds), 3);
        }
      }
      else
      {
        // When every keyframe is selected this block is skipped, leaving start 0 and end NaN.
        if (_vm.EditPaneProps.SelectedKeyframes.Count != _vm.Keyframes.Count)
        {
          startTime = -1;
          // For each selected keyframe found in the list, the candidate start is 1 ms after the
          // previous keyframe (0 for the first), and the candidate end is its own track time. The
          // earliest start and latest end win; selecting the keyframes at 5 and 8 from 0, 2, 5, 8
          // gives 2.001 to 8.
          for (int i = 0; i < _vm.EditPaneProps.SelectedKeyframes.Count; i++)
          {
            var index = _vm.Keyframes.IndexOf(_vm.EditPaneProps.SelectedKeyframes[i]);
            if (index >= 0)
            {
              var start = index > 0 ? Math.Round(_vm.Keyframes[index - 1].Keyframe.TrackTime + 0.001, 3) : 0;
              if (startTime < 0 || start < startTime)
                startTime = start;



              // When snapping is off and only the first keyframe is selected, its own time would
              // give a zero-length span, so the end becomes the start plus the append transition
              // time.
              var end = !_vm.EditPaneProps.SnapOverlayKeys && index == 0 && _vm.EditPaneProps.SelectedKeyframes.Count == 1 ? Math.Round(startTime + Math.Abs(_vm.AppendTransitionTime.TotalSeconds), 3) : _vm.Keyframes[index].Keyframe.TrackTime;
              if (double.IsNaN(endTime) || end > endTime)
                endTime = end;
            }
          }
          // -1 is a sentinel meaning no selected keyframe was found in the keyframe list.
          if (startTime < 0)
            startTime = 0;
        }
      }

      //Create the screen overlay graphic
      screenOverlayGraphic = await _vm.EditPaneProps.CreateScreenOverlay(type, startTime, endTime);
      // If no overlay was created, nothing is inserted and refresh suppression was never turned
      // on.
      if (screenOverlayGraphic == null)
        return;

      //Insert Graphic

      _vm.EditPaneProps.ScreenOverlayGraphics.Insert(0, screenOverlayGraphic);
      //Ensure the new graphic will be selected
      _vm.EditPaneProps.LastSelectedScreenOverlayGraphic = null;
      //Supress the start time event for others so we arent changing times as we're adding the graphic
      _vm.EditPaneProps.SupressRefreshGraphics = true;
      // Selecting the new graphic triggers EditPaneProps handling while refresh suppression is on.
      _vm.EditPaneProps.SelectedScreenOverlayGraphic = screenOverlayGraphic;
      //Close any edit controls - we're adding a new graphic
      if (_vm.EditPaneProps.IsOverlayEditingText)
        _vm.EditPaneProps.CloseOverlayEditControl();

      // Sizing and the edit control are set up only if the new selection actually took.
      if (_vm.EditPaneProps.SelectedScreenOverlayGraphic != null)
      {
        var info = _vm.CurrentMapView;
        if(info != null && info.ViewerHost != null)
        {
          // For a viewer height of 500, a scale factor of 1.5 and a 1920x1080 resolution, the
          // height is 750 and the width is 750 × 1.778 ≈ 1333.
          var uiCanvaseWidth = info.ViewerHost.ActualHeight * FrameworkApplication.ScaleFactor * (_vm.ResolutionX / (double)_vm.ResolutionY); //Dynamic Width which scales based on View Width over Image Height based on View Aspect Ratio then scaled by the chosen resolution aspect ratio
          var uiCanvaseHeight = info.ViewerHost.ActualHeight * FrameworkApplication.ScaleFactor; // Dynamic Height - Same as View Height

          // The text scales multiply the canvas width and height by the M11 and M22 entries of _m.
          var textScaleX = uiCanvaseWidth * _m.M11;
          var textScaleY = uiCanvaseHeight * _m.M22;

          //Match Image
          _vm.EditPaneProps.SelectedScreenOverlayGraphic.SetupExportSize(_vm.ResolutionX, _vm.ResolutionY);
          _vm.EditPaneProps.SelectedScreenOverlayGraphic.SetupView(textScaleX, textScaleY, _m);
        }

        // The edit control is always opened, but editing is allowed only for text graphics.
        var canEdit = _vm.EditPaneProps.SelectedScreenOverlayGraphic.Graphic is CIMTextGraphicBase;
        _vm.EditPaneProps.OpenOverlayEditControl(true, canEdit);
      }

      // Suppression is lifted only after the graphic is selected, sized and its edit control
      // opened.
      _vm.EditPaneProps.SupressRefreshGraphics = false;
    }

    /// <summary>
    /// Needs at least one keyframe; unlike the update guard, it does not check playback or
    /// selection.
    /// </summary>
    public bool CanAddScreenOverlayGraphic()
    {
      return _vm.Keyframes.Count > 0; 
    }

    public ICommand DeleteScreenOverlayGraphicCmd
    {
      get
      {
        if (_deleteScreenOverlayGraphicCmd == null)
        {
          // The parameter is cast with as, so a parameter that isn't a ScreenOverlayGraphic
          // arrives as null.
          _deleteScreenOverlayGraphicCmd = new RelayCommand((graphic) => DeleteScreenOverlayGraphic(graphic as ScreenOverlayGraphic, false), () => true);
        }
        return _deleteScreenOverlayGraphicCmd;
      }
    }

    public ICommand DeleteSelectedScreenOverlayGraphicCmd
    {
      get
      {
        if (_deleteSelectedScreenOverlayGraphicCmd == null)
        {
          // Deletes whatever is selected at execution time and is enabled only while a graphic is
          // selected.
          _deleteSelectedScreenOverlayGraphicCmd = new RelayCommand(() => DeleteScreenOverlayGraphic(_vm.EditPaneProps.SelectedScreenOverlayGraphic, true), () => _vm.EditPaneProps.SelectedScreenOverlayGraphic != null);
        }
        return _deleteSelectedScreenOverlayGraphicCmd;
      }
    }
  }
}
