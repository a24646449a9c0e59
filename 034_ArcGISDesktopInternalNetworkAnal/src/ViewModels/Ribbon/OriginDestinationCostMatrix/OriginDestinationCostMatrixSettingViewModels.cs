/*
 * Ribbon controls for origin-destination cost matrix solver settings: an edit box for the cost
 * cutoff as a non-nullable, non-negative double, and a spinner for the destination count cutoff
 * built on an integral domain.
 */
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ServiceContract;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility;
using ArcGIS.Desktop.NetworkAnalysis.Transportation;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ViewModels.Ribbon.OriginDestinationCostMatrix
{
  internal sealed class TravelModeCostCutoffEditBoxViewModel : NumericValueEditBoxViewModelBase<double>
  {
    #region Private Constructors

    /// <summary>
    /// Each private constructor only picks the solver property and its domain; reading, checking
    /// and writing the value are left to the base classes.
    /// </summary>
    private TravelModeCostCutoffEditBoxViewModel() : base(NAStructFactory.NAFloatingPointValuesDomainFactory(NAPropertyType.OriginDestinationCostMatrix_CostCutoff, isDynamicPropertyChangedName: false, constrainToNonNegativeValues: true, isNullable: false))
    {

    }

    #endregion

  }

  internal sealed class DestinationCountCutoffSpinnerViewModel : IntegralValueSpinnerViewModelBase
  {
    #region Private Constructors

    private DestinationCountCutoffSpinnerViewModel() : base(NAStructFactory.NAIntegralPositiveValuesDomainFactory(NAPropertyType.OriginDestinationCostMatrix_Destination_CountCutoff, isDynamicPropertyChangedName: false, isNullable: false))
    {

    }

    #endregion

  }

}
