/*
 * Binds the penalty factor drop-down to the solver's time window violation penalty factor: the
 * constructor passes that property type to the base and sets the header, the large header image,
 * the high and low example images and the description. QueryPenaltyFactorValue reads the factor
 * from the context's vehicle routing properties.
 */
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ServiceContract;
using ArcGIS.Desktop.NetworkAnalysis.Transportation;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ViewModels.Ribbon.VehicleRoutingProblem
{
    internal sealed class DropDownOfTimeWindowViolationPenaltyFactorTypesViewModel : DropDownOfPenaltyFactorTypesViewModelBase
    {
        public DropDownOfTimeWindowViolationPenaltyFactorTypesViewModel() : base(NAPropertyType.VehicleRoutingProblem_PenaltyFactor_TimeWindowViolation)
        {
            this.Header = Properties.Resources.PenaltyFactor_TimeWindowViolation_Header;
            this.HeaderLargeImageKey = "NetworkAnalystTimeWindowViolationImportance32";

            this.PenaltyFactorTypeHighExampleImageKey = "NetworkAnalystTimeWindowViolationHigh96";
            this.PenaltyFactorTypeLowExampleImageKey = "NetworkAnalystTimeWindowViolationLow96";
            this.Description = Properties.Resources.PenaltyFactor_TimeWindowViolation_Description;
        }

        /// <summary>
        /// Read by the base on each refresh; ApplyPenaltyFactor writes back through the same
        /// property type passed to the base constructor.
        /// </summary>
        protected override double QueryPenaltyFactorValue()
        {
            return NetworkAnalysisTransportationModule.AnalysisContext.NAVehicleRoutingProblemProperties.TimeWindowViolationPenaltyFactor;
        }
    }
}
