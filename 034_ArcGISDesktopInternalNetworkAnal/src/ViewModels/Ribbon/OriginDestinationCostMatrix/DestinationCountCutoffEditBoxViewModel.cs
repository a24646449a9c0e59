/*
 * Ribbon edit box for the origin-destination destination count cutoff; the base class does all the
 * editing, using a domain built for that solver property, with the last flag true, unlike the
 * facility cutoffs.
 */
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ServiceContract;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ViewModels.Ribbon.OriginDestinationCostMatrix
{
    internal sealed class DestinationCountCutoffEditBoxViewModel : NumericValueEditBoxViewModelBase<int>
    {
        private DestinationCountCutoffEditBoxViewModel() : base(NAStructFactory.NAIntegralPositiveValuesDomainFactory(NAPropertyType.OriginDestinationCostMatrix_Destination_CountCutoff, false, true)) { }
    }
}
