/*
 * How shared symbology updates: reset, synchronize, or reset label classes.
 */
namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Symbology
{
  public enum NASharedSymbologyUpdateModeType
  {
    ResetSymbology = 0,
    SynchronizeSymbology = 1,
    ResetLabelClassCollections = 2
  }
}
