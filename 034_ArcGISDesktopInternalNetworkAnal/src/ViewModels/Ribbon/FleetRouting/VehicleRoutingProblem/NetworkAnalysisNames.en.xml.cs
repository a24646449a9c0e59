/*
 * Two ribbon drop-down view models for vehicle routing penalty factors, one for time window
 * violations and one for excess transit time, each a thin specialization of a shared base. Each
 * constructor passes the base an NAPropertyType naming its penalty factor, then sets localized
 * header and description text and image keys for a header icon and high and low example pictures.
 * Each QueryPenaltyFactorValue override reads its factor from the VehicleRoutingProblem properties
 * of the module-wide AnalysisContext, so both models depend on that shared context.
 */
using ArcGIS.Desktop.NetworkAnalysis.Transportation;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ViewModels.Ribbon.FleetRouting.VehicleRoutingProblem
{
    internal sealed class DropDownOfTimeWindowViolationPenaltyFactorTypesViewModel : DropDownOfPenaltyFactorTypesViewModelBase
    {
        public DropDownOfTimeWindowViolationPenaltyFactorTypesViewModel() : 
                base(ServiceContract.NAPropertyType.VehicleRoutingProblem_PenaltyFactor_TimeWindowViolation)
        {
            Header = LocalResources.CommandsRes.PenaltyFactor_TimeWindowViolation_Header;
            HeaderLargeImageKey = "NetworkAnalystTimeWindowViolationImportance32";
            PenaltyFactorTypeHighExampleImageKey = "NetworkAnalystTimeWindowViolationHigh96x64";
            PenaltyFactorTypeLowExampleImageKey = "NetworkAnalystTimeWindowViolationLow96x64";
            Description = LocalResources.CommandsRes.PenaltyFactor_TimeWindowViolation_Description;
        }

        protected override double QueryPenaltyFactorValue()
        {
            // The factor is read from AnalysisContext on each call rather than stored here, so it
            // follows any change made to those properties.
            return NetworkAnalysisTransportationModule.AnalysisContext.NAVehicleRoutingProblemProperties.TimeWindowViolationPenaltyFactor;
        }
    }
    internal sealed class DropDownOfExcessTransitTimePenaltyFactorTypesViewModel : DropDownOfPenaltyFactorTypesViewModelBase
    {
        public DropDownOfExcessTransitTimePenaltyFactorTypesViewModel() : 
                base(ServiceContract.NAPropertyType.VehicleRoutingProblem_PenaltyFactor_ExcessTransitTime)
        {
            Header = LocalResources.CommandsRes.PenaltyFactor_ExcessTransitTime_Header;
            HeaderLargeImageKey = "NetworkAnalystExcessTransitTimeImportance32";
            PenaltyFactorTypeHighExampleImageKey = "NetworkAnalystExcessTransitTimeHigh96x64";
            PenaltyFactorTypeLowExampleImageKey = "NetworkAnalystExcessTransitTimeLow96x64";
            Description = LocalResources.CommandsRes.PenaltyFactor_ExcessTransitTime_Description;
        }

        protected override double QueryPenaltyFactorValue()
        {
            // Reads ExcessTransitTimePenaltyFactor, which pairs with the ExcessTransitTime
            // property type given to the base constructor; changing one without the other would
            // mismatch them.
            return NetworkAnalysisTransportationModule.AnalysisContext.NAVehicleRoutingProblemProperties.ExcessTransitTimePenaltyFactor;
        }
    }
}
