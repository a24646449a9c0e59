using System.Runtime.InteropServices;

namespace ArcGIS.Desktop.Internal.Editing
{
  /// <summary>
  /// One course of a traverse as it goes to and comes back from the engine: how it is defined,
  /// its bearing (or deflection), length, radius, and the arc's side and sense.
  /// </summary>
  [StructLayout(LayoutKind.Sequential)]
  internal struct CourseDetails
  {
    public ServiceContracts.esriCOGODefinitionType eCogoDefinitionType;
    public double bearing;
    public double lengthParameter;
    public double deflection;
    public double radius;
    public bool isTangentCurve;
    public bool isMinor;
    public bool isCCW;
    public ServiceContracts.esriAzimuthType eAzimuthType;
  }
}
