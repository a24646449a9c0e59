/*
 * Edit box for the FleetRouting_MaxRouteTotalTime solver property, reusing the generic double edit
 * box over a floating-point domain created with isDynamicPropertyChangedName true and with both
 * constrainToNonNegativeValues and isNullable false.
 */
using ArcGIS.Desktop.NetworkAnalysis.Transportation;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ServiceContract;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ViewModels.Ribbon.FleetRouting
{
  internal sealed class MaxRouteTotalTimeViewModel : NumericValueEditBoxViewModelBase<double>
  {
    #region Constructor

    private MaxRouteTotalTimeViewModel() : 
      base(NAStructFactory.NAFloatingPointValuesDomainFactory(NAPropertyType.FleetRouting_MaxRouteTotalTime, isDynamicPropertyChangedName: true, constrainToNonNegativeValues: false, isNullable: false))
    {
      
    }

    #endregion
  }
}
