/*
 * Ribbon edit box for the location-allocation capacity solver property, configured as a
 * non-nullable floating-point value that may not be negative.
 */
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ServiceContract;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility;
using ArcGIS.Desktop.NetworkAnalysis.Transportation;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ViewModels.Ribbon.LocationAllocation
{
  internal sealed class CapacityEditBoxViewModel : NumericValueEditBoxViewModelBase<double>
  {
    #region Private Constructors

    /// <summary>
    /// The domain passed to the base fixes the solver property edited here and its value rules.
    /// </summary>
    private CapacityEditBoxViewModel() : base(NAStructFactory.NAFloatingPointValuesDomainFactory(NAPropertyType.LocationAllocation_Capacity, isDynamicPropertyChangedName: false, constrainToNonNegativeValues: true, isNullable: false))
    {

    }

    #endregion

  }

}
