/*
 * Location status codes; 0x07 includes the 0x01 bit of NotLocated.
 */
namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility
{
  internal enum InternalLocationDomainStatus
  {
    OK = 0x00,
    NotLocated = 0x01,
    NotLocatedOnClosest = 0x07,
  }
}
