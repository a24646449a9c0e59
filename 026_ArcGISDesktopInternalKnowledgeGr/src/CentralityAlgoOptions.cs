/*
 * Holds the four settings for a centrality computation: whether documents are included, how
 * relationships are interpreted, how scores are normalized, and the multi-edge factor.
 * FromLinkChartStruct reads them from a LinkChartRef, and Clone copies them field by field into a
 * new instance.
 */
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.KnowledgeGraph.Properties;
using ArcGIS.Core.Data.UtilityNetwork.Trace;
namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
    internal class CentralityAlgoOptions
    {
        public CentralityWithDocuments _withDocuments;
        public RelationshipInterpretationType _relationshipInterpretation;
        public CentralityScores _normalization;
        public double _multiEdgeFactor;
        /// <summary>
        /// Each field is paired by name with a centrality member of the link chart, so any new
        /// setting has to be added both here and in Clone.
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
        public CentralityAlgoOptions Clone()
        {
            return new CentralityAlgoOptions()
            {
                _withDocuments = this._withDocuments,
                _relationshipInterpretation = this._relationshipInterpretation,
                _normalization = this._normalization,
                _multiEdgeFactor = this._multiEdgeFactor
            };
        }
    }
}
