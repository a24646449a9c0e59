namespace ArcGIS.Desktop.BusinessAnalyst
{
  /// <summary>
  /// The layer template ids by which the part's layers are known in their CIM definitions.
  /// </summary>
  internal static class CIMIO
  {
    public const string BenchmarkComparisonsLayer = Constants.BenchmarkReport.LayerTemplateId;
  }
}
