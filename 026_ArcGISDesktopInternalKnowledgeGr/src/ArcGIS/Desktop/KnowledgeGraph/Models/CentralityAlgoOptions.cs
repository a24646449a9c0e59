/*
 * Carries the four settings for a centrality computation, which are document inclusion,
 * relationship interpretation, score normalization and a multi-edge factor. They are filled from a
 * link chart reference or duplicated by Clone.
 */
using ArcGIS.Desktop.Internal.KnowledgeGraph;

namespace ArcGIS.Desktop.KnowledgeGraph.Models
{
  internal class CentralityAlgoOptions
  {
    public CentralityWithDocuments _withDocuments;
    public RelationshipInterpretationType _relationshipInterpretation;
    public CentralityScores _normalization;
    /// <summary>
    /// Stays 0 unless an initializer sets it.
    /// </summary>
    public double _multiEdgeFactor = 0;

    /// <summary>
    /// Maps each centrality field of the link chart reference onto the matching option.
    /// </summary>
    internal static CentralityAlgoOptions FromLinkChartStruct(LinkChartRef l)
    {
      return new CentralityAlgoOptions()
      {
        _withDocuments = l.centralityWithDocuments,
        _normalization = l.centralityNormalization,
        _relationshipInterpretation = l.centralityRelationshipsInterpretation,
        _multiEdgeFactor = l.centralityMultiEdgeFactor
      };
    }

    /// <summary>
    /// Makes a new instance with each of the four fields assigned from this one.
    /// </summary>
    public CentralityAlgoOptions Clone()
    {
      return new CentralityAlgoOptions() {_withDocuments = _withDocuments, _relationshipInterpretation = _relationshipInterpretation,
        _normalization = _normalization, _multiEdgeFactor = _multiEdgeFactor};
    }
   }
}
