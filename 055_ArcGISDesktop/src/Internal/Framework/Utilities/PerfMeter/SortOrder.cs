/*
 * Internal sort direction, with an unspecified option besides the two directions.
 */
namespace ArcGIS.Desktop.Internal.Framework.Utilities.PerfMeter
{
  internal enum SortOrder
  {
    decending,
    ascending,
    unspecified
  }
}
