/*
 * Read-only view-model over travel mode query context data: every property reads straight through
 * the wrapped Model, so it shows the data object's current state but raises no change notices of
 * its own. TravelModeDisplayName is built from the context source type and travel mode name by
 * NetworkQueryUtils rather than stored.
 */
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.NetworkDataSource;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ServiceContract;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ViewModels.NetworkDataSource
{
    public sealed class TravelModeQueryContextViewModel : ViewModelBase
    {
        public TravelModeQueryContextViewModel(TravelModeQueryContextData data)
        {
            Model = data;
        }

        public TravelModeQueryContextData ContextData
        {
            get { return (TravelModeQueryContextData)Model; }
        }

        public NDTravelModeContextSourceType ContextSourceType
        {
            get { return ContextData.ContextSourceType; }
        }

        public string ContextName
        {
            get { return ContextData.ContextName; }
        }

        public string TravelModeName
        {
            get { return ContextData.TravelModeName; }
        }

        public string TravelModeDisplayName
        {
            get { return NetworkQueryUtils.QueryTravelModeDisplayName(ContextSourceType, TravelModeName, true); }
        }
    }
}
