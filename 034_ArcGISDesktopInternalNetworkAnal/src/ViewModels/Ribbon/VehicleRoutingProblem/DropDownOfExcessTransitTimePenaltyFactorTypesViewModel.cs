/*
 * Supplies the ribbon drop-down of penalty factor types for excess transit time in vehicle
 * routing. The base class receives the property type, and the constructor fills in the header,
 * description and image keys. The current factor is read from the shared analysis context on
 * demand and is not cached here.
 */
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ServiceContract;
using ArcGIS.Desktop.NetworkAnalysis.Transportation;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ViewModels.Ribbon.VehicleRoutingProblem
{
    /// <summary>
    /// The view model for drop-down buttons gallery of excess transit time penalty factor types.
    /// </summary>
    internal sealed class DropDownOfExcessTransitTimePenaltyFactorTypesViewModel : DropDownOfPenaltyFactorTypesViewModelBase
    {
        public DropDownOfExcessTransitTimePenaltyFactorTypesViewModel()
          : base(NAPropertyType.VehicleRoutingProblem_PenaltyFactor_ExcessTransitTime)
        {
            // Set visual properties.
            Header = Properties.Resources.PenaltyFactor_ExcessTransitTime_Header;
            // These keys name the large header icon and the high and low example pictures that the
            // gallery shows.
            HeaderLargeImageKey = "NetworkAnalystExcessTransitTimeImportance32";
            PenaltyFactorTypeHighExampleImageKey = "NetworkAnalystExcessTransitTimeHigh96";
            PenaltyFactorTypeLowExampleImageKey = "NetworkAnalystExcessTransitTimeLow96";
            Description = Properties.Resources.PenaltyFactor_ExcessTransitTime_Description;
        }

        protected override double QueryPenaltyFactorValue()
        {
            // Query the value from the Analysis Context.
            var analysisContext = NetworkAnalysisTransportationModule.AnalysisContext;
            // The live value is read on each call, so the result follows whatever the current
            // vehicle routing properties hold.
            return analysisContext.NAVehicleRoutingProblemProperties.ExcessTransitTimePenaltyFactor;
        }
    }
}
