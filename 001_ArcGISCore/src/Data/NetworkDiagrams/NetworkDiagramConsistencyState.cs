/*
 * Consistency states numbered 1 to 3; zero matches no state.
 */
namespace ArcGIS.Core.Data.NetworkDiagrams {
  public enum NetworkDiagramConsistencyState {
    DiagramIsConsistent = 1,
    DiagramNotConsistentWithTopology,
    DiagramHasDirtyFeatures,
  }
}
