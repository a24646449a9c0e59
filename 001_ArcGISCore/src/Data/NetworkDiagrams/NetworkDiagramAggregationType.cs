/*
 * Aggregation kinds 0 to 3, NoneAggregation being the default 0.
 */
namespace ArcGIS.Core.Data.NetworkDiagrams {
  public enum NetworkDiagramAggregationType {
    NoneAggregation = 0,
    EgdeAggregation,
    JunctionAggregation,
    ContainerAggregation,
  }
}
