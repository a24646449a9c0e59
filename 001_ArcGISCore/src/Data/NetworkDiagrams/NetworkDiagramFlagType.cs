namespace ArcGIS.Core.Data.NetworkDiagrams {
  /// <summary>
  /// Starts at 1. BarrierEdge is 5.
  /// </summary>
  public enum NetworkDiagramFlagType {
    RootJunction = 1,
    EndJunction,
    PivotJunction,
    BarrierJunction,
    BarrierEdge,
  }
}
