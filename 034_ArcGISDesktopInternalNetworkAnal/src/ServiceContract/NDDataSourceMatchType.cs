/*
 * How a network data source was matched, by layer, default location, service or path; 0 is None.
 */
namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ServiceContract
{
  internal enum NDDataSourceMatchType
  {
    None = 0,
    ContextNetworkLayer = 1,
    MapDefaultLocation = 2,
    SearchedNetworkLayers = 3,
    SystemDefaultLocation = 4,
    Service = 5,
    LocationPath = 6
  }
}
