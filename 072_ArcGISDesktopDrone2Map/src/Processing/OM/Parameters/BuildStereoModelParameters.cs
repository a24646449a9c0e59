/*
 * Holds angle, overlap and difference thresholds with fixed defaults. MaximumADiffOp alone is
 * nullable, so it can be left unset while the others always carry a value.
 */
using ArcGIS.Core.Hosting;
using ArcGIS.Desktop.Framework.Threading.Tasks;

namespace ArcGIS.Desktop.Drone2Map.Processing.OM.Parameters
{
    internal class BuildStereoModelParameters : BaseProcessingParameters
    { 
        public double MinimumAngle { get; set; } = 5;
        public double MaximumAngle { get; set; } = 70;
        public double MinimumAreaOverlap { get; set; } = 0.5; 
        public double? MaximumADiffOp { get; set; } = 8;
        public double MaximumDiffGsd { get; set; } = 2; 
        public double MaximumOmegaPhiDifference { get; set; } = 8;
    }
}
