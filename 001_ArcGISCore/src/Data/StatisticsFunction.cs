/*
 * Six statistics, Count at 0 through StandardDeviation at 5.
 */
namespace ArcGIS.Core.Data {
  public enum StatisticsFunction {
    Count,
    Sum,
    Min,
    Max,
    Average,
    StandardDeviation,
  }
}
