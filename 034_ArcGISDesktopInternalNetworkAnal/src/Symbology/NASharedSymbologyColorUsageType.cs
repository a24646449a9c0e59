/*
 * Color use for shared symbology: a single color, or rotating colors.
 */
namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Symbology
{
  public enum NASharedSymbologyColorUsageType
  {
    SingleRepresentativeColor = 0,
    OneToManyColorRotation = 1
  }
}
