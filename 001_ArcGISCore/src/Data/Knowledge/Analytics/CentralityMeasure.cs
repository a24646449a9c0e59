namespace ArcGIS.Core.Data.Knowledge.Analytics
{
  /// <summary>
  /// The centrality measures a knowledge graph can compute. The native values are not known
  /// here: numbered from 0.
  /// </summary>
  public enum CentralityMeasure
  {
  }
}
