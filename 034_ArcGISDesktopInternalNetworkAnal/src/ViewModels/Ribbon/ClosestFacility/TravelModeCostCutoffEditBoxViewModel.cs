/*
 * Defines a ribbon edit box view model for the closest facility cost cutoff, passing its
 * double-typed base class a floating-point value domain built by NAStructFactory.
 */
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ServiceContract;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ViewModels.Ribbon.ClosestFacility
{
    internal sealed class TravelModeCostCutoffEditBoxViewModel :
        NumericValueEditBoxViewModelBase<double>
    {
        /// <summary>
        /// Unlike the integral spinners, this requests constrainToNonNegativeValues, so the domain
        /// is built with that flag set, and it is non-nullable.
        /// </summary>
        private TravelModeCostCutoffEditBoxViewModel() :
            base(NAStructFactory.NAFloatingPointValuesDomainFactory(NAPropertyType.ClosestFacility_CostCutoff, isDynamicPropertyChangedName: false, constrainToNonNegativeValues: true, isNullable: false))
        {
        }
    }
}
