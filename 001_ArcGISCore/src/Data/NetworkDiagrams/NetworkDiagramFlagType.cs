namespace ArcGIS.Core.Data.NetworkDiagrams {
  /// <summary>
  /// Starts at 1. BarrierEdge is 5. After it come the trace flags that the diagram tools place
  /// (barrier, circuit breaker) and the markers that diagram flags show (error, information,
  /// missing, misplaced, cannot place).
  /// </summary>
  public enum NetworkDiagramFlagType {
    RootJunction = 1,
    EndJunction,
    PivotJunction,
    BarrierJunction,
    BarrierEdge,
    Barrier,
    CircuitBreaker,
    FlagTypeErrorMarker,
    FlagTypeInformation,
    FlagTypeMissing,
    FlagTypeMisplaced,
    FlagTypeCannotPlace,
  }
}
