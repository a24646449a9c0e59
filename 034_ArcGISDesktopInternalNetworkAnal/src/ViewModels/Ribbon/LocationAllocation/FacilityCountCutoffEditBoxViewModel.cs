/*
 * Ribbon edit box for the location-allocation facility count cutoff; the base class does all the
 * editing, using a domain built for that solver property with both flags false.
 */
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ServiceContract;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ViewModels.Ribbon.LocationAllocation
{
    internal sealed class FacilityCountCutoffEditBoxViewModel : NumericValueEditBoxViewModelBase<int>
    {
        private FacilityCountCutoffEditBoxViewModel() : base(NAStructFactory.NAIntegralPositiveValuesDomainFactory(NAPropertyType.LocationAllocation_Facility_CountCutoff, false, false)) { }
    }
}
