using System.Runtime.InteropServices;

namespace ArcGIS.Desktop.Internal.Editing
{
  /// <summary>
  /// One course of an adjusted traverse as the engine gives it back: its adjusted direction
  /// (polar decimal degrees) and distance, their residuals, its end point, and the directions of
  /// its entrance and exit tangents.
  /// </summary>
  [StructLayout(LayoutKind.Sequential)]
  internal struct ComputedCourse
  {
    public double adjustedDirection;
    public double adjustedDistance;
    public double residualAngle;
    public double residualDistance;
    public double endX;
    public double endY;
    public double endZ;
    public double entranceTangent;
    public double exitTangent;
  }
}
