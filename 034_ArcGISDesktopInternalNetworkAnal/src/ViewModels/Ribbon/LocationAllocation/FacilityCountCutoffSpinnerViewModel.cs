/*
 * Spinner for the LocationAllocation_Facility_CountCutoff property, reusing the integral spinner
 * base over a domain from the positive-integral factory, created with isDynamicPropertyChangedName
 * and isNullable both false.
 */
using ArcGIS.Desktop.NetworkAnalysis.Transportation;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ServiceContract;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ViewModels.Ribbon.LocationAllocation
{
  internal sealed class FacilityCountCutoffSpinnerViewModel : IntegralValueSpinnerViewModelBase
  {
    #region Constructors

    private FacilityCountCutoffSpinnerViewModel() : 
      base(NAStructFactory.NAIntegralPositiveValuesDomainFactory(NAPropertyType.LocationAllocation_Facility_CountCutoff, isDynamicPropertyChangedName: false, isNullable: false))
    {
      
    }

    #endregion
  }
}
