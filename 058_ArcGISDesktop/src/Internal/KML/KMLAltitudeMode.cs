/*
 * Altitude modes numbered 0 to 4, carried in the LookAt struct's altitudeMode field.
 */
namespace ArcGIS.Desktop.Internal.KML
{
  internal enum KMLAltitudeMode
  {
    ClampToGround,
    RelativeToGround,
    Absolute,
    RelativeToSeaFloor,
    ClampToSeaFloor,
  }
}
