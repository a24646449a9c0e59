/*
 * Turns the flat score array from a centrality run into per-UID lookups. The constructor maps each
 * UID to its position in the external-index order. The indexer then reads one score per measure.
 * The scores are laid out measure by measure, and each block holds one score per UID in that same
 * order.
 */
using System.Collections.Generic;
using ArcGIS.Core.CIM;

namespace ArcGIS.Core.Data.Knowledge.Analytics
{
    /// <summary>
    /// Provides centrality scores in a Knowledge Graph
    /// </summary>
    public class KnowledgeGraphCentralityScores
    {
        private double[] _scores;
        private CentralityMeasure[] _measures;
        /// <summary>
        /// Built once in the constructor; its count is the block size the indexer uses to step
        /// between measures.
        /// </summary>
        private Dictionary<object, long> _uidToExternalIndexDict;

        private KnowledgeGraphCentralityScores()
        {
        }

        internal KnowledgeGraphCentralityScores(object[] externalIndexToUID, double[] scores, CentralityMeasure[] measures)
        {
            _scores = scores;
            _measures = measures;
            long g_pos = 0;
            _uidToExternalIndexDict = new Dictionary<object, long>();
            // A UID's position in externalIndexToUID becomes its index, and Dictionary.Add throws
            // on a duplicate UID, so each UID must appear only once.
            foreach (object uid in externalIndexToUID)
            {
                _uidToExternalIndexDict.Add(uid, g_pos++);
            }
        }

        /// <summary>
        /// The list of centrality scores, for each measure, for a given uid.
        /// </summary>
        public double[] this[object uid]
        {
            get
            {
                // A uid that was not in externalIndexToUID throws KeyNotFoundException here.
                long externalIndex = _uidToExternalIndexDict[uid];
                int ut_cnt = _uidToExternalIndexDict.Count;
                List<double> values = new List<double>();
                for (int im = 0; im < _measures.Length; im++)
                {
                    // The block for measure im starts at im times the UID count; for example, with
                    // 3 UIDs and 2 measures, the UID at index 1 reads _scores[1] and then
                    // _scores[4].
                    values.Add(_scores[im * ut_cnt + externalIndex]);
                }
                return values.ToArray();
            }
        }

        /// <summary>
        /// The raw scores.
        /// </summary>
        public double[] RawScores
        {
            get { return _scores; }
        }

        /// <summary>
        /// Centrality measures in the computation
        /// </summary>
        public CentralityMeasure[] Measures
        {
            get
            {
                return _measures;
            }
        }
    }
}
