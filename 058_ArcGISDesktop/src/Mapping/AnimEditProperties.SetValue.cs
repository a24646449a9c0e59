/*
 * Writes one edited number into an animation keyframe. KeyframeParamType picks the target: camera
 * position, angles, field of view, Z or scale, look-at point, range and time filters, per-layer
 * display, voxel filters and sub-objects, surfaces, exploratory analyses or weather effects.
 * Missing camera, range and time holders are created when needed. Layer, surface, analysis and
 * weather edits change only objects that already exist. Most branches then flag the keyframe
 * thumbnail, and position edits ask the view model _vm to refresh its move handle. Every path ends
 * in _vm.UpdateSplines, except the early NaN returns in the camera branches.
 */
using ArcGIS.Desktop.Core;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Locate;
using ArcGIS.Desktop.Internal.Mapping.Ribbon;
using ArcGIS.Desktop.Mapping;


using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Xml.Linq;

namespace ArcGIS.Desktop.Mapping
{
  internal partial class AnimEditProperties : PropertyChangedBase
  {
    /// <summary>
    /// Stores value in the field that paramType selects on key.Keyframe. Boolean fields get false
    /// from 0 and true from any other number. Enum fields take the number plus 0.1, cast to int. id
    /// is read only by the layer, voxel, surface and analysis cases, which edit the first entry
    /// whose identifier equals it; other cases leave it at its null default. Only the camera cases,
    /// apart from the look-at ones, turn a NaN away. The time cases turn it into an unset endpoint.
    /// </summary>
    private void SetValue(double value, KeyframeParamType paramType, AnimationKeyframe key, string id = null)
    {
      switch (paramType)
      {
        case KeyframeParamType.CameraX:
          // This NaN check returns before the switch ends, so for a rejected number neither the
          // thumbnail flag nor _vm.UpdateSplines runs and the keyframe stays exactly as it was.
          if (double.IsNaN(value))
            return;

          // A keyframe without a camera holder gets one from GetNoneCamera. The inner
          // CIMViewCamera is then created separately, because the holder can exist while its
          // Camera is null.
          if (key.Keyframe.Camera == null)
            key.Keyframe.Camera = GetNoneCamera();

          if (key.Keyframe.Camera.Camera == null)
            key.Keyframe.Camera.Camera = new CIMViewCamera();

          key.Keyframe.Camera.Camera.X = value;

          // Camera edits set ThumbnailIsDirty. Most other cases clear ThumbnailWasFullyDrawn
          // instead, so the two flags are not interchangeable when adding a case.
          key.ThumbnailIsDirty = true;

          // Only the position cases (X, Y, the Z/scale group and the look-at cases) refresh the
          // move handle. The angle, field of view and transition cases do not.
          _vm.UpdateMoveHandle();
          break;
        // Same steps as CameraX: NaN guard, holders created on demand, Y written, thumbnail marked
        // and move handle refreshed.
        case KeyframeParamType.CameraY:
          if (double.IsNaN(value))
            return;

          if (key.Keyframe.Camera == null)
            key.Keyframe.Camera = GetNoneCamera();

          if (key.Keyframe.Camera.Camera == null)
            key.Keyframe.Camera.Camera = new CIMViewCamera();

          key.Keyframe.Camera.Camera.Y = value;

          key.ThumbnailIsDirty = true;

          _vm.UpdateMoveHandle();
          break;
        // The angle cases build missing holders like the position cases but skip UpdateMoveHandle.
        // Roll and Pitch are stored as typed.
        case KeyframeParamType.CameraRoll:
          if (double.IsNaN(value))
            return;

          if (key.Keyframe.Camera == null)
            key.Keyframe.Camera = GetNoneCamera();

          if (key.Keyframe.Camera.Camera == null)
            key.Keyframe.Camera.Camera = new CIMViewCamera();

          key.Keyframe.Camera.Camera.Roll = value;

          key.ThumbnailIsDirty = true;
          break;
        case KeyframeParamType.CameraPitch:
          if (double.IsNaN(value))
            return;

          if (key.Keyframe.Camera == null)
            key.Keyframe.Camera = GetNoneCamera();

          if (key.Keyframe.Camera.Camera == null)
            key.Keyframe.Camera.Camera = new CIMViewCamera();

          key.Keyframe.Camera.Camera.Pitch = value;

          key.ThumbnailIsDirty = true;
          break;
        case KeyframeParamType.CameraHeading:
          if (double.IsNaN(value))
            return;

          if (key.Keyframe.Camera == null)
            key.Keyframe.Camera = GetNoneCamera();

          if (key.Keyframe.Camera.Camera == null)
            key.Keyframe.Camera.Camera = new CIMViewCamera();

          // Heading alone is passed through FromAzimuth before it is stored. Roll and Pitch are
          // not converted. The AnalysisHeading case applies the same conversion to analysis
          // headings.
          key.Keyframe.Camera.Camera.Heading = FromAzimuth(value);

          key.ThumbnailIsDirty = true;
          break;
        case KeyframeParamType.CameraFOV:
          if (double.IsNaN(value))
            return;

          if (key.Keyframe.Camera == null)
            key.Keyframe.Camera = GetNoneCamera();

          // Field of view lives on the outer holder rather than on CIMViewCamera, so no inner
          // camera is created here.
          key.Keyframe.Camera.FieldOfView = value;

          key.ThumbnailIsDirty = true;
          break;
        case KeyframeParamType.CameraZ:
        case KeyframeParamType.CameraScale:
        // Three parameter types share one path. Whether the number is read as a Z or as a scale
        // depends on _vm.MapDefaultViewingMode, not on which of the three was passed.
        case KeyframeParamType.CameraElevation:
          if (double.IsNaN(value))
            return;

          if (key.Keyframe.Camera == null)
            key.Keyframe.Camera = GetNoneCamera();

          if (key.Keyframe.Camera.Camera == null)
            key.Keyframe.Camera.Camera = new CIMViewCamera();

          // A factor of 1 means no proportional change. The later viewport and scale updates are
          // skipped while it stays 1.
          double scaleFactor = 1;

          // In any viewing mode other than Map or MapStereo, the typed number is taken as the camera
          // Z, and the viewport and scale follow Z by the ratio of new to old. Example: Z 1000
          // changed to 2500 gives scaleFactor 2.5, so a 400 by 300 viewport becomes 1000 by 750.
          // When the old Z is 0 there is no ratio, scaleFactor stays 1 and the viewport is left
          // alone.
          if (_vm.MapDefaultViewingMode != MapViewingMode.Map && _vm.MapDefaultViewingMode != MapViewingMode.MapStereo)
          {
            if (key.Keyframe.Camera.Camera.Z != 0)
            {
              // Math.Abs keeps the factor positive when the signs differ. Example: old Z -200 and
              // new value 600 give 3, not -3, so the viewport grows rather than flipping sign.
              scaleFactor = Math.Abs(value / key.Keyframe.Camera.Camera.Z);
            }
            else
            {
              // With no old Z to divide by, the number is also taken as the scale when it is above
              // 1. Otherwise Scale keeps its value until the Z check below.
              if (value > 1)
                key.Keyframe.Camera.Camera.Scale = value;
            }

            // Called before Z is overwritten, so it receives the old and the new Z. Moving it
            // after the assignment would pass the same number twice.
            _vm.UpdateControlPointsForZChange(key.Keyframe.Camera, key.Keyframe.Camera.Camera.Z, value);

            key.Keyframe.Camera.Camera.Z = value;

            if (scaleFactor != 1)
            {
              key.Keyframe.Camera.Camera.ViewportHeight = scaleFactor * key.Keyframe.Camera.Camera.ViewportHeight;
              key.Keyframe.Camera.Camera.ViewportWidth = scaleFactor * key.Keyframe.Camera.Camera.ViewportWidth;
            }

            // A Z at or below zero forces scale 1. Otherwise, when there is a ratio, a scale above
            // 1 follows it. Example: Scale 4000 with Z going from 1000 to 500 gives factor 0.5 and
            // Scale 2000.
            if (key.Keyframe.Camera.Camera.Z <= 0)
              key.Keyframe.Camera.Camera.Scale = 1;
            else if (scaleFactor != 1)
            {
              if (key.Keyframe.Camera.Camera.Scale > 1)
              {
                key.Keyframe.Camera.Camera.Scale = scaleFactor * key.Keyframe.Camera.Camera.Scale;
              }
              else
              {
                // A scale of 1 or less has nothing to multiply, so it takes the new Z instead.
                // Example: Scale 1 with Z going from 100 to 300 gives factor 3 and Scale 300.
                key.Keyframe.Camera.Camera.Scale = key.Keyframe.Camera.Camera.Z;
              }
              // Keeps the scale at 1 or more. Example: Scale 1.5 with Z going from 10 to 2 gives
              // factor 0.2 and Scale 0.3, which is raised to 1.
              if (key.Keyframe.Camera.Camera.Scale < 1)
                key.Keyframe.Camera.Camera.Scale = 1;
            }
          }
          else
          {
            // In Map and MapStereo modes the typed number is the scale. Values below 1, including 0
            // and negatives, change nothing here, though the thumbnail is still marked dirty and
            // the move handle refreshed.
            if (value >= 1)
            {
              // The ratio is new scale over old scale. If the stored scale is 0 the factor stays
              // 1, so only Scale is set and Z and the viewport are left as they were.
              if (key.Keyframe.Camera.Camera.Scale != 0)
                scaleFactor = (value / key.Keyframe.Camera.Camera.Scale);

              key.Keyframe.Camera.Camera.Scale = value;

              if (scaleFactor != 1)
              {
                // The new Z starts as the new scale and is replaced by a proportional Z only when
                // the old Z is above 1. Example: Scale 5000 to 10000 gives factor 2, so Z 300
                // becomes 600; with Z 0.5, Z becomes 10000.
                double newZ = key.Keyframe.Camera.Camera.Scale;
                if (key.Keyframe.Camera.Camera.Z > 1)
                {
                  newZ = scaleFactor * key.Keyframe.Camera.Camera.Z;
                }

                // As in the other mode, the control points are updated while Z still holds its old
                // value, before the assignment below.
                _vm.UpdateControlPointsForZChange(key.Keyframe.Camera, key.Keyframe.Camera.Camera.Z, newZ);

                key.Keyframe.Camera.Camera.Z = newZ;

                // The viewport grows or shrinks by the same factor as the scale. Example: factor 2
                // turns a 400 by 300 viewport into 800 by 600.
                key.Keyframe.Camera.Camera.ViewportHeight = scaleFactor * key.Keyframe.Camera.Camera.ViewportHeight;
                key.Keyframe.Camera.Camera.ViewportWidth = scaleFactor * key.Keyframe.Camera.Camera.ViewportWidth;
              }
            }
          }

          // Reached in both modes even when a map-mode value below 1 changed nothing, so the
          // thumbnail is still flagged.
          key.ThumbnailIsDirty = true;

          _vm.UpdateMoveHandle();
          break;
        case KeyframeParamType.CameraLookAtX:
          // The look-at cases create nothing. They need an existing camera holder and a point from
          // GetLookAtPoint; otherwise the keyframe is left alone, though UpdateSplines still runs.
          if (key.Keyframe.Camera != null)
          {
            WKSPointZ? maybePoint = AnimCopyHelper.GetLookAtPoint(key.Keyframe.Camera, false);
            if (maybePoint.HasValue)
            {
              // WKSPointZ is a value type, as its use in a nullable shows, so point is a copy. The
              // new coordinate reaches the camera only through SetLookAtPoint below.
              WKSPointZ point = maybePoint.Value;
              point.X = value;
              AnimCopyHelper.SetLookAtPoint(key.Keyframe.Camera, point, true);
              // Unlike the other camera cases, the look-at edits clear ThumbnailWasFullyDrawn
              // rather than setting ThumbnailIsDirty.
              key.ThumbnailWasFullyDrawn = false;

              _vm.UpdateMoveHandle();
            }
          }
          break;
        // Same copy, edit and write-back steps as CameraLookAtX, changing Y.
        case KeyframeParamType.CameraLookAtY:
          if (key.Keyframe.Camera != null)
          {
            WKSPointZ? maybePoint = AnimCopyHelper.GetLookAtPoint(key.Keyframe.Camera, false);
            if (maybePoint.HasValue)
            {
              WKSPointZ point = maybePoint.Value;
              point.Y = value;
              AnimCopyHelper.SetLookAtPoint(key.Keyframe.Camera, point, true);
              key.ThumbnailWasFullyDrawn = false;

              _vm.UpdateMoveHandle();
            }
          }
          break;
        // Same copy, edit and write-back steps as CameraLookAtX, changing Z.
        case KeyframeParamType.CameraLookAtZ:
          if (key.Keyframe.Camera != null)
          {
            WKSPointZ? maybePoint = AnimCopyHelper.GetLookAtPoint(key.Keyframe.Camera, false);
            if (maybePoint.HasValue)
            {
              WKSPointZ point = maybePoint.Value;
              point.Z = value;
              AnimCopyHelper.SetLookAtPoint(key.Keyframe.Camera, point, true);
              key.ThumbnailWasFullyDrawn = false;

              _vm.UpdateMoveHandle();
            }
          }
          break;
        // Transition scale sits on the outer holder, so only that holder is created. No
        // move-handle refresh follows.
        case KeyframeParamType.CameraTransitionScale:
          if (double.IsNaN(value))
            return;

          if (key.Keyframe.Camera == null)
            key.Keyframe.Camera = GetNoneCamera();

          key.Keyframe.Camera.TransitionScale = value;

          key.ThumbnailIsDirty = true;
          break;
        case KeyframeParamType.RangeExclusion:
          // The range cases fill a missing holder from GetNoneRange. They have no NaN guard.
          if (key.Keyframe.Range == null)
            key.Keyframe.Range = GetNoneRange();

          // Any non-zero number marks the range as an exclusion; 0 clears it.
          key.Keyframe.Range.IsExclusion = (value != 0);
          key.ThumbnailWasFullyDrawn = false;
          break;
        case KeyframeParamType.RangeRelation:
          if (key.Keyframe.Range == null)
            key.Keyframe.Range = GetNoneRange();

          // Adding 0.1 before the cast absorbs small float error, so 1.96 becomes 2.06 and then 2.
          // The cast truncates toward zero, so -0.5 becomes -0.4 and then 0.
          key.Keyframe.Range.RangeRelation = (RangeRelation)(int)(value + 0.1);
          key.ThumbnailWasFullyDrawn = false;
          break;
        case KeyframeParamType.RangeExcludeMin:
          if (key.Keyframe.Range == null)
            key.Keyframe.Range = GetNoneRange();

          // The relation is rebuilt from two exclude flags. The min flag comes from value and the
          // max flag is read back from the current relation, so editing one side keeps the other.
          key.Keyframe.Range.RangeRelation = EditorKeyframeRangeLayer.RelationFromExcludes((value == 0) ? false : true, EditorKeyframeRangeLayer.RelationExcludesMax(key.Keyframe.Range.RangeRelation));
          key.ThumbnailWasFullyDrawn = false;
          break;
        case KeyframeParamType.RangeExcludeMax:
          if (key.Keyframe.Range == null)
            key.Keyframe.Range = GetNoneRange();

          // Mirror of RangeExcludeMin: the min flag is kept from the current relation and value
          // supplies the max flag.
          key.Keyframe.Range.RangeRelation = EditorKeyframeRangeLayer.RelationFromExcludes(EditorKeyframeRangeLayer.RelationExcludesMin(key.Keyframe.Range.RangeRelation), (value == 0) ? false : true);
          key.ThumbnailWasFullyDrawn = false;
          break;
        case KeyframeParamType.RangeMin:
          if (key.Keyframe.Range == null)
            key.Keyframe.Range = GetNoneRange();

          // A new range gets Max set to NaN, so only Min carries a number after this edit. An
          // existing Range keeps its Max.
          if (key.Keyframe.Range.Range == null)
          {
            key.Keyframe.Range.Range = new CIMRange();
            key.Keyframe.Range.Range.Max = double.NaN;
          }

          key.Keyframe.Range.Range.Min = value;
          key.ThumbnailWasFullyDrawn = false;
          break;
        case KeyframeParamType.RangeMax:
          if (key.Keyframe.Range == null)
            key.Keyframe.Range = GetNoneRange();

          // Mirror of RangeMin: a new range gets Min set to NaN, so only Max carries a number.
          if (key.Keyframe.Range.Range == null)
          {
            key.Keyframe.Range.Range = new CIMRange();
            key.Keyframe.Range.Range.Min = double.NaN;
          }

          key.Keyframe.Range.Range.Max = value;
          key.ThumbnailWasFullyDrawn = false;
          break;
        case KeyframeParamType.TimeMin:
          {
            // A missing time holder is filled from GetNoneTime before the extent is checked.
            if (key.Keyframe.Time == null)
              key.Keyframe.Time = GetNoneTime();

            // A new TimeExtent takes the map's time reference from _vm. Its end is marked
            // unspecified, so only the start set below counts.
            if (key.Keyframe.Time.Time == null)
            {
              key.Keyframe.Time.Time = new TimeExtent();
              key.Keyframe.Time.Time.TimeReference = _vm.GetMapTimeReference();
              key.Keyframe.Time.Time.EndTimeSpecified = false;
            }

            DateTime dateTime;

            try
            {
              // value is read as an OLE Automation date, a day count that DateTime.FromOADate
              // converts. The conversion throws for numbers outside its range.
              dateTime = DateTime.FromOADate(value);
            }
            catch (Exception)
            {
              // If the conversion throws, a negative number pins to DateTime.MinValue and any
              // other number, NaN included since NaN < 0 is false, pins to DateTime.MaxValue.
              if (value < 0)
                dateTime = DateTime.MinValue;
              else
                dateTime = DateTime.MaxValue;
            }

            // The kind is forced to Unspecified. A NaN clears StartTimeSpecified, so the
            // placeholder time stored for it is not treated as set.
            key.Keyframe.Time.Time.StartTime = DateTime.SpecifyKind(dateTime, DateTimeKind.Unspecified);
            key.Keyframe.Time.Time.StartTimeSpecified = (double.IsNaN(value) == false);
            key.ThumbnailWasFullyDrawn = false;
            break;
          }
        case KeyframeParamType.TimeMax:
          {
            // Mirror of TimeMin for the end of the extent. A new extent here marks its start
            // unspecified.
            if (key.Keyframe.Time == null)
              key.Keyframe.Time = GetNoneTime();

            if (key.Keyframe.Time.Time == null)
            {

              key.Keyframe.Time.Time = new TimeExtent();
              key.Keyframe.Time.Time.TimeReference = _vm.GetMapTimeReference();
              key.Keyframe.Time.Time.StartTimeSpecified = false;
            }

            DateTime dateTime;

            try
            {
              // Same OLE Automation conversion as TimeMin, with the same pinning when it throws.
              dateTime = DateTime.FromOADate(value);
            }
            catch (Exception)
            {
              if (value < 0)
                dateTime = DateTime.MinValue;
              else
                dateTime = DateTime.MaxValue;
            }

            key.Keyframe.Time.Time.EndTime = DateTime.SpecifyKind(dateTime, DateTimeKind.Unspecified);
            // A NaN leaves the end marked unspecified, which clears the end bound of the extent.
            key.Keyframe.Time.Time.EndTimeSpecified = (double.IsNaN(value) == false);
            key.ThumbnailWasFullyDrawn = false;
            break;
          }
        case KeyframeParamType.TimeRelation:
          if (key.Keyframe.Time == null)
            key.Keyframe.Time = GetNoneTime();

          // The time relation uses the same plus-0.1 rounding as the other enum fields, and a
          // missing holder is filled first.
          key.Keyframe.Time.TimeRelation = (esriTimeRelation)(int)(value + 0.1);
          key.ThumbnailWasFullyDrawn = false;
          break;
        case KeyframeParamType.LayerVisibility:
          if (key.Keyframe.Layers != null)
          {
            // Picks the first keyframe layer whose LayerURI equals id. With no match nothing
            // changes, but UpdateSplines still runs at the end.
            CIMKeyframeLayer layer = key.Keyframe.Layers.Where(layer => layer.LayerURI == id).FirstOrDefault();

            if (layer != null)
            {
              // Any non-zero number makes the layer visible.
              layer.Visible = (value != 0);
              key.ThumbnailWasFullyDrawn = false;
            }
          }
          break;
        case KeyframeParamType.LayerTransparency:
          if (key.Keyframe.Layers != null)
          {
            CIMKeyframeLayer layer = key.Keyframe.Layers.Where(layer => layer.LayerURI == id).FirstOrDefault();

            if (layer != null)
            {
              // Transparency is stored as typed, unlike the swipe percent below, which is divided
              // by 100.
              layer.Transparency = value;
              key.ThumbnailWasFullyDrawn = false;
            }
          }
          break;
        case KeyframeParamType.LayerSwipeDirection:
          if (key.Keyframe.Layers != null)
          {
            CIMKeyframeLayer layer = key.Keyframe.Layers.Where(layer => layer.LayerURI == id).FirstOrDefault();

            if (layer != null)
            {
              // The swipe direction enum is taken with the same plus-0.1 rounding.
              layer.SwipeDirection = (SwipeDirection)(int)(value + 0.1);
              key.ThumbnailWasFullyDrawn = false;
            }
          }
          break;
        case KeyframeParamType.LayerSwipePercent:
          if (key.Keyframe.Layers != null)
          {
            CIMKeyframeLayer layer = key.Keyframe.Layers.Where(layer => layer.LayerURI == id).FirstOrDefault();

            if (layer != null)
            {
              // Converts a percent to a fraction. Example: 75 is stored as 0.75.
              layer.SwipePercent = value / 100;
              key.ThumbnailWasFullyDrawn = false;
            }
          }
          break;
        case KeyframeParamType.LayerVerticalExaggeration:
          if (key.Keyframe.Layers != null)
          {
            CIMKeyframeLayer layer = key.Keyframe.Layers.Where(layer => layer.LayerURI == id).FirstOrDefault();

            if (layer != null)
            {
              // Vertical exaggeration is stored as typed on the matched layer.
              layer.VerticalExaggeration = value;
              key.ThumbnailWasFullyDrawn = false;
            }
          }
          break;
        case KeyframeParamType.LayerZOffset:
          if (key.Keyframe.Layers != null)
          {
            CIMKeyframeLayer layer = key.Keyframe.Layers.Where(layer => layer.LayerURI == id).FirstOrDefault();

            if (layer != null)
            {
              // Z offset is stored as typed on the matched layer.
              layer.ZOffset = value;
              key.ThumbnailWasFullyDrawn = false;
            }
          }
          break;
        case KeyframeParamType.VoxelFilterEnabled:
          if (key.Keyframe.Layers != null)
          {
            // The as-cast yields null for a keyframe layer that is not a voxel layer, so a
            // matching non-voxel entry is skipped like a missing one.
            CIMKeyframeVoxelLayer layer = key.Keyframe.Layers.Where(layer => layer.LayerURI == id).FirstOrDefault() as CIMKeyframeVoxelLayer;

            if (layer != null)
            {
              // Turning the filter off writes NaN to both bounds. The enable path below tests for
              // NaN to decide which bounds to fill.
              if (value == 0)
              {
                layer.DataFilterMax = double.NaN;
                layer.DataFilterMin = double.NaN;
              }
              else if (double.IsNaN(layer.DataFilterMax) || double.IsNaN(layer.DataFilterMin))
              {
                // These zeros are used if the map, the layer or a stretch renderer cannot be
                // found.
                double dataFilterMax = 0;
                double dataFilterMin = 0;

                // The defaults come from the live map found by _vm.MapURI, searched through its
                // flattened layer list for a URI equal to id.
                var map = MappingModule.Internal.FindMap(_vm.MapURI);
                if (map != null)
                {
                  IEnumerable<Layer> layers = map.GetLayersAsFlattenedList();

                  foreach (Layer l in layers)
                  {
                    if (l.URI != id)
                      continue;

                    // Only a voxel layer whose selected variable profile uses a
                    // CIMVoxelStretchRenderer supplies a color range. Any other layer or renderer
                    // leaves the zeros.
                    CIMVoxelStretchRenderer r = l as VoxelLayer == null ? null : (l as VoxelLayer).SelectedVariableProfile?.Renderer as CIMVoxelStretchRenderer;
                    if (r != null)
                    {
                      dataFilterMax = r.ColorRangeMax;
                      dataFilterMin = r.ColorRangeMin;
                      break;
                    }
                    else
                    {
                      // The loop stops at the first URI match whether or not it yielded a range,
                      // so a later layer with the same URI is never examined.
                      break;
                    }
                  }
                }

                // Only bounds that are NaN are filled. Example: Max 80 and Min NaN with a color
                // range of 10 to 90 give Min 10 while Max stays 80.
                if (double.IsNaN(layer.DataFilterMax))
                  layer.DataFilterMax = dataFilterMax;

                if (double.IsNaN(layer.DataFilterMin))
                  layer.DataFilterMin = dataFilterMin;
              }
              key.ThumbnailWasFullyDrawn = false;
            }
          }
          break;
        case KeyframeParamType.VoxelFilterMax:
          if (key.Keyframe.Layers != null)
          {
            CIMKeyframeVoxelLayer layer = key.Keyframe.Layers.Where(layer => layer.LayerURI == id).FirstOrDefault() as CIMKeyframeVoxelLayer;

            if (layer != null)
            {
              // Sets only the upper bound. The lower bound is not checked against it.
              layer.DataFilterMax = value;
              key.ThumbnailWasFullyDrawn = false;
            }
          }
          break;
        case KeyframeParamType.VoxelFilterMin:
          if (key.Keyframe.Layers != null)
          {
            CIMKeyframeVoxelLayer layer = key.Keyframe.Layers.Where(layer => layer.LayerURI == id).FirstOrDefault() as CIMKeyframeVoxelLayer;

            if (layer != null)
            {
              // Sets only the lower bound. The upper bound is not checked against it.
              layer.DataFilterMin = value;
              key.ThumbnailWasFullyDrawn = false;
            }
          }
          break;
        case KeyframeParamType.VoxelSurfaces:
          if (key.Keyframe.Layers != null)
          {
            CIMKeyframeVoxelLayer layer = key.Keyframe.Layers.Where(layer => layer.LayerURI == id).FirstOrDefault() as CIMKeyframeVoxelLayer;

            if (layer != null)
            {
              // Any non-zero number shows the voxel surface.
              layer.ShowSurface = (value != 0);
              key.ThumbnailWasFullyDrawn = false;
            }
          }
          break;
        case KeyframeParamType.VoxelSurfaceVis:
          if (key.Keyframe.Layers != null)
          {
            CIMKeyframeVoxelLayer layer = key.Keyframe.Layers.Where(layer => layer.LayerURI == id).FirstOrDefault() as CIMKeyframeVoxelLayer;

            // SelectedKeyframesSubPropTarget selects which isosurface is edited. A negative index
            // or one past the end changes nothing. Example: with three isosurfaces, target 3 is
            // skipped.
            if (layer?.Isosurfaces != null && layer.Isosurfaces.Length > SelectedKeyframesSubPropTarget && SelectedKeyframesSubPropTarget >= 0)
            {
              layer.Isosurfaces[SelectedKeyframesSubPropTarget].Visible = (value != 0);
              key.ThumbnailWasFullyDrawn = false;
            }
          }
          break;
        case KeyframeParamType.VoxelSurfaceValue:
          if (key.Keyframe.Layers != null)
          {
            CIMKeyframeVoxelLayer layer = key.Keyframe.Layers.Where(layer => layer.LayerURI == id).FirstOrDefault() as CIMKeyframeVoxelLayer;

            if (layer?.Isosurfaces != null && layer.Isosurfaces.Length > SelectedKeyframesSubPropTarget && SelectedKeyframesSubPropTarget >= 0)
            {
              // Writes the isosurface value at the selected index, guarded by the same index
              // check.
              layer.Isosurfaces[SelectedKeyframesSubPropTarget].Value = value;
              key.ThumbnailWasFullyDrawn = false;
            }
          }
          break;
        case KeyframeParamType.VoxelSectionVis:
          if (key.Keyframe.Layers != null)
          {
            CIMKeyframeVoxelLayer layer = key.Keyframe.Layers.Where(layer => layer.LayerURI == id).FirstOrDefault() as CIMKeyframeVoxelLayer;

            if (layer?.Sections != null && layer.Sections.Length > SelectedKeyframesSubPropTarget && SelectedKeyframesSubPropTarget >= 0)
            {
              // Sections use the same index from SelectedKeyframesSubPropTarget, checked against
              // the Sections array.
              layer.Sections[SelectedKeyframesSubPropTarget].Visible = (value != 0);
              key.ThumbnailWasFullyDrawn = false;
            }
          }
          break;
        case KeyframeParamType.VoxelSectionPos:
          if (key.Keyframe.Layers != null)
          {
            CIMKeyframeVoxelLayer layer = key.Keyframe.Layers.Where(layer => layer.LayerURI == id).FirstOrDefault() as CIMKeyframeVoxelLayer;

            if (layer?.Sections != null && layer.Sections.Length > SelectedKeyframesSubPropTarget && SelectedKeyframesSubPropTarget >= 0)
            {
              // The section position is stored as typed at the selected index.
              layer.Sections[SelectedKeyframesSubPropTarget].Position = value;
              key.ThumbnailWasFullyDrawn = false;
            }
          }
          break;
        case KeyframeParamType.VoxelSectionHeading:
          if (key.Keyframe.Layers != null)
          {
            CIMKeyframeVoxelLayer layer = key.Keyframe.Layers.Where(layer => layer.LayerURI == id).FirstOrDefault() as CIMKeyframeVoxelLayer;

            if (layer?.Sections != null && layer.Sections.Length > SelectedKeyframesSubPropTarget && SelectedKeyframesSubPropTarget >= 0)
            {
              // The section heading is stored as Orientation without the FromAzimuth conversion
              // that the camera and analysis headings get.
              layer.Sections[SelectedKeyframesSubPropTarget].Orientation = value;
              key.ThumbnailWasFullyDrawn = false;
            }
          }
          break;
        case KeyframeParamType.VoxelSectionTilt:
          if (key.Keyframe.Layers != null)
          {
            CIMKeyframeVoxelLayer layer = key.Keyframe.Layers.Where(layer => layer.LayerURI == id).FirstOrDefault() as CIMKeyframeVoxelLayer;

            if (layer?.Sections != null && layer.Sections.Length > SelectedKeyframesSubPropTarget && SelectedKeyframesSubPropTarget >= 0)
            {
              // The section tilt is stored as typed at the selected index.
              layer.Sections[SelectedKeyframesSubPropTarget].Tilt = value;
              key.ThumbnailWasFullyDrawn = false;
            }
          }
          break;
        case KeyframeParamType.VoxelSliceVis:
          if (key.Keyframe.Layers != null)
          {
            CIMKeyframeVoxelLayer layer = key.Keyframe.Layers.Where(layer => layer.LayerURI == id).FirstOrDefault() as CIMKeyframeVoxelLayer;

            // Slices use the same index from SelectedKeyframesSubPropTarget, checked against the
            // Slices array.
            if (layer?.Slices != null && layer.Slices.Length > SelectedKeyframesSubPropTarget && SelectedKeyframesSubPropTarget >= 0)
            {
              layer.Slices[SelectedKeyframesSubPropTarget].Visible = (value != 0);
              key.ThumbnailWasFullyDrawn = false;
            }
          }
          break;
        case KeyframeParamType.VoxelSlicePos:
          if (key.Keyframe.Layers != null)
          {
            CIMKeyframeVoxelLayer layer = key.Keyframe.Layers.Where(layer => layer.LayerURI == id).FirstOrDefault() as CIMKeyframeVoxelLayer;

            if (layer?.Slices != null && layer.Slices.Length > SelectedKeyframesSubPropTarget && SelectedKeyframesSubPropTarget >= 0)
            {
              layer.Slices[SelectedKeyframesSubPropTarget].Position = value;
              key.ThumbnailWasFullyDrawn = false;
            }
          }
          break;
        case KeyframeParamType.VoxelSliceHeading:
          if (key.Keyframe.Layers != null)
          {
            CIMKeyframeVoxelLayer layer = key.Keyframe.Layers.Where(layer => layer.LayerURI == id).FirstOrDefault() as CIMKeyframeVoxelLayer;

            if (layer?.Slices != null && layer.Slices.Length > SelectedKeyframesSubPropTarget && SelectedKeyframesSubPropTarget >= 0)
            {
              // The slice heading is also stored as Orientation without conversion.
              layer.Slices[SelectedKeyframesSubPropTarget].Orientation = value;
              key.ThumbnailWasFullyDrawn = false;
            }
          }
          break;
        case KeyframeParamType.VoxelSliceTilt:
          if (key.Keyframe.Layers != null)
          {
            CIMKeyframeVoxelLayer layer = key.Keyframe.Layers.Where(layer => layer.LayerURI == id).FirstOrDefault() as CIMKeyframeVoxelLayer;

            if (layer?.Slices != null && layer.Slices.Length > SelectedKeyframesSubPropTarget && SelectedKeyframesSubPropTarget >= 0)
            {
              layer.Slices[SelectedKeyframesSubPropTarget].Tilt = value;
              key.ThumbnailWasFullyDrawn = false;
            }
          }
          break;
        case KeyframeParamType.VoxelLockSectVis:
          if (key.Keyframe.Layers != null)
          {
            CIMKeyframeVoxelLayer layer = key.Keyframe.Layers.Where(layer => layer.LayerURI == id).FirstOrDefault() as CIMKeyframeVoxelLayer;

            // Locked sections are indexed by the same SelectedKeyframesSubPropTarget and checked
            // against their own array length.
            if (layer?.LockedSections != null && layer.LockedSections.Length > SelectedKeyframesSubPropTarget && SelectedKeyframesSubPropTarget >= 0)
            {
              layer.LockedSections[SelectedKeyframesSubPropTarget].Visible = (value != 0);
              key.ThumbnailWasFullyDrawn = false;
            }
          }
          break;
        case KeyframeParamType.SurfaceVisibility:
          if (key.Keyframe.Surfaces != null)
          {
            // Surfaces are matched by SurfaceID against id, and the first match is used.
            CIMKeyframeSurface surface = key.Keyframe.Surfaces.Where(surface => surface.SurfaceID == id).FirstOrDefault();

            if (surface != null)
            {
              surface.Visible = (value != 0);
              key.ThumbnailWasFullyDrawn = false;
            }
          }
          break;
        case KeyframeParamType.SurfaceSourceVisibility:
          if (key.Keyframe.Surfaces != null)
          {
            // Here id names the surface, while the source comes from
            // SelectedKeyframesSurfaceSource turned into an identifier by
            // ElevationSourceIdFromName. Both lookups must match.
            string sourceId = ElevationSourceIdFromName(id, SelectedKeyframesSurfaceSource);
            CIMKeyframeSurface surface = key.Keyframe.Surfaces.Where(surface => surface.SurfaceID == id).FirstOrDefault();
            // The null-conditional chain leaves source null when the surface or its BaseSources is
            // missing, so nothing changes.
            CIMKeyframeElevationSource source = surface?.BaseSources?.Where(s => s.SourceID == sourceId).FirstOrDefault();

            if (source != null)
            {
              source.Visible = (value != 0);
              key.ThumbnailWasFullyDrawn = false;
            }
          }
          break;
        case KeyframeParamType.SurfaceSwipeDirection:
          if (key.Keyframe.Surfaces != null)
          {
            CIMKeyframeSurface surface = key.Keyframe.Surfaces.Where(surface => surface.SurfaceID == id).FirstOrDefault();

            if (surface != null)
            {
              // The surface swipe direction uses the same plus-0.1 enum rounding as the layer
              // case.
              surface.SwipeDirection = (SwipeDirection)(int)(value + 0.1);
              key.ThumbnailWasFullyDrawn = false;
            }
          }
          break;
        case KeyframeParamType.SurfaceSwipePercent:
          if (key.Keyframe.Surfaces != null)
          {
            CIMKeyframeSurface surface = key.Keyframe.Surfaces.Where(surface => surface.SurfaceID == id).FirstOrDefault();

            if (surface != null)
            {
              // Percent to fraction as for layers. Example: 40 is stored as 0.4.
              surface.SwipePercent = value / 100;
              key.ThumbnailWasFullyDrawn = false;
            }
          }
          break;
        case KeyframeParamType.SurfaceVerticalExaggeration:
          if (key.Keyframe.Surfaces != null)
          {
            CIMKeyframeSurface surface = key.Keyframe.Surfaces.Where(surface => surface.SurfaceID == id).FirstOrDefault();

            if (surface != null)
            {
              surface.VerticalExaggeration = value;
              key.ThumbnailWasFullyDrawn = false;
            }
          }
          break;
        case KeyframeParamType.AnalysisX:
          if (key.Keyframe.ExploratoryAnalysis != null)
          {
            // Analyses are matched by the string form of Analysis.ID against id, and the first
            // match's definition is used.
            CIMExploratoryAnalysisDefinition analysisDefinition = key.Keyframe.ExploratoryAnalysis.Where(analysis => analysis.Analysis.ID.ToString() == id).Select(analysis => analysis.Analysis).FirstOrDefault();
            
            // The point is a value copy. The edited coordinate takes effect only through
            // SetEAPoint.
            WKSPointZ analysisPoint = AnimCopyHelper.GetEAPoint(analysisDefinition);
            analysisPoint.X = value;
            AnimCopyHelper.SetEAPoint(analysisDefinition, analysisPoint, true);
            key.ThumbnailWasFullyDrawn = false;
          }
          break;
        case KeyframeParamType.AnalysisY:
          if (key.Keyframe.ExploratoryAnalysis != null)
          {
            CIMExploratoryAnalysisDefinition analysisDefinition = key.Keyframe.ExploratoryAnalysis.Where(analysis => analysis.Analysis.ID.ToString() == id).Select(analysis => analysis.Analysis).FirstOrDefault();
            
            WKSPointZ analysisPoint = AnimCopyHelper.GetEAPoint(analysisDefinition);
            analysisPoint.Y = value;
            AnimCopyHelper.SetEAPoint(analysisDefinition, analysisPoint, true);
            key.ThumbnailWasFullyDrawn = false;
          }
          break;
        case KeyframeParamType.AnalysisZ:
          if (key.Keyframe.ExploratoryAnalysis != null)
          {
            CIMExploratoryAnalysisDefinition analysisDefinition = key.Keyframe.ExploratoryAnalysis.Where(analysis => analysis.Analysis.ID.ToString() == id).Select(analysis => analysis.Analysis).FirstOrDefault();
            
            WKSPointZ analysisPoint = AnimCopyHelper.GetEAPoint(analysisDefinition);
            analysisPoint.Z = value;
            AnimCopyHelper.SetEAPoint(analysisDefinition, analysisPoint, true);
            key.ThumbnailWasFullyDrawn = false;
          }
          break;
        case KeyframeParamType.AnalysisTargetX:
          if (key.Keyframe.ExploratoryAnalysis != null)
          {
            CIMExploratoryAnalysisDefinition analysisDefinition = key.Keyframe.ExploratoryAnalysis.Where(analysis => analysis.Analysis.ID.ToString() == id).Select(analysis => analysis.Analysis).FirstOrDefault();

            // The index is checked before use. A List indexer returns a copy of a struct element,
            // so the edited point is assigned back into the list, and the whole list is then
            // handed to SetEAPointList.
            List<WKSPointZ> analysisPoints = AnimCopyHelper.GetEAPointList(analysisDefinition);
            if (analysisPoints.Count > SelectedKeyframesSubPropTarget && SelectedKeyframesSubPropTarget >= 0)
            {
              // Example: with two target points and target 1, only the second point's X changes
              // and the first is written back unchanged.
              WKSPointZ analysisPoint = analysisPoints[SelectedKeyframesSubPropTarget];
              analysisPoint.X = value;
              analysisPoints[SelectedKeyframesSubPropTarget] = analysisPoint;
              AnimCopyHelper.SetEAPointList(analysisDefinition, analysisPoints, true);
              key.ThumbnailWasFullyDrawn = false;
            }
          }
          break;
        case KeyframeParamType.AnalysisTargetY:
          if (key.Keyframe.ExploratoryAnalysis != null)
          {
            CIMExploratoryAnalysisDefinition analysisDefinition = key.Keyframe.ExploratoryAnalysis.Where(analysis => analysis.Analysis.ID.ToString() == id).Select(analysis => analysis.Analysis).FirstOrDefault();

            List<WKSPointZ> analysisPoints = AnimCopyHelper.GetEAPointList(analysisDefinition);
            if (analysisPoints.Count > SelectedKeyframesSubPropTarget && SelectedKeyframesSubPropTarget >= 0)
            {
              WKSPointZ analysisPoint = analysisPoints[SelectedKeyframesSubPropTarget];
              analysisPoint.Y = value;
              analysisPoints[SelectedKeyframesSubPropTarget] = analysisPoint;
              AnimCopyHelper.SetEAPointList(analysisDefinition, analysisPoints, true);
              key.ThumbnailWasFullyDrawn = false;
            }
          }
          break;
        case KeyframeParamType.AnalysisTargetZ:
          if (key.Keyframe.ExploratoryAnalysis != null)
          {
            CIMExploratoryAnalysisDefinition analysisDefinition = key.Keyframe.ExploratoryAnalysis.Where(analysis => analysis.Analysis.ID.ToString() == id).Select(analysis => analysis.Analysis).FirstOrDefault();

            List<WKSPointZ> analysisPoints = AnimCopyHelper.GetEAPointList(analysisDefinition);
            if (analysisPoints.Count > SelectedKeyframesSubPropTarget && SelectedKeyframesSubPropTarget >= 0)
            {
              WKSPointZ analysisPoint = analysisPoints[SelectedKeyframesSubPropTarget];
              analysisPoint.Z = value;
              analysisPoints[SelectedKeyframesSubPropTarget] = analysisPoint;
              AnimCopyHelper.SetEAPointList(analysisDefinition, analysisPoints, true);
              key.ThumbnailWasFullyDrawn = false;
            }
          }
          break;
        case KeyframeParamType.AnalysisHeading:
          if (key.Keyframe.ExploratoryAnalysis != null)
          {
            CIMExploratoryAnalysisDefinition exploratoryAnalysis = key.Keyframe.ExploratoryAnalysis.Where(analysis => analysis.Analysis.ID.ToString() == id).Select(analysis => analysis.Analysis).FirstOrDefault();

            // Heading applies to four definition kinds, each converted through FromAzimuth. Any
            // other kind reaches the break, which leaves the switch without clearing the thumbnail
            // flag; UpdateSplines still runs.
            if (exploratoryAnalysis is CIMViewshedEADefinition)
              (exploratoryAnalysis as CIMViewshedEADefinition).Heading = FromAzimuth(value);
            else if (exploratoryAnalysis is CIMSlicePlaneEADefinition)
              (exploratoryAnalysis as CIMSlicePlaneEADefinition).Heading = FromAzimuth(value);
            else if (exploratoryAnalysis is CIMSliceBoxEADefinition)
              (exploratoryAnalysis as CIMSliceBoxEADefinition).Heading = FromAzimuth(value);
            else if (exploratoryAnalysis is CIMSliceCylinderEADefinition)
              (exploratoryAnalysis as CIMSliceCylinderEADefinition).Heading = FromAzimuth(value);
            else
              break;
            key.ThumbnailWasFullyDrawn = false;
          }
          break;
        case KeyframeParamType.AnalysisPitch:
          if (key.Keyframe.ExploratoryAnalysis != null)
          {
            CIMExploratoryAnalysisDefinition exploratoryAnalysis = key.Keyframe.ExploratoryAnalysis.Where(analysis => analysis.Analysis.ID.ToString() == id).Select(analysis => analysis.Analysis).FirstOrDefault();

            // Pitch is stored without conversion and applies to three kinds. A slice box has no
            // pitch here and falls to the break.
            if (exploratoryAnalysis is CIMViewshedEADefinition)
              (exploratoryAnalysis as CIMViewshedEADefinition).Pitch = value;
            else if (exploratoryAnalysis is CIMSlicePlaneEADefinition)
              (exploratoryAnalysis as CIMSlicePlaneEADefinition).Pitch = value;
            else if (exploratoryAnalysis is CIMSliceCylinderEADefinition)
              (exploratoryAnalysis as CIMSliceCylinderEADefinition).Pitch = value;
            else
              break;
            key.ThumbnailWasFullyDrawn = false;
          }
          break;
        case KeyframeParamType.AnalysisHorizontalAngle:
          if (key.Keyframe.ExploratoryAnalysis != null)
          {
            CIMExploratoryAnalysisDefinition exploratoryAnalysis = key.Keyframe.ExploratoryAnalysis.Where(analysis => analysis.Analysis.ID.ToString() == id).Select(analysis => analysis.Analysis).FirstOrDefault();

            // Horizontal angle applies only to viewshed definitions. Other kinds change nothing.
            if (exploratoryAnalysis is CIMViewshedEADefinition)
            {
              (exploratoryAnalysis as CIMViewshedEADefinition).HorizontalAngle = value;
              key.ThumbnailWasFullyDrawn = false;
            }
          }
          break;
        case KeyframeParamType.AnalysisVerticalAngle:
          if (key.Keyframe.ExploratoryAnalysis != null)
          {
            CIMExploratoryAnalysisDefinition exploratoryAnalysis = key.Keyframe.ExploratoryAnalysis.Where(analysis => analysis.Analysis.ID.ToString() == id).Select(analysis => analysis.Analysis).FirstOrDefault();

            // Vertical angle applies only to viewshed definitions. Other kinds change nothing.
            if (exploratoryAnalysis is CIMViewshedEADefinition)
            {
              (exploratoryAnalysis as CIMViewshedEADefinition).VerticalAngle = value;
              key.ThumbnailWasFullyDrawn = false;
            }
          }
          break;
        case KeyframeParamType.AnalysisMaxDistance:
          if (key.Keyframe.ExploratoryAnalysis != null)
          {
            CIMExploratoryAnalysisDefinition exploratoryAnalysis = key.Keyframe.ExploratoryAnalysis.Where(analysis => analysis.Analysis.ID.ToString() == id).Select(analysis => analysis.Analysis).FirstOrDefault();

            // Maximum distance applies to viewshed, view dome and line-of-sight definitions. Other
            // kinds fall to the break.
            if (exploratoryAnalysis is CIMViewshedEADefinition)
              (exploratoryAnalysis as CIMViewshedEADefinition).MaximumDistance = value;
            else if (exploratoryAnalysis is CIMViewDomeEADefinition)
              (exploratoryAnalysis as CIMViewDomeEADefinition).MaximumDistance = value;
            else if (exploratoryAnalysis is CIMLineOfSightEADefinition)
              (exploratoryAnalysis as CIMLineOfSightEADefinition).MaximumDistance = value;
            else
              break;
            key.ThumbnailWasFullyDrawn = false;
          }
          break;
        case KeyframeParamType.AnalysisMinDistance:
          if (key.Keyframe.ExploratoryAnalysis != null)
          {
            CIMExploratoryAnalysisDefinition exploratoryAnalysis = key.Keyframe.ExploratoryAnalysis.Where(analysis => analysis.Analysis.ID.ToString() == id).Select(analysis => analysis.Analysis).FirstOrDefault();

            // Minimum distance covers the same three kinds as maximum distance.
            if (exploratoryAnalysis is CIMViewshedEADefinition)
              (exploratoryAnalysis as CIMViewshedEADefinition).MinimumDistance = value;
            else if (exploratoryAnalysis is CIMViewDomeEADefinition)
              (exploratoryAnalysis as CIMViewDomeEADefinition).MinimumDistance = value;
            else if (exploratoryAnalysis is CIMLineOfSightEADefinition)
              (exploratoryAnalysis as CIMLineOfSightEADefinition).MinimumDistance = value;
            else
              break;
            key.ThumbnailWasFullyDrawn = false;
          }
          break;
        case KeyframeParamType.AnalysisHeight:
          if (key.Keyframe.ExploratoryAnalysis != null)
          {
            CIMExploratoryAnalysisDefinition exploratoryAnalysis = key.Keyframe.ExploratoryAnalysis.Where(analysis => analysis.Analysis.ID.ToString() == id).Select(analysis => analysis.Analysis).FirstOrDefault();

            // Height applies to slice plane, box and cylinder definitions.
            if (exploratoryAnalysis is CIMSlicePlaneEADefinition)
              (exploratoryAnalysis as CIMSlicePlaneEADefinition).Height = value;
            else if (exploratoryAnalysis is CIMSliceBoxEADefinition)
              (exploratoryAnalysis as CIMSliceBoxEADefinition).Height = value;
            else if (exploratoryAnalysis is CIMSliceCylinderEADefinition)
              (exploratoryAnalysis as CIMSliceCylinderEADefinition).Height = value;
            else
              break;
            key.ThumbnailWasFullyDrawn = false;
          }
          break;
        case KeyframeParamType.AnalysisWidth:
          if (key.Keyframe.ExploratoryAnalysis != null)
          {
            CIMExploratoryAnalysisDefinition exploratoryAnalysis = key.Keyframe.ExploratoryAnalysis.Where(analysis => analysis.Analysis.ID.ToString() == id).Select(analysis => analysis.Analysis).FirstOrDefault();

            // Width covers the same three slice kinds as height.
            if (exploratoryAnalysis is CIMSlicePlaneEADefinition)
              (exploratoryAnalysis as CIMSlicePlaneEADefinition).Width = value;
            else if (exploratoryAnalysis is CIMSliceBoxEADefinition)
              (exploratoryAnalysis as CIMSliceBoxEADefinition).Width = value;
            else if (exploratoryAnalysis is CIMSliceCylinderEADefinition)
              (exploratoryAnalysis as CIMSliceCylinderEADefinition).Width = value;
            else
              break;
            key.ThumbnailWasFullyDrawn = false;
          }
          break;
        case KeyframeParamType.AnalysisDepth:
          if (key.Keyframe.ExploratoryAnalysis != null)
          {
            CIMExploratoryAnalysisDefinition exploratoryAnalysis = key.Keyframe.ExploratoryAnalysis.Where(analysis => analysis.Analysis.ID.ToString() == id).Select(analysis => analysis.Analysis).FirstOrDefault();

            // Depth applies only to slice box definitions.
            if (exploratoryAnalysis is CIMSliceBoxEADefinition)
            {
              (exploratoryAnalysis as CIMSliceBoxEADefinition).Depth = value;
              key.ThumbnailWasFullyDrawn = false;
            }
          }
          break;
        case KeyframeParamType.AnalysisRadius:
          if (key.Keyframe.ExploratoryAnalysis != null)
          {
            CIMExploratoryAnalysisDefinition exploratoryAnalysis = key.Keyframe.ExploratoryAnalysis.Where(analysis => analysis.Analysis.ID.ToString() == id).Select(analysis => analysis.Analysis).FirstOrDefault();

            // Radius applies only to slice sphere definitions.
            if (exploratoryAnalysis is CIMSliceSphereEADefinition)
            {
              (exploratoryAnalysis as CIMSliceSphereEADefinition).Radius = value;
              key.ThumbnailWasFullyDrawn = false;
            }
          }
          break;
        case KeyframeParamType.AnalysisCullDirection:
          if (key.Keyframe.ExploratoryAnalysis != null)
          {
            CIMExploratoryAnalysisDefinition exploratoryAnalysis = key.Keyframe.ExploratoryAnalysis.Where(analysis => analysis.Analysis.ID.ToString() == id).Select(analysis => analysis.Analysis).FirstOrDefault();

            // Cull direction uses the plus-0.1 enum rounding and applies to the four slice kinds,
            // sphere included.
            if (exploratoryAnalysis is CIMSlicePlaneEADefinition)
              (exploratoryAnalysis as CIMSlicePlaneEADefinition).CullDirection = (CullDirection)(int)(value + 0.1);
            else if (exploratoryAnalysis is CIMSliceBoxEADefinition)
              (exploratoryAnalysis as CIMSliceBoxEADefinition).CullDirection = (CullDirection)(int)(value + 0.1);
            else if (exploratoryAnalysis is CIMSliceCylinderEADefinition)
              (exploratoryAnalysis as CIMSliceCylinderEADefinition).CullDirection = (CullDirection)(int)(value + 0.1);
            else if (exploratoryAnalysis is CIMSliceSphereEADefinition)
              (exploratoryAnalysis as CIMSliceSphereEADefinition).CullDirection = (CullDirection)(int)(value + 0.1);
            else
              break;
            key.ThumbnailWasFullyDrawn = false;
          }
          break;
        case KeyframeParamType.WeatherType:
          // The weather cases edit only an effect that already exists; none of them creates one.
          if (key.Keyframe.Weather != null)
          {
            // The mode number is rounded like the other enums. ConvertWeather returns an effect
            // that replaces the stored object, so references to the old effect no longer point at
            // the keyframe's weather.
            WeatherEffectViewModel.WeatherMode mode = (WeatherEffectViewModel.WeatherMode)(int)(value + 0.1);
            key.Keyframe.Weather = AnimCopyHelper.ConvertWeather(key.Keyframe.Weather, mode);

            // Called only after the replacement, when key.Keyframe.Weather already holds the
            // converted effect.
            NotifyTrackEditorWeatherProps();
            key.ThumbnailWasFullyDrawn = false;
          }
          break;
        case KeyframeParamType.WeatherIsActive:
          if (key.Keyframe.Weather != null)
            key.Keyframe.Weather.IsActive = (value != 0);
          break;
        case KeyframeParamType.WeatherCloudBaseElevation:
          if (key.Keyframe.Weather != null)
          {
            // Rounded and clamped to 500 through 2000. Example: 2500 becomes 2000, 120 becomes
            // 500, and 1234.95 becomes 1235.
            int val = Math.Min(2000, Math.Max(500, (int)(value + 0.1)));

            // Written to whichever of the four effect kinds is present. A foggy effect has no
            // cloud base here and stays unchanged.
            if (key.Keyframe.Weather is CIMCloudyWeatherEffect weather)
              weather.CloudBaseElevation = val;
            else if (key.Keyframe.Weather is CIMRainyWeatherEffect weather1)
              weather1.CloudBaseElevation = val;
            else if (key.Keyframe.Weather is CIMSnowyWeatherEffect weather2)
              weather2.CloudBaseElevation = val;
            else if (key.Keyframe.Weather is CIMSunnyWeatherEffect weather3)
              weather3.CloudBaseElevation = val;
          }
          break;
        case KeyframeParamType.WeatherCloudCover:
          if (key.Keyframe.Weather != null)
          {
            // Clamped to 0 through 1. Example: 1.4 becomes 1 and -0.2 becomes 0.
            double val = Math.Min(1, Math.Max(0, value));

            if (key.Keyframe.Weather is CIMCloudyWeatherEffect weather)
              weather.CloudCover = val;
            else if (key.Keyframe.Weather is CIMRainyWeatherEffect weather1)
              weather1.CloudCover = val;
            else if (key.Keyframe.Weather is CIMSnowyWeatherEffect weather2)
              weather2.CloudCover = val;
            else if (key.Keyframe.Weather is CIMSunnyWeatherEffect weather3)
              weather3.CloudCover = val;
          }
          break;
        case KeyframeParamType.WeatherFogStrength:
          if (key.Keyframe.Weather != null)
          {
            // Fog strength applies only to a foggy effect and is clamped to 0 through 1.
            if (key.Keyframe.Weather is CIMFoggyWeatherEffect weather)
              weather.FogStrength = Math.Min(1, Math.Max(0, value));
          }
          break;
        case KeyframeParamType.WeatherPrecipitation:
          if (key.Keyframe.Weather != null)
          {
            // Clamped to 0 through 1 and written only for rainy or snowy effects.
            double val = Math.Min(1, Math.Max(0, value));

            if (key.Keyframe.Weather is CIMRainyWeatherEffect weather1)
              weather1.Precipitation = val;
            else if (key.Keyframe.Weather is CIMSnowyWeatherEffect weather2)
              weather2.Precipitation = val;
          }
          break;
        case KeyframeParamType.WeatherSnowCover:
          if (key.Keyframe.Weather != null)
          {
            // Snow cover is set only on a snowy effect, and any non-zero number turns it on.
            if (key.Keyframe.Weather is CIMSnowyWeatherEffect weather)
              weather.SnowCover = (value != 0);
          }
          break;
        case KeyframeParamType.WeatherWindDirection:
          if (key.Keyframe.Weather != null)
          {
            // Rounded down, then wrapped into 0 through 359. Example: -30 becomes 330 and 725
            // becomes 5.
            int val = (int)Math.Floor(value + 0.1);
            while (val < 0)
              val += 360;
            while (val >= 360)
              val -= 360;

            if (key.Keyframe.Weather is CIMCloudyWeatherEffect weather)
              weather.WindDirection = val;
            else if (key.Keyframe.Weather is CIMRainyWeatherEffect weather1)
              weather1.WindDirection = val;
            else if (key.Keyframe.Weather is CIMSnowyWeatherEffect weather2)
              weather2.WindDirection = val;
            else if (key.Keyframe.Weather is CIMSunnyWeatherEffect weather3)
              weather3.WindDirection = val;
          }
          break;
        case KeyframeParamType.WeatherWindSpeed:
          if (key.Keyframe.Weather != null)
          {
            // Rounded and clamped to 0 through 50. Example: 63 becomes 50.
            int val = Math.Min(50, Math.Max(0, (int)(value + 0.1)));

            if (key.Keyframe.Weather is CIMCloudyWeatherEffect weather)
              weather.WindSpeed = val;
            else if (key.Keyframe.Weather is CIMRainyWeatherEffect weather1)
              weather1.WindSpeed = val;
            else if (key.Keyframe.Weather is CIMSnowyWeatherEffect weather2)
              weather2.WindSpeed = val;
            else if (key.Keyframe.Weather is CIMSunnyWeatherEffect weather3)
              weather3.WindSpeed = val;
          }
          break;
      }

      // Runs after every case, including those that found nothing to edit. Only the camera NaN
      // returns skip it.
      _vm.UpdateSplines();
    }
  }
}
