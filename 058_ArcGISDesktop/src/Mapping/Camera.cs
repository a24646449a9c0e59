using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Mapping;

namespace ArcGIS.Desktop.Mapping
{
  /// <summary>
  /// Where a view looks from and how: the eye's position, its heading, pitch and roll, and the
  /// scale of a 2D view, in a spatial reference.
  /// </summary>
  public sealed class Camera
  {
    public Camera() { }

    public Camera(double x, double y, double z, double heading, double pitch, double roll, double scale, SpatialReference spatialReference = null, CameraViewpoint viewpoint = CameraViewpoint.LookFrom)
    {
      X = x;
      Y = y;
      Z = z;
      Heading = heading;
      Pitch = pitch;
      Roll = roll;
      Scale = scale;
      SpatialReference = spatialReference;
      Viewpoint = viewpoint;
    }

    public double X { get; set; }

    public double Y { get; set; }

    public double Z { get; set; }

    public double Heading { get; set; }

    public double Pitch { get; set; }

    public double Roll { get; set; }

    /// <summary>The scale of a 2D view.</summary>
    public double Scale { get; set; }

    public SpatialReference SpatialReference { get; set; }

    /// <summary>Whether the position is the eye (look from) or the point looked at.</summary>
    public CameraViewpoint Viewpoint { get; set; } = CameraViewpoint.LookFrom;

    /// <summary>The height of the viewport the camera shows (in map units; 0 when not known).</summary>
    public double ViewportHeight { get; set; }

    /// <summary>The width of the viewport the camera shows (in map units; 0 when not known).</summary>
    public double ViewportWidth { get; set; }

    /// <summary>The camera of a viewer (in the spatial reference given, if any).</summary>
    internal static Camera From(CameraInfo camera, SpatialReference spatialReference = null)
    {
      return new Camera(camera.EyeXYZ.X, camera.EyeXYZ.Y, camera.EyeXYZ.Z, camera.Heading, camera.Pitch, camera.Roll, camera.Scale, spatialReference, camera.Viewpoint)
      {
        ViewportHeight = camera.ViewportHeight,
        ViewportWidth = camera.ViewportWidth,
      };
    }

    /// <summary>The camera as a viewer takes it.</summary>
    internal CameraInfo ToCameraInfo() => new CameraInfo
    {
      EyeXYZ = new WKSPointZ { X = X, Y = Y, Z = Z },
      Heading = Heading,
      Pitch = Pitch,
      Roll = Roll,
      Scale = Scale,
      Viewpoint = Viewpoint,
      ViewportHeight = ViewportHeight,
      ViewportWidth = ViewportWidth,
    };

    /// <summary>The camera in its CIM form.</summary>
    public CIMViewCamera AsCIMViewCamera() => new CIMViewCamera
    {
      X = X,
      Y = Y,
      Z = Z,
      Heading = Heading,
      Pitch = Pitch,
      Roll = Roll,
      Scale = Scale,
      ViewportHeight = ViewportHeight,
      ViewportWidth = ViewportWidth,
    };

    public static implicit operator Camera(CameraInfo camera) => From(camera);
  }
}
