/*
 * Spinner for the LocationAllocation_TargetMarketSharePercentage property; all behavior comes from
 * the double spinner base, given a percent-values floating-point domain that takes no options
 * beyond the property type.
 */
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility;
using ArcGIS.Desktop.NetworkAnalysis.Transportation;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ServiceContract;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ViewModels.Ribbon.LocationAllocation
{
  internal sealed class TargetMarketSharePercentageSpinnerViewModel : DoubleValueSpinnerViewModelBase
  {
    #region Constructor

    private TargetMarketSharePercentageSpinnerViewModel() :
      base(NAStructFactory.NAFloatingPointPercentValuesDomainFactory(NAPropertyType.LocationAllocation_TargetMarketSharePercentage))
    {

    }

    #endregion
  }
}
