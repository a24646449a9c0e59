using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Internal.DesktopService;
using System;
using System.Collections.Generic;
using System.Linq;
using XmlUtil = ArcGIS.Core.Internal.CIM.XmlUtil;

namespace ArcGIS.Desktop.Mapping
{
  /// <summary>
  /// Copies of the CIM parts of animation keyframes, and the points of the exploratory analyses
  /// that keyframes hold, read and written as plain coordinates.
  /// </summary>
  internal static partial class AnimCopyHelper
  {
    /// <summary>Deep copies of the layer ranges; null stays null.</summary>
    internal static CIMLayerRange[] CopyLayerRanges(CIMLayerRange[] ranges)
    {
      return ranges?.Select(range => range?.Clone()).ToArray();
    }

    /// <summary>A deep copy of an exploratory analysis definition, of the same type.</summary>
    internal static CIMExploratoryAnalysisDefinition CopyAnalysis(CIMExploratoryAnalysisDefinition analysis)
    {
      if (analysis == null)
        return null;
      return XmlUtil.DeserializeCIMObject(XmlUtil.SerializeCartoXObject(analysis)) as CIMExploratoryAnalysisDefinition;
    }

    /// <summary>The XML of a keyframe or of a whole track, as the clipboard and the export take it.</summary>
    internal static string SerializeKeyframes(CIMObject keyframes)
    {
      return keyframes == null ? string.Empty : XmlUtil.SerializeCartoXObject(keyframes);
    }

    /// <summary>
    /// A keyframe with a deep copy of its CIM keyframe, wrapped as the view model wraps keyframes,
    /// so that no part of it (its analyses above all) is shared with the original. A copy that
    /// holds analyses calls resetKeyframeHasAnalyses.
    /// </summary>
    internal static AnimationKeyframe CopyAnimationKeyframe(AnimationKeyframe key, Func<CIMViewKeyframe, AnimationKeyframe> wrapKeyframe, Action resetKeyframeHasAnalyses)
    {
      if (key?.Keyframe == null)
        return key;
      var copy = key.Keyframe.Clone();
      if (copy.ExploratoryAnalysis?.Length > 0)
        resetKeyframeHasAnalyses?.Invoke();
      return wrapKeyframe(copy);
    }

    /// <summary>
    /// The analysis's own point: the observer of a viewshed, line of sight or view dome, the
    /// center of a slice. NaN coordinates when it has none.
    /// </summary>
    internal static WKSPointZ GetEAPoint(CIMExploratoryAnalysisDefinition analysis)
    {
      MapPoint point = analysis switch
      {
        CIMViewshedEADefinition viewshed => viewshed.Observer,
        CIMLineOfSightEADefinition lineOfSight => lineOfSight.Observer,
        CIMViewDomeEADefinition viewDome => viewDome.Observer,
        CIMSlicePlaneEADefinition slicePlane => slicePlane.CenterPoint,
        CIMSliceBoxEADefinition sliceBox => sliceBox.CenterPoint,
        CIMSliceCylinderEADefinition sliceCylinder => sliceCylinder.CenterPoint,
        CIMSliceSphereEADefinition sliceSphere => sliceSphere.CenterPoint,
        _ => null
      };
      if (point == null)
        return new WKSPointZ() { X = double.NaN, Y = double.NaN, Z = double.NaN };
      return new WKSPointZ() { X = point.X, Y = point.Y, Z = point.Z };
    }

    /// <summary>
    /// Sets the analysis's own point (see GetEAPoint). With keepSpatialReference the new point
    /// takes the spatial reference of the point it replaces.
    /// </summary>
    internal static void SetEAPoint(CIMExploratoryAnalysisDefinition analysis, WKSPointZ point, bool keepSpatialReference = false)
    {
      switch (analysis)
      {
        case CIMViewshedEADefinition viewshed:
          viewshed.Observer = MakePoint(point, keepSpatialReference ? viewshed.Observer?.SpatialReference : null);
          break;
        case CIMLineOfSightEADefinition lineOfSight:
          lineOfSight.Observer = MakePoint(point, keepSpatialReference ? lineOfSight.Observer?.SpatialReference : null);
          break;
        case CIMViewDomeEADefinition viewDome:
          viewDome.Observer = MakePoint(point, keepSpatialReference ? viewDome.Observer?.SpatialReference : null);
          break;
        case CIMSlicePlaneEADefinition slicePlane:
          slicePlane.CenterPoint = MakePoint(point, keepSpatialReference ? slicePlane.CenterPoint?.SpatialReference : null);
          break;
        case CIMSliceBoxEADefinition sliceBox:
          sliceBox.CenterPoint = MakePoint(point, keepSpatialReference ? sliceBox.CenterPoint?.SpatialReference : null);
          break;
        case CIMSliceCylinderEADefinition sliceCylinder:
          sliceCylinder.CenterPoint = MakePoint(point, keepSpatialReference ? sliceCylinder.CenterPoint?.SpatialReference : null);
          break;
        case CIMSliceSphereEADefinition sliceSphere:
          sliceSphere.CenterPoint = MakePoint(point, keepSpatialReference ? sliceSphere.CenterPoint?.SpatialReference : null);
          break;
      }
    }

    /// <summary>
    /// The analysis's point list: the targets of a line of sight, the outline of a cut and fill
    /// polygon; empty for the others.
    /// </summary>
    internal static List<WKSPointZ> GetEAPointList(CIMExploratoryAnalysisDefinition analysis)
    {
      Multipart outline = (analysis as CIMCutAndFillEADefinition)?.CutFillPlane;
      IEnumerable<MapPoint> points = analysis switch
      {
        CIMLineOfSightEADefinition lineOfSight => lineOfSight.Targets?.Points,
        CIMCutAndFillEADefinition => outline?.Points,
        _ => null
      };
      return (points ?? Enumerable.Empty<MapPoint>()).Select(p => new WKSPointZ() { X = p.X, Y = p.Y, Z = p.Z }).ToList();
    }

    /// <summary>Sets the analysis's point list (see GetEAPointList) from x, y, z triples.</summary>
    internal static void SetEAPointList(CIMExploratoryAnalysisDefinition analysis, double[] coordinates, bool keepSpatialReference = false)
    {
      var points = new List<WKSPointZ>();
      for (int i = 0; coordinates != null && i + 2 < coordinates.Length; i += 3)
        points.Add(new WKSPointZ() { X = coordinates[i], Y = coordinates[i + 1], Z = coordinates[i + 2] });
      SetEAPointList(analysis, points, keepSpatialReference);
    }

    /// <summary>
    /// Sets the analysis's point list (see GetEAPointList). With keepSpatialReference the new
    /// geometry takes the spatial reference of the one it replaces.
    /// </summary>
    internal static void SetEAPointList(CIMExploratoryAnalysisDefinition analysis, List<WKSPointZ> points, bool keepSpatialReference = false)
    {
      var coordinates = points.Select(p => new Coordinate3D(p.X, p.Y, p.Z)).ToList();
      switch (analysis)
      {
        case CIMLineOfSightEADefinition lineOfSight:
          lineOfSight.Targets = MultipointBuilderEx.CreateMultipoint(coordinates, keepSpatialReference ? lineOfSight.Targets?.SpatialReference : null);
          break;
        case CIMCutAndFillEADefinition cutAndFill:
          cutAndFill.CutFillPlane = PolygonBuilderEx.CreatePolygon(coordinates, keepSpatialReference ? cutAndFill.CutFillPlane?.SpatialReference : null);
          break;
      }
    }

    private static MapPoint MakePoint(WKSPointZ point, SpatialReference spatialReference)
    {
      return MapPointBuilderEx.CreateMapPoint(point.X, point.Y, point.Z, spatialReference);
    }
  }
}
