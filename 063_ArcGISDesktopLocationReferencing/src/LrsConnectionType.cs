/*
 * Two connection kinds numbered from 1; no member is 0, so a default value matches neither.
 */
namespace ArcGIS.Desktop.LocationReferencing
{
  enum LrsConnectionType
  {
    service = 1,
    direct_db = 2
  }
}
