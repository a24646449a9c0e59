using System.Collections.Generic;

namespace ArcGIS.Desktop.Drone2Map.ProcessingReport
{
    /// <summary>
    /// The processing report's results as the engine writes them to the report's JSON file; the
    /// members carry the file's names.
    /// </summary>
    internal class ReportContentsJSON
    {
        public List<QualityCheck> QualityChecks { get; set; } = new List<QualityCheck>();

        /// <summary>
        /// The overall reprojection error (RMS) of the adjustment.
        /// </summary>
        public double dOverallRMS { get; set; }

        public double dResolution { get; set; }

        /// <summary>
        /// Meters per unit of the project's spatial reference.
        /// </summary>
        public double m_dMettersPerUnit_SRS { get; set; }

        /// <summary>
        /// The number of points per ray count, indexed by the count of rays.
        /// </summary>
        public List<FoldCount> nFolds { get; set; } = new List<FoldCount>();

        /// <summary>
        /// The ground control points' RMSE by axis; all zero when the engine didn't compute them.
        /// </summary>
        public double m_GCPRMSEX { get; set; }

        public double m_GCPRMSEY { get; set; }

        public double m_GCPRMSEZ { get; set; }

        /// <summary>
        /// The check points' RMSE by axis; all zero when the engine didn't compute them.
        /// </summary>
        public double m_CheckRMSEX { get; set; }

        public double m_CheckRMSEY { get; set; }

        public double m_CheckRMSEZ { get; set; }

        internal class FoldCount
        {
            public long Fold { get; set; }
        }
    }
}
