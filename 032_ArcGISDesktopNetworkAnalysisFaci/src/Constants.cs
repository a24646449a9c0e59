namespace ArcGIS.Desktop.NetworkAnalysis.Facility
{
  /// <summary>
  /// Column counts of the two-dimensional arrays that the network analyst service fills, as their
  /// readers index them (the row count is the array's length over these).
  /// </summary>
  internal static class Constants
  {
    internal const int NumberOfColumnsInTracingPoint = 21;
    internal const int NumberOfColumnsInTraceFunctionResults = 7;
    internal const int NumberOfColumnsInNamedConfigurationsTracePane = 6;
    internal const int NumberOfColumnsInSavedTraceConfigurations = 6;
    internal const int NumberOfColumnsInCircuitInfo = 10;
    internal const int NumberOfColumnsInCircuitLocationFeature = 8;
    internal const int NumberOfColumnsInCircuitSectionInfo = 37;
  }
}
