/*
 * Whether a time is a departure or an arrival; 0 is Undefined.
 */
namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ServiceContract
{
  internal enum NATimeUsageType
  {
    Undefined = 0,
    None = 1,
    DepartTime = 2,
    ArriveTime = 3
  }
}
