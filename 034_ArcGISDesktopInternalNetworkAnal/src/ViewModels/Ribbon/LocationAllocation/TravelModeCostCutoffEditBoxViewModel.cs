/*
 * Edit box for the LocationAllocation_CostCutoff property, reusing the generic double edit box
 * over a floating-point domain created with constrainToNonNegativeValues and isNullable true and
 * isDynamicPropertyChangedName false.
 */
using ArcGIS.Desktop.NetworkAnalysis.Transportation;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ServiceContract;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ViewModels.Ribbon.LocationAllocation
{
  internal sealed class TravelModeCostCutoffEditBoxViewModel : NumericValueEditBoxViewModelBase<double>
  {
    #region Constructor

    private TravelModeCostCutoffEditBoxViewModel() : 
      base(NAStructFactory.NAFloatingPointValuesDomainFactory(NAPropertyType.LocationAllocation_CostCutoff, isDynamicPropertyChangedName: false, constrainToNonNegativeValues: true, isNullable: true))
    {
      
    }

    #endregion
  }
}
