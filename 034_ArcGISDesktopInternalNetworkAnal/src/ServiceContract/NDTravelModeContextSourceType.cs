/*
 * Where a travel mode comes from; NotFound (4) is distinct from None (0).
 */
namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ServiceContract
{
  public enum NDTravelModeContextSourceType
  {
    None = 0,
    NetworkDataset = 1,
    Layer = 2,
    Custom = 3,
    NotFound = 4
  }
}
