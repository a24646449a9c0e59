/*
 * Reads one animatable property from an AnimationKeyframe and returns it as a double, so camera,
 * range, time, layer, voxel, surface, exploratory analysis and weather settings all come back
 * through one numeric path. GetValue switches on the KeyframeParamType, walks the CIM keyframe
 * under key.Keyframe, and null-checks each nested object before reading it. Booleans come back as
 * 1 or 0, enums as their integer value and times as OLE Automation dates; anything absent or not
 * applicable leaves double.NaN. Layer, surface and analysis cases find their item by the id
 * argument. List-based voxel and analysis cases also index by the class's
 * SelectedKeyframesSubPropTarget, and the height-like camera cases depend on
 * _vm.MapDefaultViewingMode.
 */
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.DesktopService;
using System;
using System.Linq;

namespace ArcGIS.Desktop.Mapping
{
    internal partial class AnimEditProperties : PropertyChangedBase
    {
        /// <summary>
        /// Returns the value of paramType stored in key, or double.NaN when the keyframe has no
        /// data for it. The id argument picks the layer (by LayerURI), surface (by SurfaceID) or
        /// analysis (by the string form of its ID). The camera, range, time and weather cases never
        /// read id, so callers may leave it at its null default for those. Because every result is
        /// a double, flags and enums are encoded as numbers, so callers must know the encoding used
        /// by each case below.
        /// </summary>
        private double GetValue(KeyframeParamType paramType, AnimationKeyframe key, string id = null)
        {
            // NaN is the "no value" marker. Every branch below assigns result only after its null
            // checks and type tests pass, so any failed check falls through to this value.
            double result = double.NaN;
            // The switch has no default branch. A KeyframeParamType not listed here returns NaN
            // rather than throwing, so adding a new parameter type without a case quietly yields
            // NaN.
            switch (paramType)
            {
                // The X, Y, roll, pitch and heading cases read the inner Camera object. Both the
                // keyframe camera wrapper and its inner Camera must be non-null, or the result
                // stays NaN.
                case KeyframeParamType.CameraX:
                    if (key.Keyframe.Camera != null && key.Keyframe.Camera.Camera != null) result = key.Keyframe.Camera.Camera.X;
                    break;
                case KeyframeParamType.CameraY:
                    if (key.Keyframe.Camera != null && key.Keyframe.Camera.Camera != null) result = key.Keyframe.Camera.Camera.Y;
                    break;
                case KeyframeParamType.CameraRoll:
                    if (key.Keyframe.Camera != null && key.Keyframe.Camera.Camera != null) result = key.Keyframe.Camera.Camera.Roll;
                    break;
                case KeyframeParamType.CameraPitch:
                    if (key.Keyframe.Camera != null && key.Keyframe.Camera.Camera != null) result = key.Keyframe.Camera.Camera.Pitch;
                    break;
                case KeyframeParamType.CameraHeading:
                    // Heading is the only camera angle passed through ToAzimuth before it is
                    // returned. Roll and pitch are returned exactly as stored.
                    if (key.Keyframe.Camera != null && key.Keyframe.Camera.Camera != null) result = ToAzimuth(key.Keyframe.Camera.Camera.Heading);
                    break;
                case KeyframeParamType.CameraFOV:
                    // Field of view lives on the outer keyframe camera rather than the inner
                    // Camera, so only the outer object is checked here. A null inner Camera does
                    // not stop this value from being read.
                    if (key.Keyframe.Camera != null) result = key.Keyframe.Camera.FieldOfView;
                    break;
                // These three parameter types share one branch and return the same number. Which
                // stored field that number comes from depends on the map's viewing mode, checked
                // below.
                case KeyframeParamType.CameraZ:
                case KeyframeParamType.CameraScale:
                case KeyframeParamType.CameraElevation:
                    if (key.Keyframe.Camera != null && key.Keyframe.Camera.Camera != null)
                    {
                        // Map and MapStereo modes report the camera's Scale. Every other viewing
                        // mode reports Z. For example, the same keyframe viewed in a Map-mode view
                        // with Scale 50000 and Z 1200 returns 50000, and in any other mode returns
                        // 1200. The mode comes from _vm at call time, not from the keyframe
                        // itself.
                        if (_vm.MapDefaultViewingMode == ArcGIS.Core.CIM.MapViewingMode.Map || _vm.MapDefaultViewingMode == ArcGIS.Core.CIM.MapViewingMode.MapStereo)
                            result = key.Keyframe.Camera.Camera.Scale;
                        else
                            result = key.Keyframe.Camera.Camera.Z;
                    }
                    break;
                // The three look-at cases each call GetLookAtPoint separately and take one
                // coordinate from its nullable result. A result without a value leaves NaN.
                case KeyframeParamType.CameraLookAtX:
                    if (key.Keyframe.Camera != null)
                    {
                        // The second argument is false in all three look-at cases. Keep it the
                        // same in each so that X, Y and Z are taken from the same computed point.
                        var point = AnimCopyHelper.GetLookAtPoint(key.Keyframe.Camera, false);
                        if (point.HasValue) result = point.Value.X;
                    }
                    break;
                case KeyframeParamType.CameraLookAtY:
                    if (key.Keyframe.Camera != null)
                    {
                        var point = AnimCopyHelper.GetLookAtPoint(key.Keyframe.Camera, false);
                        if (point.HasValue) result = point.Value.Y;
                    }
                    break;
                case KeyframeParamType.CameraLookAtZ:
                    if (key.Keyframe.Camera != null)
                    {
                        var point = AnimCopyHelper.GetLookAtPoint(key.Keyframe.Camera, false);
                        if (point.HasValue) result = point.Value.Z;
                    }
                    break;
                // TransitionScale needs only the outer keyframe camera, as field of view does.
                case KeyframeParamType.CameraTransitionScale:
                    if (key.Keyframe.Camera != null)
                        result = key.Keyframe.Camera.TransitionScale;
                    break;

                // Range values come from key.Keyframe.Range. The exclusion flag is returned as 1
                // for true and 0 for false.
                case KeyframeParamType.RangeExclusion:
                    if (key.Keyframe.Range != null)
                        result = key.Keyframe.Range.IsExclusion ? 1 : 0;
                    break;
                // The range relation enum is returned as its underlying integer, so callers must
                // convert it back with the same enum type.
                case KeyframeParamType.RangeRelation:
                    if (key.Keyframe.Range != null)
                        result = (int)key.Keyframe.Range.RangeRelation;
                    break;
                // The exclude-min and exclude-max flags are not stored directly. They are derived
                // from RangeRelation through EditorKeyframeRangeLayer helpers and then returned as
                // 1 or 0.
                case KeyframeParamType.RangeExcludeMin:
                    if (key.Keyframe.Range != null)
                        result = EditorKeyframeRangeLayer.RelationExcludesMin(key.Keyframe.Range.RangeRelation) ? 1 : 0;
                    break;
                case KeyframeParamType.RangeExcludeMax:
                    if (key.Keyframe.Range != null)
                        result = EditorKeyframeRangeLayer.RelationExcludesMax(key.Keyframe.Range.RangeRelation) ? 1 : 0;
                    break;
                // Min and max need the nested Range object as well as the keyframe range wrapper.
                // A wrapper without a Range leaves NaN.
                case KeyframeParamType.RangeMin:
                    if (key.Keyframe.Range != null && key.Keyframe.Range.Range != null)
                        result = key.Keyframe.Range.Range.Min;
                    break;
                case KeyframeParamType.RangeMax:
                    if (key.Keyframe.Range != null && key.Keyframe.Range.Range != null)
                        result = key.Keyframe.Range.Range.Max;
                    break;

                // The start time is reported only when StartTimeSpecified is set. An unspecified
                // start returns NaN, not a default date, even if StartTime holds some value.
                case KeyframeParamType.TimeMin:
                    if (key.Keyframe.Time != null && key.Keyframe.Time.Time != null && key.Keyframe.Time.Time.StartTimeSpecified)
                    {
                        // ToOADate throws when the DateTime cannot be expressed as an OLE
                        // Automation date. The catch keeps the call from failing.
                        try
                        {
                            result = key.Keyframe.Time.Time.StartTime.ToOADate();
                        }
                        catch (Exception)
                        {
                            // If the conversion fails, the start falls back to the OLE Automation
                            // value of DateTime.MinValue, the lowest end of the DateTime range.
                            result = DateTime.MinValue.ToOADate();
                        }
                    }
                    break;
                case KeyframeParamType.TimeMax:
                    // The end time follows the same rule as the start: it is returned only when
                    // EndTimeSpecified is set, otherwise NaN.
                    if (key.Keyframe.Time != null && key.Keyframe.Time.Time != null && key.Keyframe.Time.Time.EndTimeSpecified)
                    {
                        try
                        {
                            result = key.Keyframe.Time.Time.EndTime.ToOADate();
                        }
                        catch (Exception)
                        {
                            // If the end-time conversion fails, it falls back to DateTime.MaxValue
                            // instead, so a failed end maps to the top of the range.
                            result = DateTime.MaxValue.ToOADate();
                        }
                    }
                    break;
                // TimeRelation needs only the keyframe's Time wrapper, not the inner Time object,
                // and comes back as the integer value of its enum.
                case KeyframeParamType.TimeRelation:
                    if (key.Keyframe.Time != null)
                        result = (int)key.Keyframe.Time.TimeRelation;
                    break;

                // Layer cases search key.Keyframe.Layers for the first entry whose LayerURI equals
                // id. If two entries share a URI, only the first is read. No match leaves NaN.
                case KeyframeParamType.LayerVisibility:
                    if (key.Keyframe.Layers != null)
                    {
                        var layerKey = key.Keyframe.Layers.Where(layer => layer.LayerURI == id).FirstOrDefault();
                        if (layerKey != null)
                        {
                            result = layerKey.Visible ? 1 : 0;
                        }
                    }
                    break;
                case KeyframeParamType.LayerTransparency:
                    if (key.Keyframe.Layers != null)
                    {
                        var layerKey = key.Keyframe.Layers.Where(layer => layer.LayerURI == id).FirstOrDefault();
                        if (layerKey != null)
                        {
                            // Transparency is returned as stored, without the percentage scaling
                            // applied to swipe percent below.
                            result = layerKey.Transparency;
                        }
                    }
                    break;
                case KeyframeParamType.LayerSwipeDirection:
                    if (key.Keyframe.Layers != null)
                    {
                        var layerKey = key.Keyframe.Layers.Where(layer => layer.LayerURI == id).FirstOrDefault();
                        if (layerKey != null)
                        {
                            // The swipe direction enum is returned as its integer value.
                            result = (int)layerKey.SwipeDirection;
                        }
                    }
                    break;
                case KeyframeParamType.LayerSwipePercent:
                    if (key.Keyframe.Layers != null)
                    {
                        var layerKey = key.Keyframe.Layers.Where(layer => layer.LayerURI == id).FirstOrDefault();
                        if (layerKey != null)
                        {
                            // Swipe percent is multiplied by 100 before it is returned. A stored
                            // 0.25 is reported as 25, so anything writing the value back must
                            // divide by 100 again.
                            result = layerKey.SwipePercent * 100;
                        }
                    }
                    break;
                case KeyframeParamType.LayerVerticalExaggeration:
                    if (key.Keyframe.Layers != null)
                    {
                        var layerKey = key.Keyframe.Layers.Where(layer => layer.LayerURI == id).FirstOrDefault();
                        if (layerKey != null)
                        {
                            // Vertical exaggeration is returned unchanged from the layer keyframe.
                            result = layerKey.VerticalExaggeration;
                        }
                    }
                    break;

                case KeyframeParamType.LayerZOffset:
                    if (key.Keyframe.Layers != null)
                    {
                        var layerKey = key.Keyframe.Layers.Where(layer => layer.LayerURI == id).FirstOrDefault();
                        if (layerKey != null)
                        {
                            // The Z offset is returned unchanged from the layer keyframe.
                            result = layerKey.ZOffset;
                        }
                    }
                    break;
                // Voxel cases use the same LayerURI lookup as the layer cases, then cast the match
                // to CIMKeyframeVoxelLayer.
                case KeyframeParamType.VoxelFilterEnabled:
                    if (key.Keyframe.Layers != null)
                    {
                        // The `as` cast returns null when the matched layer keyframe is not a
                        // voxel layer, so a non-voxel layer gives NaN here rather than an
                        // exception.
                        var voxelKey = key.Keyframe.Layers.Where(layer => layer.LayerURI == id).FirstOrDefault() as ArcGIS.Core.CIM.CIMKeyframeVoxelLayer;
                        if (voxelKey != null)
                        {
                            // The filter counts as enabled only when both bounds are numbers. For
                            // example, DataFilterMin 5 and DataFilterMax NaN returns 0, while 5
                            // and 40 returns 1.
                            result = double.IsNaN(voxelKey.DataFilterMin) || double.IsNaN(voxelKey.DataFilterMax) ? 0 : 1;
                        }
                    }
                    break;
                case KeyframeParamType.VoxelFilterMax:
                    if (key.Keyframe.Layers != null)
                    {
                        var voxelKey = key.Keyframe.Layers.Where(layer => layer.LayerURI == id).FirstOrDefault() as ArcGIS.Core.CIM.CIMKeyframeVoxelLayer;
                        if (voxelKey != null)
                        {
                            // The filter bounds are returned raw, so a disabled filter bound comes
                            // back as NaN. That is the same value used for "no data".
                            result = voxelKey.DataFilterMax;
                        }
                    }
                    break;
                case KeyframeParamType.VoxelFilterMin:
                    if (key.Keyframe.Layers != null)
                    {
                        var voxelKey = key.Keyframe.Layers.Where(layer => layer.LayerURI == id).FirstOrDefault() as ArcGIS.Core.CIM.CIMKeyframeVoxelLayer;
                        if (voxelKey != null)
                        {
                            result = voxelKey.DataFilterMin;
                        }
                    }
                    break;
                case KeyframeParamType.VoxelSurfaces:
                    if (key.Keyframe.Layers != null)
                    {
                        var voxelKey = key.Keyframe.Layers.Where(layer => layer.LayerURI == id).FirstOrDefault() as ArcGIS.Core.CIM.CIMKeyframeVoxelLayer;
                        if (voxelKey != null)
                        {
                            // Only an explicit false maps to 0; every other value of ShowSurface
                            // maps to 1.
                            result = voxelKey.ShowSurface == false ? 0 : 1;
                        }
                    }
                    break;
                case KeyframeParamType.VoxelSurfaceVis:
                    if (key.Keyframe.Layers != null)
                    {
                        var voxelKey = key.Keyframe.Layers.Where(layer => layer.LayerURI == id).FirstOrDefault() as ArcGIS.Core.CIM.CIMKeyframeVoxelLayer;
                        // Isosurface cases pick one entry by SelectedKeyframesSubPropTarget, and
                        // the index is checked on both sides before use. For example, with 3
                        // isosurfaces, index 2 is read, while index 3 or -1 leaves NaN.
                        if (voxelKey?.Isosurfaces is not null && voxelKey.Isosurfaces.Length > SelectedKeyframesSubPropTarget && SelectedKeyframesSubPropTarget >= 0)
                        {
                            result = voxelKey.Isosurfaces[SelectedKeyframesSubPropTarget].Visible == false ? 0 : 1;
                        }
                    }
                    break;
                case KeyframeParamType.VoxelSurfaceValue:
                    if (key.Keyframe.Layers != null)
                    {
                        var voxelKey = key.Keyframe.Layers.Where(layer => layer.LayerURI == id).FirstOrDefault() as ArcGIS.Core.CIM.CIMKeyframeVoxelLayer;
                        if (voxelKey?.Isosurfaces is not null && voxelKey.Isosurfaces.Length > SelectedKeyframesSubPropTarget && SelectedKeyframesSubPropTarget >= 0)
                        {
                            // The isosurface value uses the same index and bounds check as
                            // isosurface visibility.
                            result = voxelKey.Isosurfaces[SelectedKeyframesSubPropTarget].Value;
                        }
                    }
                    break;
                case KeyframeParamType.VoxelSectionVis:
                    if (key.Keyframe.Layers != null)
                    {
                        var voxelKey = key.Keyframe.Layers.Where(layer => layer.LayerURI == id).FirstOrDefault() as ArcGIS.Core.CIM.CIMKeyframeVoxelLayer;
                        // Section cases index key.Keyframe voxel Sections with the same
                        // SelectedKeyframesSubPropTarget and the same two-sided bounds check.
                        if (voxelKey?.Sections is not null && voxelKey.Sections.Length > SelectedKeyframesSubPropTarget && SelectedKeyframesSubPropTarget >= 0)
                        {
                            result = voxelKey.Sections[SelectedKeyframesSubPropTarget].Visible == false ? 0 : 1;
                        }
                    }
                    break;
                case KeyframeParamType.VoxelSectionPos:
                    if (key.Keyframe.Layers != null)
                    {
                        var voxelKey = key.Keyframe.Layers.Where(layer => layer.LayerURI == id).FirstOrDefault() as ArcGIS.Core.CIM.CIMKeyframeVoxelLayer;
                        if (voxelKey?.Sections is not null && voxelKey.Sections.Length > SelectedKeyframesSubPropTarget && SelectedKeyframesSubPropTarget >= 0)
                        {
                            // Section position is returned as stored.
                            result = voxelKey.Sections[SelectedKeyframesSubPropTarget].Position;
                        }
                    }
                    break;
                case KeyframeParamType.VoxelSectionHeading:
                    if (key.Keyframe.Layers != null)
                    {
                        var voxelKey = key.Keyframe.Layers.Where(layer => layer.LayerURI == id).FirstOrDefault() as ArcGIS.Core.CIM.CIMKeyframeVoxelLayer;
                        if (voxelKey?.Sections is not null && voxelKey.Sections.Length > SelectedKeyframesSubPropTarget && SelectedKeyframesSubPropTarget >= 0)
                        {
                            // Section heading reads Orientation directly. Unlike the camera and
                            // analysis headings, it is not passed through ToAzimuth.
                            result = voxelKey.Sections[SelectedKeyframesSubPropTarget].Orientation;
                        }
                    }
                    break;
                case KeyframeParamType.VoxelSectionTilt:
                    if (key.Keyframe.Layers != null)
                    {
                        var voxelKey = key.Keyframe.Layers.Where(layer => layer.LayerURI == id).FirstOrDefault() as ArcGIS.Core.CIM.CIMKeyframeVoxelLayer;
                        if (voxelKey?.Sections is not null && voxelKey.Sections.Length > SelectedKeyframesSubPropTarget && SelectedKeyframesSubPropTarget >= 0)
                        {
                            // Section tilt is returned as stored.
                            result = voxelKey.Sections[SelectedKeyframesSubPropTarget].Tilt;
                        }
                    }
                    break;
                case KeyframeParamType.VoxelSliceVis:
                    if (key.Keyframe.Layers != null)
                    {
                        var voxelKey = key.Keyframe.Layers.Where(layer => layer.LayerURI == id).FirstOrDefault() as ArcGIS.Core.CIM.CIMKeyframeVoxelLayer;
                        if (voxelKey?.Slices is not null && voxelKey.Slices.Length > SelectedKeyframesSubPropTarget && SelectedKeyframesSubPropTarget >= 0)
                        {
                            // Slice cases mirror the section cases but index the Slices array. An
                            // index valid for Sections may still be out of range here and give
                            // NaN.
                            result = voxelKey.Slices[SelectedKeyframesSubPropTarget].Visible == false ? 0 : 1;
                        }
                    }
                    break;
                case KeyframeParamType.VoxelSlicePos:
                    if (key.Keyframe.Layers != null)
                    {
                        var voxelKey = key.Keyframe.Layers.Where(layer => layer.LayerURI == id).FirstOrDefault() as ArcGIS.Core.CIM.CIMKeyframeVoxelLayer;
                        if (voxelKey?.Slices is not null && voxelKey.Slices.Length > SelectedKeyframesSubPropTarget && SelectedKeyframesSubPropTarget >= 0)
                        {
                            result = voxelKey.Slices[SelectedKeyframesSubPropTarget].Position;
                        }
                    }
                    break;
                case KeyframeParamType.VoxelSliceHeading:
                    if (key.Keyframe.Layers != null)
                    {
                        var voxelKey = key.Keyframe.Layers.Where(layer => layer.LayerURI == id).FirstOrDefault() as ArcGIS.Core.CIM.CIMKeyframeVoxelLayer;
                        if (voxelKey?.Slices is not null && voxelKey.Slices.Length > SelectedKeyframesSubPropTarget && SelectedKeyframesSubPropTarget >= 0)
                        {
                            // Slice heading also reads Orientation without ToAzimuth.
                            result = voxelKey.Slices[SelectedKeyframesSubPropTarget].Orientation;
                        }
                    }
                    break;
                case KeyframeParamType.VoxelSliceTilt:
                    if (key.Keyframe.Layers != null)
                    {
                        var voxelKey = key.Keyframe.Layers.Where(layer => layer.LayerURI == id).FirstOrDefault() as ArcGIS.Core.CIM.CIMKeyframeVoxelLayer;
                        if (voxelKey?.Slices is not null && voxelKey.Slices.Length > SelectedKeyframesSubPropTarget && SelectedKeyframesSubPropTarget >= 0)
                        {
                            result = voxelKey.Slices[SelectedKeyframesSubPropTarget].Tilt;
                        }
                    }
                    break;
                // Only visibility is read for locked sections. As with the other voxel flags, an
                // explicit false gives 0 and anything else gives 1.
                case KeyframeParamType.VoxelLockSectVis:
                    if (key.Keyframe.Layers != null)
                    {
                        var voxelKey = key.Keyframe.Layers.Where(layer => layer.LayerURI == id).FirstOrDefault() as ArcGIS.Core.CIM.CIMKeyframeVoxelLayer;
                        if (voxelKey?.LockedSections is not null && voxelKey.LockedSections.Length > SelectedKeyframesSubPropTarget && SelectedKeyframesSubPropTarget >= 0)
                        {
                            result = voxelKey.LockedSections[SelectedKeyframesSubPropTarget].Visible == false ? 0 : 1;
                        }
                    }
                    break;

                // Surface cases search key.Keyframe.Surfaces for the first entry whose SurfaceID
                // equals id. No match leaves NaN.
                case KeyframeParamType.SurfaceVisibility:
                    if (key.Keyframe.Surfaces != null)
                    {
                        var surfKey = key.Keyframe.Surfaces.Where(surface => surface.SurfaceID == id).FirstOrDefault();
                        if (surfKey != null)
                        {
                            result = surfKey.Visible ? 1 : 0;
                        }
                    }
                    break;
                case KeyframeParamType.SurfaceSourceVisibility:
                    if (key.Keyframe.Surfaces != null)
                    {
                        // The source id is worked out from id and SelectedKeyframesSurfaceSource
                        // before the surface is looked up. So it is computed even when no surface
                        // matches.
                        var sourceId = ElevationSourceIdFromName(id, SelectedKeyframesSurfaceSource);
                        var surfKey = key.Keyframe.Surfaces.Where(surface => surface.SurfaceID == id).FirstOrDefault();
                        // The null-conditional chain makes a missing surface, a null BaseSources
                        // or no source with a matching SourceID all end in a null sourceKey and
                        // therefore NaN.
                        var sourceKey = surfKey?.BaseSources?.Where(s => s.SourceID == sourceId)?.FirstOrDefault();
                        if (sourceKey != null)
                        {
                            result = sourceKey.Visible ? 1 : 0;
                        }
                    }
                    break;
                case KeyframeParamType.SurfaceSwipeDirection:
                    if (key.Keyframe.Surfaces != null)
                    {
                        var surfKey = key.Keyframe.Surfaces.Where(surface => surface.SurfaceID == id).FirstOrDefault();
                        if (surfKey != null)
                        {
                            // The surface swipe direction enum is returned as its integer value.
                            result = (int)surfKey.SwipeDirection;
                        }
                    }
                    break;
                case KeyframeParamType.SurfaceSwipePercent:
                    if (key.Keyframe.Surfaces != null)
                    {
                        var surfKey = key.Keyframe.Surfaces.Where(surface => surface.SurfaceID == id).FirstOrDefault();
                        if (surfKey != null)
                        {
                            // Surface swipe percent is scaled by 100 in the same way as the layer
                            // case, so a stored 0.5 is reported as 50.
                            result = surfKey.SwipePercent * 100;
                        }
                    }
                    break;
                case KeyframeParamType.SurfaceVerticalExaggeration:
                    if (key.Keyframe.Surfaces != null)
                    {
                        var surfKey = key.Keyframe.Surfaces.Where(surface => surface.SurfaceID == id).FirstOrDefault();
                        if (surfKey != null)
                        {
                            result = surfKey.VerticalExaggeration;
                        }
                    }
                    break;

                // Analysis cases match each entry's Analysis.ID, converted with ToString, against
                // id and keep the first matching Analysis definition.
                case KeyframeParamType.AnalysisX:
                    if (key.Keyframe.ExploratoryAnalysis != null)
                    {
                        var eaKey = key.Keyframe.ExploratoryAnalysis.Where(analysis => analysis.Analysis.ID.ToString() == id).Select(analysis => analysis.Analysis).FirstOrDefault();
                        // eaKey is passed to GetEAPoint as is, including null when no analysis
                        // matches. The result here is taken directly from GetEAPoint's X without a
                        // NaN guard.
                        result = AnimCopyHelper.GetEAPoint(eaKey).X;
                    }
                    break;
                case KeyframeParamType.AnalysisY:
                    if (key.Keyframe.ExploratoryAnalysis != null)
                    {
                        var eaKey = key.Keyframe.ExploratoryAnalysis.Where(analysis => analysis.Analysis.ID.ToString() == id).Select(analysis => analysis.Analysis).FirstOrDefault();
                        result = AnimCopyHelper.GetEAPoint(eaKey).Y;
                    }
                    break;
                case KeyframeParamType.AnalysisZ:
                    if (key.Keyframe.ExploratoryAnalysis != null)
                    {
                        var eaKey = key.Keyframe.ExploratoryAnalysis.Where(analysis => analysis.Analysis.ID.ToString() == id).Select(analysis => analysis.Analysis).FirstOrDefault();
                        result = AnimCopyHelper.GetEAPoint(eaKey).Z;
                    }
                    break;
                case KeyframeParamType.AnalysisTargetX:
                    if (key.Keyframe.ExploratoryAnalysis != null)
                    {
                        var eaKey = key.Keyframe.ExploratoryAnalysis.Where(analysis => analysis.Analysis.ID.ToString() == id).Select(analysis => analysis.Analysis).FirstOrDefault();
                        // Target cases fetch the analysis's point list and pick one point by
                        // SelectedKeyframesSubPropTarget.
                        var eapKeys = AnimCopyHelper.GetEAPointList(eaKey);
                        // Two-sided bounds check on the target index. For example, with 2 target
                        // points, index 1 reads the second point and index 2 leaves NaN.
                        if (eapKeys.Count > SelectedKeyframesSubPropTarget && SelectedKeyframesSubPropTarget >= 0)
                        {
                            result = eapKeys[SelectedKeyframesSubPropTarget].X;
                        }
                    }
                    break;
                case KeyframeParamType.AnalysisTargetY:
                    if (key.Keyframe.ExploratoryAnalysis != null)
                    {
                        var eaKey = key.Keyframe.ExploratoryAnalysis.Where(analysis => analysis.Analysis.ID.ToString() == id).Select(analysis => analysis.Analysis).FirstOrDefault();
                        var eapKeys = AnimCopyHelper.GetEAPointList(eaKey);
                        if (eapKeys.Count > SelectedKeyframesSubPropTarget && SelectedKeyframesSubPropTarget >= 0)
                        {
                            result = eapKeys[SelectedKeyframesSubPropTarget].Y;
                        }
                    }
                    break;
                case KeyframeParamType.AnalysisTargetZ:
                    if (key.Keyframe.ExploratoryAnalysis != null)
                    {
                        var eaKey = key.Keyframe.ExploratoryAnalysis.Where(analysis => analysis.Analysis.ID.ToString() == id).Select(analysis => analysis.Analysis).FirstOrDefault();
                        var eapKeys = AnimCopyHelper.GetEAPointList(eaKey);
                        if (eapKeys.Count > SelectedKeyframesSubPropTarget && SelectedKeyframesSubPropTarget >= 0)
                        {
                            result = eapKeys[SelectedKeyframesSubPropTarget].Z;
                        }
                    }
                    break;
                // Heading exists for viewshed, slice plane, slice box and slice cylinder
                // definitions, and each is passed through ToAzimuth. Any other analysis type, such
                // as a slice sphere, leaves NaN.
                case KeyframeParamType.AnalysisHeading:
                    if (key.Keyframe.ExploratoryAnalysis != null)
                    {
                        var eaKey = key.Keyframe.ExploratoryAnalysis.Where(analysis => analysis.Analysis.ID.ToString() == id).Select(analysis => analysis.Analysis).FirstOrDefault();
                        if (eaKey is ArcGIS.Core.CIM.CIMViewshedEADefinition)
                            result = ToAzimuth((eaKey as ArcGIS.Core.CIM.CIMViewshedEADefinition).Heading);
                        else if (eaKey is ArcGIS.Core.CIM.CIMSlicePlaneEADefinition)
                            result = ToAzimuth((eaKey as ArcGIS.Core.CIM.CIMSlicePlaneEADefinition).Heading);
                        else if (eaKey is ArcGIS.Core.CIM.CIMSliceBoxEADefinition)
                            result = ToAzimuth((eaKey as ArcGIS.Core.CIM.CIMSliceBoxEADefinition).Heading);
                        else if (eaKey is ArcGIS.Core.CIM.CIMSliceCylinderEADefinition)
                            result = ToAzimuth((eaKey as ArcGIS.Core.CIM.CIMSliceCylinderEADefinition).Heading);
                    }
                    break;
                // Pitch exists only for viewshed, slice plane and slice cylinder definitions. A
                // slice box has a heading but no pitch here, so it returns NaN.
                case KeyframeParamType.AnalysisPitch:
                    if (key.Keyframe.ExploratoryAnalysis != null)
                    {
                        var eaKey = key.Keyframe.ExploratoryAnalysis.Where(analysis => analysis.Analysis.ID.ToString() == id).Select(analysis => analysis.Analysis).FirstOrDefault();
                        if (eaKey is ArcGIS.Core.CIM.CIMViewshedEADefinition)
                            result = (eaKey as ArcGIS.Core.CIM.CIMViewshedEADefinition).Pitch;
                        else if (eaKey is ArcGIS.Core.CIM.CIMSlicePlaneEADefinition)
                            result = (eaKey as ArcGIS.Core.CIM.CIMSlicePlaneEADefinition).Pitch;
                        else if (eaKey is ArcGIS.Core.CIM.CIMSliceCylinderEADefinition)
                            result = (eaKey as ArcGIS.Core.CIM.CIMSliceCylinderEADefinition).Pitch;
                    }
                    break;
                // Horizontal and vertical view angles are read only from viewshed definitions.
                case KeyframeParamType.AnalysisHorizontalAngle:
                    if (key.Keyframe.ExploratoryAnalysis != null)
                    {
                        var eaKey = key.Keyframe.ExploratoryAnalysis.Where(analysis => analysis.Analysis.ID.ToString() == id).Select(analysis => analysis.Analysis).FirstOrDefault();
                        if (eaKey is ArcGIS.Core.CIM.CIMViewshedEADefinition)
                            result = (eaKey as ArcGIS.Core.CIM.CIMViewshedEADefinition).HorizontalAngle;
                    }
                    break;
                case KeyframeParamType.AnalysisVerticalAngle:
                    if (key.Keyframe.ExploratoryAnalysis != null)
                    {
                        var eaKey = key.Keyframe.ExploratoryAnalysis.Where(analysis => analysis.Analysis.ID.ToString() == id).Select(analysis => analysis.Analysis).FirstOrDefault();
                        if (eaKey is ArcGIS.Core.CIM.CIMViewshedEADefinition)
                            result = (eaKey as ArcGIS.Core.CIM.CIMViewshedEADefinition).VerticalAngle;
                    }
                    break;
                // Maximum and minimum distance are read from viewshed, view dome and line-of-sight
                // definitions. Other analysis types leave NaN.
                case KeyframeParamType.AnalysisMaxDistance:
                    if (key.Keyframe.ExploratoryAnalysis != null)
                    {
                        var eaKey = key.Keyframe.ExploratoryAnalysis.Where(analysis => analysis.Analysis.ID.ToString() == id).Select(analysis => analysis.Analysis).FirstOrDefault();
                        if (eaKey is ArcGIS.Core.CIM.CIMViewshedEADefinition)
                            result = (eaKey as ArcGIS.Core.CIM.CIMViewshedEADefinition).MaximumDistance;
                        else if (eaKey is ArcGIS.Core.CIM.CIMViewDomeEADefinition)
                            result = (eaKey as ArcGIS.Core.CIM.CIMViewDomeEADefinition).MaximumDistance;
                        else if (eaKey is ArcGIS.Core.CIM.CIMLineOfSightEADefinition)
                            result = (eaKey as ArcGIS.Core.CIM.CIMLineOfSightEADefinition).MaximumDistance;
                    }
                    break;
                case KeyframeParamType.AnalysisMinDistance:
                    if (key.Keyframe.ExploratoryAnalysis != null)
                    {
                        var eaKey = key.Keyframe.ExploratoryAnalysis.Where(analysis => analysis.Analysis.ID.ToString() == id).Select(analysis => analysis.Analysis).FirstOrDefault();
                        if (eaKey is ArcGIS.Core.CIM.CIMViewshedEADefinition)
                            result = (eaKey as ArcGIS.Core.CIM.CIMViewshedEADefinition).MinimumDistance;
                        else if (eaKey is ArcGIS.Core.CIM.CIMViewDomeEADefinition)
                            result = (eaKey as ArcGIS.Core.CIM.CIMViewDomeEADefinition).MinimumDistance;
                        else if (eaKey is ArcGIS.Core.CIM.CIMLineOfSightEADefinition)
                            result = (eaKey as ArcGIS.Core.CIM.CIMLineOfSightEADefinition).MinimumDistance;
                    }
                    break;
                // Height and width are read from slice plane, slice box and slice cylinder
                // definitions.
                case KeyframeParamType.AnalysisHeight:
                    if (key.Keyframe.ExploratoryAnalysis != null)
                    {
                        var eaKey = key.Keyframe.ExploratoryAnalysis.Where(analysis => analysis.Analysis.ID.ToString() == id).Select(analysis => analysis.Analysis).FirstOrDefault();
                        if (eaKey is ArcGIS.Core.CIM.CIMSlicePlaneEADefinition)
                            result = (eaKey as ArcGIS.Core.CIM.CIMSlicePlaneEADefinition).Height;
                        else if (eaKey is ArcGIS.Core.CIM.CIMSliceBoxEADefinition)
                            result = (eaKey as ArcGIS.Core.CIM.CIMSliceBoxEADefinition).Height;
                        else if (eaKey is ArcGIS.Core.CIM.CIMSliceCylinderEADefinition)
                            result = (eaKey as ArcGIS.Core.CIM.CIMSliceCylinderEADefinition).Height;
                    }
                    break;
                case KeyframeParamType.AnalysisWidth:
                    if (key.Keyframe.ExploratoryAnalysis != null)
                    {
                        var eaKey = key.Keyframe.ExploratoryAnalysis.Where(analysis => analysis.Analysis.ID.ToString() == id).Select(analysis => analysis.Analysis).FirstOrDefault();
                        if (eaKey is ArcGIS.Core.CIM.CIMSlicePlaneEADefinition)
                            result = (eaKey as ArcGIS.Core.CIM.CIMSlicePlaneEADefinition).Width;
                        else if (eaKey is ArcGIS.Core.CIM.CIMSliceBoxEADefinition)
                            result = (eaKey as ArcGIS.Core.CIM.CIMSliceBoxEADefinition).Width;
                        else if (eaKey is ArcGIS.Core.CIM.CIMSliceCylinderEADefinition)
                            result = (eaKey as ArcGIS.Core.CIM.CIMSliceCylinderEADefinition).Width;
                    }
                    break;
                // Depth exists only on slice box definitions.
                case KeyframeParamType.AnalysisDepth:
                    if (key.Keyframe.ExploratoryAnalysis != null)
                    {
                        var eaKey = key.Keyframe.ExploratoryAnalysis.Where(analysis => analysis.Analysis.ID.ToString() == id).Select(analysis => analysis.Analysis).FirstOrDefault();
                        if (eaKey is ArcGIS.Core.CIM.CIMSliceBoxEADefinition)
                            result = (eaKey as ArcGIS.Core.CIM.CIMSliceBoxEADefinition).Depth;
                    }
                    break;
                // Radius exists only on slice sphere definitions.
                case KeyframeParamType.AnalysisRadius:
                    if (key.Keyframe.ExploratoryAnalysis != null)
                    {
                        var eaKey = key.Keyframe.ExploratoryAnalysis.Where(analysis => analysis.Analysis.ID.ToString() == id).Select(analysis => analysis.Analysis).FirstOrDefault();
                        if (eaKey is ArcGIS.Core.CIM.CIMSliceSphereEADefinition)
                            result = (eaKey as ArcGIS.Core.CIM.CIMSliceSphereEADefinition).Radius;
                    }
                    break;
                // Cull direction is read from all four slice shapes and returned as the integer
                // value of its enum.
                case KeyframeParamType.AnalysisCullDirection:
                    if (key.Keyframe.ExploratoryAnalysis != null)
                    {
                        var eaKey = key.Keyframe.ExploratoryAnalysis.Where(analysis => analysis.Analysis.ID.ToString() == id).Select(analysis => analysis.Analysis).FirstOrDefault();
                        if (eaKey is ArcGIS.Core.CIM.CIMSlicePlaneEADefinition)
                            result = (int)(eaKey as ArcGIS.Core.CIM.CIMSlicePlaneEADefinition).CullDirection;
                        else if (eaKey is ArcGIS.Core.CIM.CIMSliceBoxEADefinition)
                            result = (int)(eaKey as ArcGIS.Core.CIM.CIMSliceBoxEADefinition).CullDirection;
                        else if (eaKey is ArcGIS.Core.CIM.CIMSliceCylinderEADefinition)
                            result = (int)(eaKey as ArcGIS.Core.CIM.CIMSliceCylinderEADefinition).CullDirection;
                        else if (eaKey is ArcGIS.Core.CIM.CIMSliceSphereEADefinition)
                            result = (int)(eaKey as ArcGIS.Core.CIM.CIMSliceSphereEADefinition).CullDirection;
                    }
                    break;

                // Weather cases read the single effect object on key.Keyframe.Weather. Each case
                // tests the effect's concrete type to find the field it needs.
                case KeyframeParamType.WeatherType:
                    if (key.Keyframe.Weather != null)
                    {
                        // The weather type is encoded as a fixed code: cloudy 1, rainy 2, snowy 3,
                        // foggy 4. Any other non-null effect, including CIMSunnyWeatherEffect, is
                        // 0. A null effect stays NaN, not 0.
                        if (key.Keyframe.Weather is ArcGIS.Core.CIM.CIMCloudyWeatherEffect)
                            result = 1;
                        else if (key.Keyframe.Weather is ArcGIS.Core.CIM.CIMRainyWeatherEffect)
                            result = 2;
                        else if (key.Keyframe.Weather is ArcGIS.Core.CIM.CIMSnowyWeatherEffect)
                            result = 3;
                        else if (key.Keyframe.Weather is ArcGIS.Core.CIM.CIMFoggyWeatherEffect)
                            result = 4;
                        else result = 0;
                    }
                    break;
                // IsActive is read from the base effect, so it works for every effect type and
                // comes back as 1 or 0.
                case KeyframeParamType.WeatherIsActive:
                    if (key.Keyframe.Weather != null)
                    {
                        result = key.Keyframe.Weather.IsActive ? 1 : 0;
                    }
                    break;
                // Cloud base elevation is read from cloudy, rainy, snowy and sunny effects. A
                // foggy effect leaves NaN.
                case KeyframeParamType.WeatherCloudBaseElevation:
                    if (key.Keyframe.Weather != null)
                    {
                        if (key.Keyframe.Weather is ArcGIS.Core.CIM.CIMCloudyWeatherEffect cloudyWeather)
                            result = cloudyWeather.CloudBaseElevation;
                        else if (key.Keyframe.Weather is ArcGIS.Core.CIM.CIMRainyWeatherEffect rainyWeather)
                            result = rainyWeather.CloudBaseElevation;
                        else if (key.Keyframe.Weather is ArcGIS.Core.CIM.CIMSnowyWeatherEffect snowyWeather)
                            result = snowyWeather.CloudBaseElevation;
                        else if (key.Keyframe.Weather is ArcGIS.Core.CIM.CIMSunnyWeatherEffect sunnyWeather)
                            result = sunnyWeather.CloudBaseElevation;
                    }
                    break;
                // Cloud cover is read from the same four effect types as cloud base elevation.
                // Foggy again gives NaN.
                case KeyframeParamType.WeatherCloudCover:
                    if (key.Keyframe.Weather != null)
                    {
                        if (key.Keyframe.Weather is ArcGIS.Core.CIM.CIMCloudyWeatherEffect cloudyWeather)
                            result = cloudyWeather.CloudCover;
                        else if (key.Keyframe.Weather is ArcGIS.Core.CIM.CIMRainyWeatherEffect rainyWeather)
                            result = rainyWeather.CloudCover;
                        else if (key.Keyframe.Weather is ArcGIS.Core.CIM.CIMSnowyWeatherEffect snowyWeather)
                            result = snowyWeather.CloudCover;
                        else if (key.Keyframe.Weather is ArcGIS.Core.CIM.CIMSunnyWeatherEffect sunnyWeather)
                            result = sunnyWeather.CloudCover;
                    }
                    break;
                // Fog strength exists only on foggy effects.
                case KeyframeParamType.WeatherFogStrength:
                    if (key.Keyframe.Weather != null)
                    {
                        if (key.Keyframe.Weather is ArcGIS.Core.CIM.CIMFoggyWeatherEffect foggyWeather)
                            result = foggyWeather.FogStrength;
                    }
                    break;
                // Precipitation is read from rainy and snowy effects only.
                case KeyframeParamType.WeatherPrecipitation:
                    if (key.Keyframe.Weather != null)
                    {
                        if (key.Keyframe.Weather is ArcGIS.Core.CIM.CIMRainyWeatherEffect rainyWeather)
                            result = rainyWeather.Precipitation;
                        else if (key.Keyframe.Weather is ArcGIS.Core.CIM.CIMSnowyWeatherEffect snowyWeather)
                            result = snowyWeather.Precipitation;
                    }
                    break;
                // Snow cover is a flag on snowy effects, returned as 1 or 0. Other effect types
                // give NaN.
                case KeyframeParamType.WeatherSnowCover:
                    if (key.Keyframe.Weather != null)
                    {
                        if (key.Keyframe.Weather is ArcGIS.Core.CIM.CIMSnowyWeatherEffect snowyWeather)
                            result = snowyWeather.SnowCover ? 1 : 0;
                    }
                    break;
                // Wind direction is read from cloudy, rainy, snowy and sunny effects. It is
                // returned as stored, without ToAzimuth.
                case KeyframeParamType.WeatherWindDirection:
                    if (key.Keyframe.Weather != null)
                    {
                        if (key.Keyframe.Weather is ArcGIS.Core.CIM.CIMCloudyWeatherEffect cloudyWeather)
                            result = cloudyWeather.WindDirection;
                        else if (key.Keyframe.Weather is ArcGIS.Core.CIM.CIMRainyWeatherEffect rainyWeather)
                            result = rainyWeather.WindDirection;
                        else if (key.Keyframe.Weather is ArcGIS.Core.CIM.CIMSnowyWeatherEffect snowyWeather)
                            result = snowyWeather.WindDirection;
                        else if (key.Keyframe.Weather is ArcGIS.Core.CIM.CIMSunnyWeatherEffect sunnyWeather)
                            result = sunnyWeather.WindDirection;
                    }
                    break;
                // Wind speed is read from the same four effect types as wind direction.
                case KeyframeParamType.WeatherWindSpeed:
                    if (key.Keyframe.Weather != null)
                    {
                        if (key.Keyframe.Weather is ArcGIS.Core.CIM.CIMCloudyWeatherEffect cloudyWeather)
                            result = cloudyWeather.WindSpeed;
                        else if (key.Keyframe.Weather is ArcGIS.Core.CIM.CIMRainyWeatherEffect rainyWeather)
                            result = rainyWeather.WindSpeed;
                        else if (key.Keyframe.Weather is ArcGIS.Core.CIM.CIMSnowyWeatherEffect snowyWeather)
                            result = snowyWeather.WindSpeed;
                        else if (key.Keyframe.Weather is ArcGIS.Core.CIM.CIMSunnyWeatherEffect sunnyWeather)
                            result = sunnyWeather.WindSpeed;
                    }
                    break;
            }

            // Returns NaN unless the matching case found its data. Callers must test with
            // double.IsNaN, because NaN never compares equal to itself.
            return result;
        }
    }
}
