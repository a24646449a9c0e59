using System.Collections.Generic;
using System.Linq;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.Knowledge.Analytics;

namespace ArcGIS.Core.Data.Knowledge.Analytics
{
    /// <summary>
    /// Returns the results from <see cref="Analytics.ComputeCentrality"/>
    /// </summary>
    public class KnowledgeGraphCentralityResults : IKGCentralityInternal
    {
        private Internal.GraphElementsWithExternalIndex _uidLut;
        private KnowledgeGraphCentralityScores _scoresHelper;
        private List<string> _namedTypes;

        void IKGCentralityInternal.Initialize(Internal.GraphElementsWithExternalIndex uidLut, double[] scores, CentralityMeasure[] measures)
        {
            _uidLut = uidLut;
            _namedTypes = _uidLut.namedTypes.ToList();
            // The scores helper and RawUids share externalIndexToUID, so score positions line up
            // with RawUids.
            _scoresHelper = new KnowledgeGraphCentralityScores(_uidLut.externalIndexToUID, scores, measures);
        }

        /// <summary>
        ///     Returns a list of named types of explicitly provided elements.
        /// </summary>
        public List<string> NamedTypes
        {
            get { return _namedTypes; }
        }

        /// <summary>
        ///     Returns a list of objects for a given named type.
        /// </summary>
        /// <param name="namedType"></param>
        /// <returns></returns>
        public IEnumerable<object> GetUidsForNamedType(string namedType)
        {
            // A namedType that is not present gives -1, and indexing endType with it then throws.
            int nt_pos = NamedTypes.FindIndex(nt => nt == namedType);
            int end_idx = (int) _uidLut.endType[nt_pos];
            // endType holds exclusive end offsets per type; a type starts where the previous one
            // ends. Example: endType [2,5] puts type 1 at positions 2 to 4.
            int start_idx = nt_pos == 0 ? 0 : (int) _uidLut.endType[nt_pos - 1];
            for (int i = start_idx; i < end_idx; ++i)
            {
                yield return _uidLut.uidsOrderedByType[i];
            }
        }

        /// <summary>
        /// All the explicit UIDs
        /// </summary>
        public object[] RawUids => _uidLut.externalIndexToUID;

        /// <summary>
        /// Returns the numerical score for the node
        /// </summary>
        public KnowledgeGraphCentralityScores Scores
        {
            get { return _scoresHelper; }
        }
    }
}
