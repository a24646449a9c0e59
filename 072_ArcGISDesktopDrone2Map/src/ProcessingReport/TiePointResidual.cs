/*
 * Plain data holder for one tie point residual record: IDs, type and status codes, and x, y and
 * overall residuals, none checked or derived.
 */
using System;

namespace ArcGIS.Desktop.Drone2Map.ProcessingReport
{
    public class TiePointResidual
    {
        public long PointID { get; set; }

        public long Type { get; set; }

        public double XResidual { get; set; }

        public double YResidual { get; set; }

        public double Residual { get; set; }

        public long Status { get; set; }

        public long ImageID { get; set; }
    }
}
