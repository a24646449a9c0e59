using System;
using System.Linq;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Internal.DesktopService;

namespace ArcGIS.Desktop.Mapping
{
  /// <summary>
  /// Deep copies of a keyframe's parts (each of its own type, so that nothing is shared with the
  /// keyframe copied from), and the camera's look-at point read and written as plain coordinates.
  /// </summary>
  internal static partial class AnimCopyHelper
  {
    private static T CopyPart<T>(T part) where T : CIMObject => part == null ? null : (T)CIMObject.Clone(part);

    private static T[] CopyParts<T>(T[] parts) where T : CIMObject => parts?.Select(CopyPart).ToArray();

    internal static CIMKeyframeCamera CopyKeyframeCamera(CIMKeyframeCamera camera) => CopyPart(camera);

    internal static CIMKeyframeRange CopyKeyframeRange(CIMKeyframeRange range) => CopyPart(range);

    internal static CIMKeyframeTime CopyKeyframeTime(CIMKeyframeTime time) => CopyPart(time);

    internal static CIMKeyframeLayer[] CopyKeyframeLayers(CIMKeyframeLayer[] layers) => CopyParts(layers);

    internal static CIMKeyframeSurface[] CopyKeyframeSurfaces(CIMKeyframeSurface[] surfaces) => CopyParts(surfaces);

    internal static CIMIsosurface[] CopyVoxelSurfaces(CIMIsosurface[] surfaces) => CopyParts(surfaces);

    internal static CIMKeyframeVoxelPlane[] CopyVoxelPlanes(CIMKeyframeVoxelPlane[] planes) => CopyParts(planes);

    internal static CIMWeatherEffect CopyWeather(CIMWeatherEffect weather) => CopyPart(weather);

    /// <summary>Copies of the keyframe's analyses; a copy that holds analyses calls resetKeyframeHasAnalyses.</summary>
    internal static CIMKeyframeAnalysis[] CopyKeyframeAnalyses(CIMKeyframeAnalysis[] analyses, Action resetKeyframeHasAnalyses)
    {
      var copy = CopyParts(analyses);
      if (copy?.Length > 0)
        resetKeyframeHasAnalyses?.Invoke();
      return copy;
    }

    /// <summary>A deep copy of a keyframe; a copy that holds analyses calls resetKeyframeHasAnalyses.</summary>
    internal static CIMViewKeyframe CopyKeyframe(CIMViewKeyframe keyframe, Action resetKeyframeHasAnalyses)
    {
      var copy = CopyPart(keyframe);
      if (copy?.ExploratoryAnalysis?.Length > 0)
        resetKeyframeHasAnalyses?.Invoke();
      return copy;
    }

    /// <summary>
    /// The point the camera looks at; null when it looks at none. fromSettings tells that the
    /// caller asks for the keyframe's own setting; the point is read the same way either way.
    /// </summary>
    internal static WKSPointZ? GetLookAtPoint(CIMKeyframeCamera camera, bool fromSettings)
    {
      if (camera?.LookAt is not MapPoint point || point.IsEmpty)
        return null;
      return new WKSPointZ() { X = point.X, Y = point.Y, Z = point.Z };
    }

    /// <summary>
    /// Sets the point the camera looks at. With fromSettings the new point keeps the spatial
    /// reference of the point it replaces (a camera just made has none to keep).
    /// </summary>
    internal static void SetLookAtPoint(CIMKeyframeCamera camera, WKSPointZ point, bool fromSettings)
    {
      camera.LookAt = MakePoint(point, fromSettings ? camera.LookAt?.SpatialReference : null);
    }

    /// <summary>Sets the point the camera looks at (null: it looks at none).</summary>
    internal static void SetLookAtPoint(CIMKeyframeCamera camera, MapPoint point, bool fromSettings)
    {
      if (point == null)
        camera.LookAt = null;
      else
        SetLookAtPoint(camera, new WKSPointZ() { X = point.X, Y = point.Y, Z = point.Z }, fromSettings);
    }
  }
}
