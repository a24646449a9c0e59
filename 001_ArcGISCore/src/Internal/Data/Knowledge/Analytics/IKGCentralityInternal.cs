using ArcGIS.Core.Data.Knowledge.Analytics;

namespace ArcGIS.Core.Internal.Knowledge.Analytics
{
  /// <summary>
  /// Fills a centrality result with the elements and the scores that the computation returned.
  /// </summary>
  public interface IKGCentralityInternal
  {
    /// <summary>
    /// Takes the elements with their external index and one score per element and measure.
    /// </summary>
    void Initialize(GraphElementsWithExternalIndex uidLut, double[] scores, CentralityMeasure[] measures);
  }
}
