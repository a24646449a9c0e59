/*
 * Topology states: unanalyzed 0, with errors 1, without errors 2, empty 3.
 */
namespace ArcGIS.Core.Data.Topology {
  public enum TopologyState { Unanalyzed, AnalyzedWithErrors, AnalyzedWithoutErrors, Empty }
}
