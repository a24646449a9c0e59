/*
 * Two enums; in each, the first member is zero and is the default value.
 */
namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility
{
  public enum TravelModeContextType
  {
    None,
    NetworkDataSource,
    AnalysisLayer
  }

  internal enum NDTravelModeSource
  {
    Other,
    Network,
    Internal,
    Active
  }
}
