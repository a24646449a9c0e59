/*
 * Ribbon edit box for the closest facility count cutoff; all editing behaviour comes from
 * NumericValueEditBoxViewModelBase<int>, given a domain built for that solver property with both
 * flags false.
 */
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ServiceContract;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ViewModels.Ribbon.ClosestFacility
{
    internal sealed class FacilityCountCutoffEditBoxViewModel : NumericValueEditBoxViewModelBase<int>
    {
        private FacilityCountCutoffEditBoxViewModel() : base(NAStructFactory.NAIntegralPositiveValuesDomainFactory(NAPropertyType.ClosestFacility_Facility_CountCutoff, false, false)) { }
    }
}
