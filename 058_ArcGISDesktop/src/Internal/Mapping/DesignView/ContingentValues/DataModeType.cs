/*
 * Says whether contingent values work on data (0) or on schema (1).
 */
namespace ArcGIS.Desktop.Internal.Mapping.DesignView.ContingentValues
{
  internal enum DataModeType
  {
    Data,
    Schema,
  }
}
