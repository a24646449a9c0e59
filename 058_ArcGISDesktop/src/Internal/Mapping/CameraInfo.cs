using System.Runtime.InteropServices;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping
{
  /// <summary>
  /// A view's camera as the viewers exchange it with the engine: the eye position, the viewing
  /// angles, the scale and the viewport. The default value is the empty camera (never set).
  /// </summary>
  [StructLayout(LayoutKind.Sequential)]
  public struct CameraInfo
  {
    public WKSPointZ EyeXYZ;
    public double Heading;
    public double Pitch;
    public double Roll;
    public double Scale;
    public double ViewportWidth;
    public double ViewportHeight;
    public CameraViewpoint Viewpoint;

    public CameraInfo(CameraInfo other)
    {
      this = other;
    }

    /// <summary>The camera a CIM view camera describes; a null camera gives the empty camera.</summary>
    public CameraInfo(CIMViewCamera camera)
    {
      this = default;
      if (camera == null)
        return;
      EyeXYZ = new WKSPointZ { X = camera.X, Y = camera.Y, Z = camera.Z };
      Heading = camera.Heading;
      Pitch = camera.Pitch;
      Roll = camera.Roll;
      Scale = camera.Scale;
      ViewportWidth = camera.ViewportWidth;
      ViewportHeight = camera.ViewportHeight;
    }

    /// <summary>Whether the camera was never set: every value is still the default.</summary>
    public bool IsEmpty => Equals(default(CameraInfo));

    /// <summary>The CIM form of the camera.</summary>
    public CIMViewCamera AsCIMViewCamera() => new CIMViewCamera
    {
      X = EyeXYZ.X,
      Y = EyeXYZ.Y,
      Z = EyeXYZ.Z,
      Heading = Heading,
      Pitch = Pitch,
      Roll = Roll,
      Scale = Scale,
      ViewportWidth = ViewportWidth,
      ViewportHeight = ViewportHeight,
    };
  }
}
