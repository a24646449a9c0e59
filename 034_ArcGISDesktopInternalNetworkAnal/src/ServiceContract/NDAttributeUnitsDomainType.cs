/*
 * Which unit family an attribute uses: time, length or speed.
 */
namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ServiceContract
{
  internal enum NDAttributeUnitsDomainType
  {
    Undefined = 0,
    None = 1,
    Time = 2,
    Length = 3,
    Speed = 4
  }
}
