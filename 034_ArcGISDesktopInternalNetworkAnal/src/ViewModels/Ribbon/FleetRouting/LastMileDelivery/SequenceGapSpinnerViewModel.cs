/*
 * Defines a ribbon spinner view model for the last mile delivery sequence gap, giving its base
 * class an integral value domain built by NAStructFactory.
 */
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ServiceContract;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ViewModels.Ribbon.FleetRouting.LastMileDelivery
{
    internal sealed class SequenceGapSpinnerViewModel : IntegralValueSpinnerViewModelBase
    {
        /// <summary>
        /// Private, so no code outside this class can call new on it; the domain is non-nullable
        /// and uses a fixed property name.
        /// </summary>
        private SequenceGapSpinnerViewModel() :
            base(NAStructFactory.NAIntegralPositiveValuesDomainFactory(NAPropertyType.LastMileDelivery_SequenceGap, isDynamicPropertyChangedName: false, isNullable: false))
        {
        }
    }
}
