/*
 * Six parcel system tables, Records at 0 through adjustment vectors at 5.
 */
namespace ArcGIS.Core.Data.Parcels {
  public enum SystemTableType {
    Records,
    Points,
    Connections,
    AdjustmentPoints,
    AdjustmentLines,
    AdjustmentVectors,
  }
}
