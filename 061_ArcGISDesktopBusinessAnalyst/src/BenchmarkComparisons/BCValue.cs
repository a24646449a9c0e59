namespace ArcGIS.Desktop.BusinessAnalyst.BenchmarkComparisons
{
  /// <summary>
  /// A cell of the benchmark comparisons table: the value that the grid's rows hold under each field
  /// (OBJECTID included).
  /// </summary>
  internal class BCValue
  {
    public object Value { get; set; }
  }
}
