using System;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Presentations
{
  internal static partial class PresentationUtils
  {
    /// <summary>The earth's radius the map scale of a geographic extent is taken on, in meters.</summary>
    private const double EarthRadius = 6378137.0;

    /// <summary>
    /// The 2D camera that fits the extent of the map into a frame of the size given (in centimeters): its eye at the
    /// extent's center, its scale the larger of the extent's width and height over the frame's (the map's units in
    /// meters; a geographic map's degrees on the earth's radius), turned by the heading; the viewport is the frame.
    /// </summary>
    internal static CameraInfo ExtentToCamera(Map map, WKSEnvelope extent, double frameWidth, double frameHeight, double heading)
    {
      var spatialReference = map?.SpatialReference;
      var metersPerUnit = spatialReference?.Unit?.ConversionFactor ?? 1.0;
      if (spatialReference?.IsGeographic == true)
        metersPerUnit *= EarthRadius;
      if (metersPerUnit <= 0 || double.IsNaN(metersPerUnit))
        metersPerUnit = 1.0;

      double scale = 0.0;
      if (frameWidth > 0 && frameHeight > 0)
        scale = Math.Max((extent.XMax - extent.XMin) * metersPerUnit / (frameWidth / 100.0),
                         (extent.YMax - extent.YMin) * metersPerUnit / (frameHeight / 100.0));

      return new CameraInfo
      {
        EyeXYZ = new WKSPointZ { X = (extent.XMin + extent.XMax) / 2.0, Y = (extent.YMin + extent.YMax) / 2.0 },
        Heading = heading,
        Scale = scale,
        ViewportWidth = frameWidth,
        ViewportHeight = frameHeight
      };
    }
  }
}
