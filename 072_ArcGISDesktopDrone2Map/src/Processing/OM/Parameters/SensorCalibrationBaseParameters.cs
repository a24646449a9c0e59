/*
 * Base for parameter types that carry four camera calibration flags, all true by default, with
 * value equality over those flags only.
 */
using Newtonsoft.Json;

namespace ArcGIS.Desktop.Drone2Map.Processing.OM.Parameters
{
    internal abstract class SensorCalibrationBaseParameters : BaseProcessingParameters
    {
        public bool CalibrateF { get; set; } = true;
        public bool CalibratePP { get; set; } = true;
        public bool CalibrateK { get; set; } = true;
        public bool CalibrateP { get; set; } = true;


        protected virtual bool Equals(ComputeCameraModelParameters other)
        {
            return CalibratePP == other.CalibratePP && CalibrateK == other.CalibrateK &&
                   CalibrateF == other.CalibrateF && CalibrateP == other.CalibrateP;
        }

        public override bool Equals(object obj)
        {
            if (obj is null) return false;
            if (ReferenceEquals(this, obj)) return true;
            // The runtime types must match exactly, so instances of different types never compare
            // equal. Subclasses that do not override Equals, such as
            // ComputeBlockAdjustmentParameters, compare only these four flags.
            if (obj.GetType() != GetType()) return false;
            var other = (SensorCalibrationBaseParameters) obj;
            return CalibratePP == other.CalibratePP && CalibrateK == other.CalibrateK &&
                   CalibrateF == other.CalibrateF && CalibrateP == other.CalibrateP;
        }

        /// <summary>
        /// Combines the flags with a multiply-by-397-then-xor pattern. With all four flags true,
        /// the result is 62413560.
        /// </summary>
        public override int GetHashCode()
        {
            return (((CalibrateF.GetHashCode() * 397) ^ CalibratePP.GetHashCode()) * 397 ^ CalibrateK.GetHashCode()) *
                   397 ^ CalibrateP.GetHashCode();
        }
    }
}
