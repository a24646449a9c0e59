/*
 * Public enum of two landmark guidance kinds; declaration order makes Confirmation 0 and Turn 1.
 */
namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
  public enum DirectionsLandmarksGuidanceType
  {
    Confirmation,
    Turn
  }
}
