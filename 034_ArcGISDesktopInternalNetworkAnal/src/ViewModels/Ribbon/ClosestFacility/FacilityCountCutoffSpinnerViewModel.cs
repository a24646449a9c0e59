/*
 * Defines a ribbon spinner view model for the closest facility count cutoff; its only logic is
 * handing its base class an integral value domain built by NAStructFactory.
 */
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ServiceContract;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ViewModels.Ribbon.ClosestFacility
{
    internal sealed class FacilityCountCutoffSpinnerViewModel : IntegralValueSpinnerViewModelBase
    {
        /// <summary>
        /// Private, so no code outside this class can call new on it; the domain is keyed to the
        /// facility count cutoff property, non-nullable.
        /// </summary>
        private FacilityCountCutoffSpinnerViewModel() :
            base(NAStructFactory.NAIntegralPositiveValuesDomainFactory(NAPropertyType.ClosestFacility_Facility_CountCutoff, isDynamicPropertyChangedName: false, isNullable: false))
        {
        }
    }
}
