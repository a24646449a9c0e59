/*
 * Two binning targets, Features 0 and Bins 1.
 */
namespace ArcGIS.Desktop.Internal.Mapping
{
  internal enum BinningContext
  {
    Features,
    Bins,
  }
}
