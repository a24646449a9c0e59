/*
 * Ribbon edit box for the location-allocation cost transformation factor, a non-nullable
 * floating-point solver value.
 */
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ServiceContract;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility;
using ArcGIS.Desktop.NetworkAnalysis.Transportation;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ViewModels.Ribbon.LocationAllocation
{
  internal sealed class CostTransformationFunctionTransformationFactorEditBoxViewModel : NumericValueEditBoxViewModelBase<double>
  {
    #region Private Constructors

    /// <summary>
    /// Unlike the capacity box, constrainToNonNegativeValues is false, so the domain does not
    /// restrict the factor to zero or above.
    /// </summary>
    private CostTransformationFunctionTransformationFactorEditBoxViewModel() : base(NAStructFactory.NAFloatingPointValuesDomainFactory(NAPropertyType.LocationAllocation_CostTransformationFunction_TransformationFactor, isDynamicPropertyChangedName: false, constrainToNonNegativeValues: false, isNullable: false))
    {

    }

    #endregion

  }

}
