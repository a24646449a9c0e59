/*
 * Kinds of network attribute, such as cost, restriction or hierarchy; 0 is undefined.
 */
namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ServiceContract
{
  internal enum NDAttributeItemType
  {
    Undefined = 0,
    Cost = 1,
    Restriction = 2,
    Descriptor = 3,
    TimeZone = 4,
    Hierarchy = 5
  }
}
