/*
 * Pairs an altitude value with the CIM AltitudeMode that goes with it.
 */
namespace ArcGIS.Desktop.Internal.Mapping
{
  public struct AltitudeParams
  {
    public double AltitudeValue;

    public ArcGIS.Core.CIM.AltitudeMode Mode;
  }
}
