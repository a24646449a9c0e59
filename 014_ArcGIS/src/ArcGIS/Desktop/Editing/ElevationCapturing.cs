using System.Linq;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Editing
{
  /// <summary>
  /// How the editor gives new vertices their heights: the mode of the editor's current height (off, a
  /// constant or the elevation surface), the constant height, and the surface heights are read from
  /// (the active map's first elevation surface, its ground).
  /// </summary>
  public static class ElevationCapturing
  {
    public static ElevationCaptureMode CaptureMode => EditingModule.Editor.CurrentZ.State switch
    {
      CurrentZState.Constant => ElevationCaptureMode.Constant,
      CurrentZState.Surface => ElevationCaptureMode.Surface,
      _ => ElevationCaptureMode.Off,
    };

    /// <summary>The height given to new vertices in the constant mode.</summary>
    public static double ElevationConstantValue { get; set; }

    public static ElevationSurfaceLayer ElevationSurfaceLayer => EditingModule.TheMap?.GetElevationSurfaceLayers().FirstOrDefault();
  }
}
