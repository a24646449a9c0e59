/*
 * Apply-block-adjustment parameters whose constructor switches the operation from the ADJUST
 * default to RESET.
 */
namespace ArcGIS.Desktop.Drone2Map.Processing.OM.Parameters
{
    internal class ResetBlockAdjustmentParameters : ApplyBlockAdjustmentParameters
    {
        public ResetBlockAdjustmentParameters()
        {
            AdjustmentOperation = "RESET";
        }
    }
}
